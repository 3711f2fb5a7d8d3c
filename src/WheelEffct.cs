/*
 * Attaches a pooled effect under a parent, shows it, and returns it to LeanPool after two seconds.
 */
using UnityEngine;

public class WheelEffct : MonoBehaviour
{
    public GameObject effectPrefab;

    private bool isCountTime;
    private float timeSecondNum;

    /// <summary>
    /// Must run after each spawn, since until it runs isCountTime stays false and the object is
    /// never despawned.
    /// </summary>
    public void Initialize(Transform parentTransform)
    {
        transform.SetParent(parentTransform);
        transform.localPosition = Vector2.zero;
        effectPrefab.gameObject.SetActive(true);
        isCountTime = true;
        timeSecondNum = 0;
    }

    private void Update()
    {
        if (!isCountTime) return;

        timeSecondNum += Time.deltaTime;
        if (timeSecondNum >= 2f)
        {
            effectPrefab.gameObject.SetActive(false);
            isCountTime = false;
            // Clearing state here keeps a reused pooled instance idle until Initialize runs again.
            timeSecondNum = 0;
            Lean.Pool.LeanPool.Despawn(gameObject);
        }
    }
}

/*
 * Takes a claw from the pool, parents it under this object, and initialises it with the hamster
 * and line before returning it.
 */
using UnityEngine;
using Lean.Pool;

public class ClawGroup : MonoBehaviour {

    public GameObject clawPrefab;

    public Claw Spawn(Transform hamster, ProductLine line)
    {
        GameObject go = LeanPool.Spawn(clawPrefab);
        go.transform.SetParent(transform);
        Claw claw = go.GetComponent<Claw>();
        claw.Initalize(hamster, line);
        return claw;
    }
}

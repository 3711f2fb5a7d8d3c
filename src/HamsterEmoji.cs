/*
 * Show has a one-in-two chance to activate the object with a random emoji sprite, and Hide
 * deactivates it.
 */
using UnityEngine;

public class HamsterEmoji : MonoBehaviour
{
    public SpriteRenderer emoji;
    public Sprite[] emojis;

    public void Show() {

        int index = Random.Range(0, 2);

        if (index == 1)
        {
            gameObject.SetActive(true);
            int random = Random.Range(0, emojis.Length);
            emoji.sprite = emojis[random];
        }
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
}

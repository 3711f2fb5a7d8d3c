/*
 * Each frame while ontest is set, applies ImageGrey's grey effect to the Text if isText is set,
 * otherwise to the Image. While ontest is cleared, it resets both materials to null.
 */
using UnityEngine;
using UnityEngine.UI;

//在Image组件上使用该脚本，动态调准其material为Gray_UI。
public class testGrey : MonoBehaviour
{
    public bool ontest;
    public bool isText;
    Image image;


    Text text;
    void Awake()
    {
        // Either component may be absent, so the reset branch checks both for null.
        image = GetComponent<Image>();
        text = GetComponent<Text>();
    }

    // Update is called once per frame
    void Update()
    {
        if (ontest)
        {
            if (isText)
            {

                ImageGrey.OnTextGrey(text);
            }
            else
                ImageGrey.OnImageGrey(image);
        }
        else
        {
            if (image != null)
            {
                image.material = null;
            }
            if (text != null)
            {
                text.material = null;
            }
        }
    }
}

/*
 * Lowers the Image's alpha by one per second until it reaches zero, using the color copied in
 * Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class FadeForBlackTop : MonoBehaviour
{
    Color oneColor;

    void Start()
    {
        oneColor = GetComponent<Image>().color;
    }

    // Update is called once per frame
    void Update()
    {
        if (GetComponent<Image>().color.a > 0)
        {
            oneColor.a -= Time.deltaTime;
            GetComponent<Image>().color = oneColor;
        }
    }
}

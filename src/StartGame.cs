using UnityEngine;

public class StartGame : MonoBehaviour
{
    public GameObject BlackTop;
    // Start is called before the first frame update
    void Start()
    {
        // Starts the fade-out of the black overlay when the level begins.
        BlackTop.GetComponent<FadeForBlackTop>().enabled = true;
    }
}

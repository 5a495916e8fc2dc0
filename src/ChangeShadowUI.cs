/*
 * Level-select logic. Each frame it compares the player's world z and x with door slots and swaps
 * door materials. At an unlocked front door, pressing Up or reaching MenuCharacterControl's target
 * fades BlackTop in and loads a level one second later. At the first side door the same input
 * quits the application. Once a level is chosen, Update does nothing more.
 */
using UnityEngine;

public class ChangeShadowUI : MonoBehaviour
{
    public GameObject[] UIFrontShadows;
    public GameObject[] UISideShadows;
    public Material DoorOpen;
    public Material DoorClosed;
    public Material DoorLocked;
    public GameObject Player;
    public GameObject BlackTop;
    public LevelSystem oneLevelSystem;
    int nowIndex;
    bool hasChosenLevel;
    void Start()
    {
        oneLevelSystem = GetComponent<LevelSystem>();
    }

    void loadLevel()
    {
        oneLevelSystem.LoadLevel(nowIndex);
    }

    // Update is called once per frame
    void Update()
    {
        if (hasChosenLevel)
        {
            return;
        }
        float y = Player.transform.position.z;
        float x = Player.transform.position.x;

        for (int i = 0; i < UIFrontShadows.Length; i++)
        {
            // Front door i sits at z = -3 - 2i with a tolerance of 0.5; for example, i = 2 matches
            // z between -7.5 and -6.5.
            if (Mathf.Abs(y - (-3 - 2 * i)) < 0.5f)
            {
                // Door i is open when i is at most the saved LevelProgress.Progress, so with
                // progress 0 only the first door opens.
                if (i <= LevelProgress.Progress)
                {
                    UIFrontShadows[i].GetComponent<MeshRenderer>().material = DoorOpen;
                }
                else
                {
                    UIFrontShadows[i].GetComponent<MeshRenderer>().material = DoorLocked;
                    // Returning on a locked door also skips the remaining front doors and the
                    // side-door loop for this frame.
                    return;
                }
                if (Input.GetKeyDown(KeyCode.UpArrow) || GetComponent<MenuCharacterControl>().ReachedTarget())
                {
                    BlackTop.GetComponent<FadeForBlackTopIn>().enabled = true;
                    // Door i loads build index i + 1.
                    nowIndex = i + 1;
                    hasChosenLevel = true;
                    Invoke("loadLevel", 1);
                }
            }
            else
            {
                UIFrontShadows[i].GetComponent<MeshRenderer>().material = DoorClosed;
            }
        }

        for (int i = 0; i < UISideShadows.Length; i++)
        {
            // Side door i sits at x = 4 + 2i with a tolerance of 0.5.
            if (Mathf.Abs(x - (4 + 2 * i)) < 0.5f)
            {
                UISideShadows[i].GetComponent<MeshRenderer>().material = DoorOpen;
                if (Input.GetKeyDown(KeyCode.UpArrow) || GetComponent<MenuCharacterControl>().ReachedTarget())
                {
                    if (i == 0)
                    {
                        Application.Quit();
                    }
                }
            }
            else
            {
                UISideShadows[i].GetComponent<MeshRenderer>().material = DoorClosed;
            }
        }
    }
}

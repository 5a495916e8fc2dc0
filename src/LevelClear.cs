using UnityEngine;

public class LevelClear : MonoBehaviour
{
    public GameObject Player;
    public GameObject Final;
    public GameObject EndAnimation;

    private Vector3 FinalPos;
    private LevelSystem oneLevelSystem;
    // Start is called before the first frame update
    void Start()
    {
        FinalPos = Final.transform.position;
        oneLevelSystem = GetComponent<LevelSystem>();
    }

    // Update is called once per frame
    void Update()
    {
        if (Player.GetComponent<Movement>().pause)
        {
            return;
        }
        // While unpaused, shows the end animation whenever the player is within 2 units of Final's
        // starting position, and unlocks the next level's door in the title room.
        if (Vector3.Distance(Player.transform.position, FinalPos) < 2)
        {
            EndAnimation.SetActive(true);
            if (LevelProgress.Progress < oneLevelSystem.LevelNum)
            {
                LevelProgress.Progress = oneLevelSystem.LevelNum;
            }
        }
    }
}

/*
 * Bobs the object around its start position. While the object named "ball" stays in its trigger
 * and no story is playing, pressing E starts scriptName on the StoryPlayer.
 */
using UnityEngine;

public class Book : MonoBehaviour
{
    public string scriptName;
    private StoryPlayer _storyPlayer;
    private Vector3 _pos;
    private float _startTime;
    // Start is called before the first frame update
    void Start()
    {
        _pos = transform.position;
        _storyPlayer = GameObject.Find("StoryPlayer").GetComponent<StoryPlayer>();
        _startTime = Time.time;
    }

    // Update is called once per frame
    void Update()
    {
        // The sine offset has an amplitude of 0.05 and runs at 3 radians per second, so one bob
        // takes about 2.1 seconds.
        transform.position = _pos + new Vector3(0, Mathf.Sin((Time.time - _startTime) * 3) * 0.05f, 0);
    }

    private void OnTriggerStay2D(Collider2D other)
    {
        if (_storyPlayer.isPlaying)
        {
            return;
        }
        if (other.gameObject.name == "ball")
        {
            if (Input.GetKeyDown(KeyCode.E))
            {
                _storyPlayer.PlayScript(scriptName);
            }
        }
    }
}

/*
 * Keeps one music object alive across scene loads. The first instance stays and plays its
 * AudioSource after 13 seconds, and later copies destroy themselves.
 */
using UnityEngine;

public class BGMControl : MonoBehaviour
{
    static BGMControl Instance;

    void playBGM()
    {
        GetComponent<AudioSource>().Play();
    }

    void Start()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        else if (Instance != this)
        {
            Destroy(gameObject);
            return;
        }
        Invoke("playBGM", 13);
        DontDestroyOnLoad(gameObject);
    }
}

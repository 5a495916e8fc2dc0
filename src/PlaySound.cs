using System.Collections;
using UnityEngine;

/// <summary>
/// Adds its own AudioSource. PlayAudio picks a random clip with pitch varied by up to 5 percent and
/// ignores a null or empty list.
/// </summary>
public class PlaySound : MonoBehaviour
{
    private AudioSource _source;
    private bool stop;
    private Coroutine _loop;

    protected void Start()
    {
        _source = gameObject.AddComponent<AudioSource>();
    }

    protected void PlayAudio(params AudioClip[] clips)
    {
        if (clips == null || (clips.Length == 0)) return;
        _source.pitch = Random.Range(0.95f, 1.05f);
        // The integer Random.Range excludes its upper bound, so every index is valid.
        _source.clip = clips[Random.Range(0, clips.Length)];
        _source.Play();
    }

    /// <summary>
    /// Each call starts another loop. PlayLoopStop ends the latest at once and the shared stop flag
    /// ends the others at their next wake.
    /// </summary>
    protected void PlayLoopStart(float loopInterval, params AudioClip[] clips)
    {
        stop = false;
        _loop = StartCoroutine(_PlayLoop(loopInterval, clips));
    }

    protected void PlayLoopStop()
    {
        _source.Stop();
        stop = true;
        if (_loop != null) StopCoroutine(_loop);
    }

    private IEnumerator _PlayLoop(float loopInterval, params AudioClip[] clips)
    {
        while (!stop)
        {
            PlayAudio(clips);
            yield return new WaitForSeconds(loopInterval);
        }
    }
}

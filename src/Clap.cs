/*
 * Lowers the clap volume by one unit per second, so full volume becomes silent after one second.
 */
using UnityEngine;

public class Clap : MonoBehaviour
{
	public AudioSource clap;

    private void Update()
    {
		clap.volume -= Time.deltaTime;
    }
}

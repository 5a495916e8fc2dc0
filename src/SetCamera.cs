/*
 * Sets the attached camera's background color to white on start.
 */
using UnityEngine;
public class SetCamera : MonoBehaviour
{
    private void Start()
    {
        GetComponent<Camera>().backgroundColor = Color.white;
    }
}

/*
 * Changes MainCamera's field of view by Speed degrees per second, toward MaxFOV when toMax is set
 * and toward MinFOV otherwise. It stops once the limit is reached, possibly overshooting by one
 * frame's step.
 */
using UnityEngine;

public class FOVlerp : MonoBehaviour
{
    public Camera MainCamera;

    public int MaxFOV;

    public int MinFOV;
    public float Speed = 1f;
    public bool toMax = true;

    private void Update()
    {
        if (!toMax && MainCamera.fieldOfView > MinFOV)
        {
            MainCamera.fieldOfView -= Speed * Time.deltaTime;
        }
        if (toMax&& MainCamera.fieldOfView<MaxFOV)
        {
            MainCamera.fieldOfView += Speed * Time.deltaTime;
        }
    }
}

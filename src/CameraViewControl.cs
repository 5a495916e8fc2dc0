/*
 * Keeps the camera at a base position plus an offset that follows the player's local position. The
 * offset is scaled by 1/Rate, clamped to the scaled width and height, and mapped onto axes by the
 * player's current surface. Reset and PredictPosition both set the player and the base, and
 * PredictPosition also returns the resulting position without moving anything.
 */
using UnityEngine;

public class CameraViewControl : MonoBehaviour
{
    public GameObject player;

    public float width = 1;
    public float height = 7;

    private const float Rate = 0.1603751f;

    private Vector3 _orig;

    public void Reset(GameObject player, Vector3 destPos)
    {
        this.player = player;
        _orig = destPos;
    }

    public Vector3 PredictPosition(GameObject player, Vector3 destPos)
    {
        this.player = player;
        _orig = destPos;
        return GetPosition();
    }

    /// <summary>
    /// Clamps x to [l/Rate, r/Rate]; for example, a width of 1 gives about ±6.24.
    /// </summary>
    private float Limit(float x, float l, float r)
    {
        return Mathf.Min(r / Rate, Mathf.Max(l / Rate, x));
    }

    private Vector3 LimitPosition(Vector3 vec)
    {
        // Front maps x (negated) and y. Side maps x onto z. Any other surface maps x (negated) and
        // y onto negated z.
        if (player.GetComponent<Movement>().MySurface == SURFACE.Front)
        {
            return new Vector3(-Limit(vec.x, -width, width), Limit(vec.y, -height, height), 0);
        }

        if (player.GetComponent<Movement>().MySurface == SURFACE.Side)
        {
            return new Vector3(0, Limit(vec.y, -height, height), Limit(vec.x, -width, width));
        }

        return new Vector3(-Limit(vec.x, -width, width), 0, -Limit(vec.y, -height, height));
    }

    private Vector3 GetPosition()
    {
        return _orig + LimitPosition(player.transform.localPosition / Rate);
    }
    
    // Update is called once per frame
    void Update()
    {
        // While paused the camera stays where it is.
        if (player.GetComponent<Movement>().pause)
        {
            return;
        }
        transform.localPosition = GetPosition();
    }
}

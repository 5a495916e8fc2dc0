/*
 * Each frame, places three probe circles of collisionRadius around the body's position and sets a
 * flag for each that overlaps groundLayer; onWall is true when either side probe hits. With the
 * defaults, a body at (0, 0) probes (0, -0.5) for onGround and (0.5, 0) and (-0.5, 0) for the
 * walls.
 */
using UnityEngine;

/// <summary>
/// Tests small circles below, right and left of the body against the ground layer every frame.
/// </summary>
public class Collision : MonoBehaviour
{
    [Header("Layers")]
    public LayerMask groundLayer;
    [Space]
    public bool onGround;
    public bool onWall;
    public bool onRightWall;
    public bool onLeftWall;
    [Space]
    [Header("Collision")]
    public float collisionRadius = 0.25f;
    public Vector2 bottomOffset = new Vector2(0, -0.5f);
    public Vector2 rightOffset = new Vector2(0.5f, 0);
    public Vector2 leftOffset = new Vector2(-0.5f, 0);

    private void Update()
    {
        var pos = (Vector2) transform.position;
        onGround = Physics2D.OverlapCircle(pos + bottomOffset, collisionRadius, groundLayer);
        onRightWall = Physics2D.OverlapCircle(pos + rightOffset, collisionRadius, groundLayer);
        onLeftWall = Physics2D.OverlapCircle(pos + leftOffset, collisionRadius, groundLayer);
        onWall = onRightWall || onLeftWall;
    }
}

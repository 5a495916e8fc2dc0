/*
 * Shows RRight when a circle at InsideOffset from this object overlaps nothing on groundLayer, or
 * when forceRight is set, and RFalse otherwise.
 */
using UnityEngine;

public class SignControl : MonoBehaviour
{
    [Header("Layers")]
    public LayerMask groundLayer;
    public Vector2 InsideOffset;
    public SpriteRenderer RRight;
    public SpriteRenderer RFalse;
    public bool IsRight;
    public bool forceRight;
    
    [Space]
    [Header("Collision")]
    public float collisionRadius = 0.25f;
    private Color debugCollisionColor = Color.red;
    
    public int distance = 1000;

    private void Start()
    {
        Fade();
    }


    public void CheckSign()
    {
        if (forceRight)
            IsRight = true;
        else
            IsRight = !Physics2D.OverlapCircle((Vector2) transform.position + InsideOffset, collisionRadius, groundLayer);

        // CheckSign only enables a sprite, so Fade must run before a new check or both sprites may
        // end up visible.
        if (IsRight)
        {
            RRight.enabled = true;
        }
        else
        {
            RFalse.enabled = true;
        }
    }
    
    public void Fade()
    {
        RRight.enabled = false;
        RFalse.enabled = false;
    }
    
    
    /// <summary>
    /// Draws the checked circle in the editor.
    /// </summary>
    private void OnDrawGizmos()
    {
        Gizmos.color = Color.green;
        Gizmos.DrawWireSphere((Vector2)transform.position + InsideOffset, collisionRadius);
    }


}

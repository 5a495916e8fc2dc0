using TouchControlsKit;
using UnityEngine;

/// <summary>
/// A falling body gains fallMultiplier times its gravity; a rising one whose jump key (C or the jump
/// button) is let go gains lowJumpMultiplier times, so a short press jumps lower.
/// </summary>
public class BetterJumping : MonoBehaviour
{
    public float fallMultiplier = 2.5f;
    public float lowJumpMultiplier = 2f;
    private Rigidbody2D _rb;
    private TCKButton _jumpButton;

    private void Start()
    {
        _rb = GetComponent<Rigidbody2D>();
        _jumpButton = GameObject.Find("JumpButton0").GetComponent<TCKButton>();
    }

    private void Update()
    {
        var gravity = Physics2D.gravity.y * _rb.gravityScale * Time.deltaTime;
        if (_rb.velocity.y < 0)
        {
            _rb.velocity += Vector2.up * gravity * (fallMultiplier - 1);
        }
        else if (_rb.velocity.y > 0 && !Input.GetKey(KeyCode.C) && !_jumpButton.isPRESSED)
        {
            _rb.velocity += Vector2.up * gravity * (lowJumpMultiplier - 1);
        }
    }
}

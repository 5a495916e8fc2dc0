/*
 * Drives one copy of a 2D Rigidbody character on one of three surfaces. On Front and Side it runs
 * the same platformer rules each frame: walking, wall grab and slide, ground and wall jumps, a
 * dash, and death below DeadLine_pos followed by a timed rebirth. On Bottom it moves freely with
 * no gravity. Input is the sum of keyboard axes and an on-screen joystick, plus a jump button.
 * Every copy collects all Player-tagged copies in Start, so ChangePosAndVelocity can carry this
 * copy's position onto the others and DieDieDie can kill them all; copies not on Front start
 * paused.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using TouchControlsKit;
using UnityEngine;
using UnityEngine.Events;

public class Movement : MonoBehaviour
{

    [Space]
    [Header("Stats")]
    public float speed = 9f;
    public float jumpForce = 50f;
    public float slideSpeed = 5f;
    public float wallJumpLerp = 10f;
    public float dashSpeed = 30f;
    public float rebirthTime = 1f;
    
    private TCKJoystick _joystick;
    private TCKButton _jumpButton;
    /// <summary>
    /// Chooses the branch Update runs; any value but Front pauses this copy in Start.
    /// </summary>
    public SURFACE MySurface;
    private List<Movement> movements;
    public int _pause;
    /// <summary>
    /// Velocity saved by the first PauseThis and given back by ContinueThis once the counter falls
    /// to zero or below.
    /// </summary>
    private Vector2 pausedVelocity;
    /// <summary>
    /// Running DashWait, kept so a new dash can restart its 0.3 s timer.
    /// </summary>
    private Coroutine _dashWait;

    /// <summary>
    /// Setting true adds one and false removes one, so pauses nest: two PauseThis calls and one
    /// ContinueThis leave the counter at 1 and the copy still paused.
    /// </summary>
    public bool pause
    {
        get => _pause > 0;
        set => _pause += value ? 1 : -1;
    }

    [HideInInspector] public SignControl sign;
    public Rigidbody2D rb;
    private Vector3 realPos;
    public Vector3 rebir_pos;
    public Vector3 DeadLine_pos;
    private Collision coll;
    public RippleEffect rippleEffect;

    public UnityEvent BeforeRebirth;

    /// <summary>
    /// Cleared by Rebirth, so gravity stays off and the death check is skipped until the copy
    /// respawns.
    /// </summary>
    [Space]
    [Header("Booleans")]
    public bool canFall = true;
    /// <summary>
    /// Cleared for a while by DisableMovement; Walk and WallSlide do nothing and wall grab ends
    /// while it is false.
    /// </summary>
    public bool canMove;
    public bool wallGrab;
    /// <summary>
    /// While true, Walk eases toward the input velocity instead of setting it; wall jumps and
    /// dashes set it, and grounded non-dash frames and the end of a dash clear it.
    /// </summary>
    public bool wallJumped;
    public bool wallSlide;
    public bool isDashing;

    [Space]

    [Header("Skills")]

    public bool sk_wallGrab;
    public bool sk_dash;

    [Space]
    private bool groundTouch;
    /// <summary>
    /// Blocks further dashes until GroundTouch, GroundDash or CanDashAgain clears it.
    /// </summary>
    private bool hasDashed;
    /// <summary>
    /// Facing sign, 1 right and -1 left, from the latest nonzero horizontal input.
    /// </summary>
    [Space]
    public int side = 1;
    
    [Space]
    [Header("Polish")]
    public ParticleSystem dashParticle;
    public ParticleSystem jumpParticle;
    public ParticleSystem wallJumpParticle;
    public ParticleSystem slideParticle;
    public ParticleSystem deathParticle;


    // Start is called before the first frame update
    void Start()
    {
        // Looked up by object name; Update checks both for null before reading them.
        _joystick = GameObject.Find("Joystick0").GetComponent<TCKJoystick>();
        _jumpButton = GameObject.Find("JumpButton0").GetComponent<TCKButton>();
        
        
        sign = GetComponentInChildren<SignControl>();

        rb = GetComponent<Rigidbody2D>();
        coll = GetComponent<Collision>();
        movements = new List<Movement>();
        // Each Player-tagged object adds the first Movement in its hierarchy, so the list can
        // include this copy.
        foreach (var t in GameObject.FindGameObjectsWithTag("Player"))
            movements.Add(t.GetComponentInChildren<Movement>());
        if (movements.Count <= 0)
        {
            Debug.Log("Error");
        }
        if(MySurface != SURFACE.Front)
        {
            PauseThis();
        }

        pausedVelocity = Vector2.zero;
    }

    // Update is called once per frame
    void Update()
    {


        // While paused no input is read at all.
        if (pause) return;

        var axisH = Input.GetAxis("Horizontal");
        var axisV = Input.GetAxis("Vertical");
        
        var axisRawH = Input.GetAxisRaw("Horizontal");
        var axisRawV = Input.GetAxisRaw("Vertical");

        if (_joystick != null)
        {
            axisH += _joystick.axisX.value;
            axisV += _joystick.axisY.value;

            // Raw directions are recomputed from the summed axes, e.g. keyboard 0 plus joystick
            // 0.3 gives axisH 0.3 and axisRawH 1.
            axisRawH = axisH > 0.001f ? 1 : axisH < -0.001f ? -1 : 0;
            axisRawV = axisV > 0.001f ? 1 : axisV < -0.001f ? -1 : 0;
        }
        
        var dir = new Vector2(axisH, axisV);


        switch (MySurface)
        {
            case SURFACE.Front:
            {


                if (dir.x > 0)
                {
                    side = 1;
                }
                else if (dir.x < 0)
                {
                    side = -1;
                }

                Walk(dir);

                // A grab needs wall contact, movement enabled and the skill; releasing Z, leaving
                // the wall or losing movement ends it.
                if (coll.onWall && Input.GetKeyDown(KeyCode.Z) && canMove && sk_wallGrab)
                {
                    wallGrab = true;
                    wallSlide = false;
                }

                if (Input.GetKeyUp(KeyCode.Z) || !coll.onWall || !canMove)
                {
                    wallGrab = false;
                    wallSlide = false;
                }

                if (coll.onGround && !isDashing)
                {
                    wallJumped = false;
                    GetComponent<BetterJumping>().enabled = true;

                }

                if (wallGrab && !isDashing)
                {
                    rb.gravityScale = 0;
                    if (axisH > .2f || axisH < -.2f)
                        rb.velocity = new Vector2(rb.velocity.x, 0);

                    // Climbing runs at half speed: with speed 9, full up input gives 4.5 and full
                    // down gives -9.
                    var speedModifier = axisV > 0 ? .5f : 1;

                    rb.velocity = new Vector2(rb.velocity.x, axisV * speed * speedModifier);
                }

                else if (canFall)
                {
                    // With canFall false, gravity is left as Rebirth set it, at zero.
                    rb.gravityScale = 3;
                }

                // Sliding needs the copy airborne against a wall, not rising, pressing sideways
                // and not grabbing.
                if (coll.onWall && !coll.onGround && rb.velocity.y <= 0)
                {
                    if (axisH != 0 && !wallGrab)
                    {
                        wallSlide = true;
                        WallSlide();
                    }
                }

                if (!coll.onWall || coll.onGround)
                    wallSlide = false;

                if (Input.GetKeyDown(KeyCode.C) || (_jumpButton != null && _jumpButton.isDOWN))
                {
                    // When grounded and touching a wall only the ground jump runs, since the wall
                    // jump requires being airborne.
                    if (coll.onGround)
                        Jump(Vector2.up, false);
                    if (coll.onWall && !coll.onGround)
                        WallJump();
                }

                if (Input.GetKeyDown(KeyCode.X) && sk_dash && !hasDashed)
                {
                    // A dash needs a nonzero raw direction, so pressing X with no input does not
                    // spend it.
                    if (axisRawH != 0 || axisRawV != 0)
                        Dash(axisRawH, axisRawV);
                }

                if (coll.onGround && !groundTouch)
                {
                    GroundTouch();
                    groundTouch = true;
                }

                if (!coll.onGround && groundTouch)
                {
                    groundTouch = false;
                }

                WallParticle(axisV);
                GetComponent<AnimControl>().Animate((int) axisRawH);

                if (axisH > 0) side = 1;
                if (axisH < 0) side = -1;

                // Only this copy dies here, once until its rebirth; DieDieDie kills every copy.
                if (transform.position.y <= DeadLine_pos.y && canFall)
                {

                    Death();
                }

                break;
            }
            case SURFACE.Side: {
                
                if (dir.x > 0)
                {
                    side = 1;
                }
                else if (dir.x < 0)
                {
                    side = -1;
                }

                Walk(dir);
                
                if (coll.onWall && Input.GetKeyDown(KeyCode.Z) && canMove && sk_wallGrab)
                {
                    wallGrab = true;
                    wallSlide = false;
                }
                
                if (Input.GetKeyUp(KeyCode.Z) || !coll.onWall || !canMove)
                {
                    wallGrab = false;
                    wallSlide = false;
                }
                
                if (coll.onGround && !isDashing)
                {
                    wallJumped = false;
                    GetComponent<BetterJumping>().enabled = true;

                }
                
                if (wallGrab && !isDashing)
                {
                    rb.gravityScale = 0;
                    if (axisH > .2f || axisH < -.2f)
                        rb.velocity = new Vector2(rb.velocity.x, 0);

                    var speedModifier = axisV > 0 ? .5f : 1;

                    rb.velocity = new Vector2(rb.velocity.x, axisV * speed * speedModifier);
                }
                
                else if (canFall)
                {
                    rb.gravityScale = 3;
                }
                
                if (coll.onWall && !coll.onGround && rb.velocity.y <= 0)
                {
                    if (axisH != 0 && !wallGrab)
                    {
                        wallSlide = true;
                        WallSlide();
                    }
                }
                
                if (!coll.onWall || coll.onGround)
                    wallSlide = false;

                if (Input.GetKeyDown(KeyCode.C)  || (_jumpButton != null && _jumpButton.isDOWN))
                {
                    if (coll.onGround)
                        Jump(Vector2.up, false);
                    if (coll.onWall && !coll.onGround)
                        WallJump();
                }

                if (Input.GetKeyDown(KeyCode.X) && sk_dash && !hasDashed)
                {
                    if (axisRawH != 0 || axisRawV != 0)
                        Dash(axisRawH, axisRawV);
                }
                
                if (coll.onGround && !groundTouch)
                {
                    GroundTouch();
                    groundTouch = true;
                }

                if (!coll.onGround && groundTouch)
                {
                    groundTouch = false;
                }

                WallParticle(axisV);
                GetComponent<AnimControl>().Animate((int) axisRawH);

                if (axisH > 0) side = 1;
                if (axisH < 0) side = -1;

                if (transform.position.y <= DeadLine_pos.y && canFall)
                {

                    Death();
                }

                break;
            }
            case SURFACE.Bottom: {
                // Top-down movement: velocity follows input directly, with no gravity, wall rules
                // or death check.
                BottomWalk(dir);

                break;
            }
        }


    }


    void GroundTouch()
    {
        // Landing refreshes the dash and ends the dash state, even before DashWait's timer runs
        // out.
        hasDashed = false;
        isDashing = false;

        jumpParticle.Play();
    }

    void Dash(float x, float y)
    {
        
        // Completing any running camera tween first keeps shakes from stacking.
        Camera.main.transform.DOComplete();
        Camera.main.transform.DOShakePosition(.2f, .5f, 14, 90, false, true);
        rippleEffect.Emit(Camera.main.WorldToViewportPoint(transform.position));

        hasDashed = true;

        rb.velocity = Vector2.zero;
        var dir = new Vector2(x, y);
        
        // The direction is normalized, so a diagonal (1, 1) gives about (21.2, 21.2) at dashSpeed
        // 30, no faster than a straight dash.
        rb.velocity += dir.normalized * dashSpeed;
        if (_dashWait != null) StopCoroutine(_dashWait);
        _dashWait = StartCoroutine(DashWait());
    }

    IEnumerator DashWait()
    {
        FindObjectOfType<GhostTrail>().ShowGhost();
        StartCoroutine(GroundDash());
        // Drag falls from 14 to 0 over 0.8 s through RigidbodyDrag, outlasting the 0.3 s of
        // gravity-free flight.
        DOVirtual.Float(14, 0, .8f, RigidbodyDrag);

        dashParticle.Play();
        rb.gravityScale = 0;
        GetComponent<BetterJumping>().enabled = false;
        wallJumped = true;
        isDashing = true;

        yield return new WaitForSeconds(.3f);

        dashParticle.Stop();
        rb.gravityScale = 3;
        GetComponent<BetterJumping>().enabled = true;
        wallJumped = false;
        isDashing = false;
    }


    /// <summary>
    /// A dash started on the ground gives the dash back if the copy is still grounded 0.15 s later.
    /// </summary>
    IEnumerator GroundDash()
    {
        yield return new WaitForSeconds(.15f);
        if (coll.onGround)
            hasDashed = false;
    }

    void WallJump()
    {
        StopCoroutine(DisableMovement(0));
        // Input is shut off for 0.15 s so Walk does not overwrite the push away from the wall.
        StartCoroutine(DisableMovement(.15f));

        var wallDir = coll.onRightWall ? Vector2.left : Vector2.right;

        // Away from the wall: on a right wall (-0.67, 0.67) times jumpForce 50 adds about (-33.3,
        // 33.3) after vertical speed is cleared.
        Jump((Vector2.up / 1.5f + wallDir / 1.5f), true);

        wallJumped = true;
    }

    void WallSlide()
    {
        if (!canMove)
            return;

        var push = false;
        if ((rb.velocity.x > 0 && coll.onRightWall) || (rb.velocity.x < 0 && coll.onLeftWall))
            push = true;
        
        // Pushing into the wall zeroes horizontal speed; e.g. x velocity 3 on a right wall with
        // slideSpeed 5 gives (0, -5).
        var push_vel = push ? 0 : rb.velocity.x;
        rb.velocity = new Vector2(push_vel, -slideSpeed);
    }

    void Walk(Vector2 dir)
    {
        if (!canMove)
            return;

        if (wallGrab)
            return;


        if (!wallJumped)
        {
            rb.velocity = new Vector2(dir.x * speed, rb.velocity.y);
        }
        else
        {
            if (coll.onLeftWall)
            {
                if(dir.x < 0)
                {
                    rb.velocity = new Vector2(0, rb.velocity.y);
                    dir.x = 0;
                }
            }
            else if(coll.onRightWall)
            {
                if(dir.x > 0)
                {
                    dir.x = 0;
                }
            }
            // Input toward the wall in contact is dropped, then velocity moves a fraction of the
            // way each frame: wallJumpLerp 10 at 60 fps is about 0.17.
            rb.velocity = Vector2.Lerp(rb.velocity, (new Vector2(dir.x * speed, rb.velocity.y)), wallJumpLerp * Time.deltaTime);
        }
    }

    void Jump(Vector2 dir, bool wall)
    {
        slideParticle.transform.parent.localScale = new Vector3(ParticleSide() * .2f, 0, .2f);

        var particle = wall ? wallJumpParticle : jumpParticle;
        
        // Vertical speed is cleared first so the jump height does not depend on how fast the copy
        // was falling.
        rb.velocity = new Vector2(rb.velocity.x, 0);
        rb.velocity += dir * jumpForce;

        particle.Play();
    }

    /// <summary>
    /// Overlapping calls are not coordinated: the first to finish turns movement back on.
    /// </summary>
    IEnumerator DisableMovement(float time)
    {
        canMove = false;
        yield return new WaitForSeconds(time);
        canMove = true;
    }
    
    private IEnumerator Fade(float time)
    {
        yield return new WaitForSeconds(time);
    }
    
    void RigidbodyDrag(float x)
    {
        rb.drag = x;
    }

    void WallParticle(float vertical)
    {
        var main = slideParticle.main;

        if (wallSlide || (wallGrab && vertical < 0))
        {
            slideParticle.transform.parent.localScale = new Vector3(ParticleSide() * .2f, .2f, .2f);
            main.startColor = Color.black;
        }
        else
        {
            // Outside a slide the particles get a clear start color and so are not seen.
            main.startColor = Color.clear;
        }
    }

    int ParticleSide()
    {

        return coll.onRightWall ? 1 : -1;
    }
    
    /// <summary>
    /// Skill flags that Update checks before allowing a wall grab or a dash.
    /// </summary>
    public void Sk_setWallGrabActive(bool state)
    {
        sk_wallGrab = state;
    }
    
    public void Sk_setDashActive(bool state)
    {
        sk_dash = state;
    }
    public void Death()
    {
        Destroy(GameObject.Find("BulletHolder"));
        deathParticle.Play();
        // Movement stays off while Rebirth moves the copy back to rebir_pos after rebirthTime.
        StartCoroutine(DisableMovement(rebirthTime));
        StartCoroutine(Rebirth(rebir_pos, rebirthTime));
        StartCoroutine(Fade(rebirthTime));
    }
    public void MoveNextScene()
    {

        Death();
    }

    /// <summary>
    /// Freezes the copy and clears canFall so it neither falls nor dies again, then after time runs
    /// BeforeRebirth and teleports it; Update's Front and Side branches restore gravity on the next
    /// frame.
    /// </summary>
    public IEnumerator Rebirth(Vector3 rebirth_position, float time)
    {
        rb.velocity = Vector2.zero;
        canFall = false;
        rb.gravityScale = 0;
        
        yield return new WaitForSeconds(time);
        
        BeforeRebirth.Invoke();
        canFall = true;
        transform.localPosition = rebirth_position;
    }

    /// <summary>
    /// Lets other code give the dash back without a landing.
    /// </summary>
    public void CanDashAgain()
    {
        hasDashed = false;
    }

    public void PauseThis()
    {
        // The velocity is saved on the first pause so ContinueThis can restore the motion.
        if (!pause) pausedVelocity = rb.velocity;
        rb.velocity = Vector2.zero;
        rb.gravityScale = 0;
        // The collider turns into a trigger so a paused copy blocks nothing.
        GetComponent<CircleCollider2D>().isTrigger = true;
        pause = true;
    }
    
    public void ContinueThis()
    {
        pause = false;

        // Only when the counter is no longer positive are velocity, gravity 3 and the solid
        // collider restored.
        if (!pause)
        {
            rb.velocity = pausedVelocity;
            rb.gravityScale = 3;
            GetComponent<CircleCollider2D>().isTrigger = false;
        }
    }

    void BottomWalk(Vector2 dir)
    {
        rb.velocity = dir * speed;
        rb.gravityScale = 0;
    }

    /// <summary>
    /// Carries this copy's local position onto the other surfaces' copies; each new Vector2 sets
    /// local z to 0. Example: a Side copy at (2, 3) moves the Front copy's y to 3 and the Bottom
    /// copy's y to -2.
    /// </summary>
    public void ChangePosAndVelocity()
    {
        if (MySurface == SURFACE.Front)
        {
            foreach (var movement in movements)
            {
                if (movement.MySurface == SURFACE.Front) continue;
                if (movement.MySurface == SURFACE.Side)
                    movement.transform.localPosition = new Vector2(
                        movement.transform.localPosition.x,
                        transform.localPosition.y
                    );
                else if (movement.MySurface == SURFACE.Bottom)
                    movement.transform.localPosition = new Vector2(
                        transform.localPosition.x,
                        movement.transform.localPosition.y
                    );
            }
        }
        else if (MySurface == SURFACE.Side)
        {
            foreach (var movement in movements)
            {
                if(movement.MySurface == SURFACE.Front)
                    movement.transform.localPosition = new Vector2(
                        movement.transform.localPosition.x,
                        transform.localPosition.y
                    );
                if (movement.MySurface == SURFACE.Side) continue;
                if (movement.MySurface == SURFACE.Bottom)
                    movement.transform.localPosition = new Vector2(
                        movement.transform.localPosition.x,
                        -transform.localPosition.x
                    );
            }
        }
        else if (MySurface == SURFACE.Bottom)
        {
            foreach (var movement in movements)
            {
                if (movement.MySurface == SURFACE.Front) 
                    movement.transform.localPosition = new Vector2(
                        transform.localPosition.x,
                        movement.transform.localPosition.y
                    );
                else if (movement.MySurface == SURFACE.Side)
                    movement.transform.localPosition = new Vector2(
                        -transform.localPosition.y,
                        movement.transform.localPosition.y
                    );
            }
        }
    }
    /// <summary>
    /// Calls Death on every collected copy, this one included when it is in the list.
    /// </summary>
    public void DieDieDie()
    {
        foreach (var movement in movements)
        {
            movement.Death();
        }
    }
}

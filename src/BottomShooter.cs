/*
 * Turret that works only while the player is not paused and is within 10 units of the muzzle
 * (position plus offset). It turns toward the player every physics step and fires a Bullet at most
 * once per delay seconds when the line check passes.
 */
using UnityEngine;

public class BottomShooter : MonoBehaviour
{
    public GameObject player;
    public GameObject bullet;

    public float speed = 10;
    public Vector3 offset;
    public float distance;

    public float delay = 0.5f;

    private float _lastShoot = 0;

    private Vector3 ClearVec(Vector3 x)
    {
        x.z = 0;
        return x;
    }

    void FixedUpdate()
    {
        if (player.GetComponent<Movement>().pause)
        {
            return;
        }
        if (Vector2.Distance(transform.localPosition + offset, player.transform.localPosition) >= 10)
        {
            return;
        }
        // SignedAngle from the right axis gives the aim angle, and subtracting 90 turns the
        // object's up axis toward the player.
        transform.rotation = Quaternion.Euler(0, 0, Vector2.SignedAngle(Vector2.right, player.transform.localPosition - transform.localPosition - offset) - 90);
        if (Time.time - _lastShoot < delay)
        {
            return;
        }
        // A shot fires only when the linecast from muzzle to player hits exactly two colliders.
        // _lastShoot changes only on a shot, so a turret that fails the check tries again next
        // step.
        if (Physics2D.LinecastAll(transform.position + offset, player.transform.position).Length == 2)
        {
            _lastShoot = Time.time;
            SingleShoot();
        }
    }

    void SingleShoot()
    {
        var newBullet = Instantiate(bullet, transform.position + offset, Quaternion.identity);
        newBullet.GetComponent<Bullet>().player = player;
        newBullet.GetComponent<Bullet>().shooter = gameObject;
        // The velocity points from the muzzle to the player and has a magnitude of speed.
        newBullet.GetComponent<Rigidbody2D>().velocity = (player.transform.localPosition - transform.localPosition - offset).normalized * speed;
    }
}

/*
 * Fires a bullet along speed whenever a 0.4-unit box cast from the muzzle offset reaches a
 * Player-tagged object within 50 units, at most once per delay seconds and never while the
 * player's Movement is paused.
 */
using UnityEngine;

public class Shooter : MonoBehaviour
{
    public GameObject player;
    public GameObject bullet;

    public Vector2 speed = new Vector2(10, 0);
    public float delay = 0.5f;
    public Vector3 offset;

    private float _lastShoot;

    private void FixedUpdate()
    {
        if (Time.time - _lastShoot < delay) return;
        
        if (player.GetComponent<Movement>().pause) return;
        

        
        // The shooter's own collider is off during the cast so the cast cannot hit it.
        GetComponent<BoxCollider2D>().enabled = false;
        
        RaycastHit2D hit = Physics2D.BoxCast(transform.position + offset, new Vector2(0.4f, 0.4f), 0f, this.speed.normalized * 50f,50f);
        GetComponent<BoxCollider2D>().enabled = true;


        if(hit.transform != null && hit.transform.CompareTag("Player"))
        {
            _lastShoot = Time.time;
            SingleShoot();
        }
    }

    void SingleShoot()
    {
        var bullet =
            Instantiate(this.bullet, transform.position + offset, Quaternion.identity);
        bullet.GetComponent<Bullet>().player = player;
        bullet.GetComponent<Bullet>().shooter = gameObject;
        bullet.GetComponent<Rigidbody2D>().velocity = speed;
    }
}

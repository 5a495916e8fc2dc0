/*
 * Projectile that parents itself under a shared "BulletHolder" object, creating it on first use.
 * It freezes and restores its velocity as the player's Movement.pause toggles, and on contact it
 * kills the player or flags itself for removal.
 */
using UnityEngine;

public class Bullet : MonoBehaviour
{
    [HideInInspector]
    public GameObject shooter;
    [HideInInspector]
    public GameObject player;

    private bool _toDestroy;
    private Vector3 _speed;
    private bool _isPaused;

    void Awake()
    {
        if (GameObject.Find("BulletHolder") == null)
        {
            var g = new GameObject("BulletHolder");
            transform.SetParent(g.transform);
        }
        else
        {
            transform.SetParent(GameObject.Find("BulletHolder").transform);
        }
    }

    private void Update()
    {
        // The velocity is saved to _speed when the pause starts, so it can be restored exactly
        // when the pause clears.
        if (!_isPaused && player.GetComponent<Movement>().pause)
        {
            _speed = GetComponent<Rigidbody2D>().velocity;
            GetComponent<Rigidbody2D>().velocity = Vector3.zero;
            _isPaused = true;
        }
        if (_isPaused && !player.GetComponent<Movement>().pause)
        {
            GetComponent<Rigidbody2D>().velocity = _speed;
            _isPaused = false;
        }
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("Player"))
        {
            // A player hit calls DieDieDie and returns without flagging the bullet.
            other.transform.GetComponent<Movement>().DieDieDie();
            return;
        }
        // Touching its own shooter is ignored, so a bullet spawned inside the turret survives.
        // Anything else sets the flag, and LateUpdate destroys the bullet after this frame's
        // updates.
        if (other.gameObject != shooter)
        {
            _toDestroy = true;
        }
    }

    private void LateUpdate()
    {
        if (_toDestroy)
        {
            Destroy(gameObject);
        }
    }
}

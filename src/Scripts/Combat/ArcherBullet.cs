/*
 * Flies a projectile in a straight line to where the player stood when it spawned, and destroys it
 * on arrival. Touching the player collider deals 65 damage; touching anything not tagged Enemy
 * destroys the projectile.
 */
using UnityEngine;

public class ArcherBullet : MonoBehaviour
{
    private float bulletSpeed = 6.5f;

    private int bulletDamage = 65;

    private Vector3 targetPos, startingPos;
    private Vector3 direction;

    private void Start()
    {
        // The target is read once, so the bullet does not follow the player afterwards.
        targetPos = PlayerManager.instance.gameObject.transform.position;
    }

    private void Update()
    {
        if (transform.position != targetPos)
        {
            transform.position = Vector3.MoveTowards(transform.position, targetPos, bulletSpeed * Time.deltaTime);
        }

        else
        {
            Explode();
        }
    }

    void OnTriggerEnter(Collider other)
    {
        Debug.Log(other);

        if (other.CompareTag("PlayerCollider"))
        {
            PlayerManager.instance.playerHealth.TakeDamage(bulletDamage);
            return;
        }

        if (!other.CompareTag("Enemy"))
        {
            Explode();
        }
    }

    private void Explode()
    {
        Destroy(gameObject);
    }
}

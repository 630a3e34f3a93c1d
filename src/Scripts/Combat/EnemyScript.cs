using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemyScript : MonoBehaviour
{
    private int enemyHealth = 50;

    private float coneAngle = 120f;
    private float maxDistance = 100f;
    private int numOfRays = 85;
    private float enemySpeed = 24f;
    private float distanceFromPlayerToAttack = 10f;
    private float attackCooldown = 4f;
    private int enemyDamage = 5;

    public Rigidbody rb;
    private GameObject player;
    public GameObject deadBody;

    public SpriteRenderer enemyTexture;
    public Sprite enemyIdleTex, enemyShootTex;

    public bool seenPlayer, canAttack;

    private void Awake()
    {
        // Find gives null when no active object is named "Player", and every Update after that
        // reads player.transform.
        player = GameObject.Find("Player");

        canAttack = true;

        rb = GetComponent<Rigidbody>();
        enemyTexture = GetComponentInChildren<SpriteRenderer>();
    }

    // Update is called once per frame
    void Update()
    {
        // ALWAYS move to player when seen
        if (seenPlayer)
        {
            MoveEnemy();
        }

        // otherwise, fall back to view cone check
        else {

            // enemy spawns next/too close to player, seen player is true
            if (Vector3.Distance(transform.position, player.transform.position) < 6)
            {
                seenPlayer = true;
                MoveEnemy();
            }

            // else check if players in view cone (bc enemy is too far away)
            else if (CheckVision())
            {
                seenPlayer = true;
                MoveEnemy();
            }
        }

        // if seen player attack them
        if (seenPlayer)
        {
            Debug.DrawRay(transform.position, player.transform.position - transform.position, Color.red);

            // DamagePlayer runs CheckVision again, so even once chasing, the enemy shoots only
            // while a ray reaches the player.
            DamagePlayer();
        }
    }

    public bool CheckVision() 
    {
        Vector3 forwardRay = transform.forward; // forwardray = shooting forward

        // The edge rays sit half the cone to either side of forward, which is 60° each way for a
        // 120° cone.
        Vector3 leftSightRay = Quaternion.Euler(0, coneAngle * 0.5f, 0) * forwardRay;
        Vector3 rightSightRay = Quaternion.Euler(0, -coneAngle * 0.5f, 0) * forwardRay;

        // This steps in a straight line along the chord between the edge rays, not by angle. The
        // rays bunch toward the edges and the middle ones are shorter: at 120° the middle ray is
        // 0.5 long.
        Vector3 degreeIncrement = (rightSightRay - leftSightRay) / numOfRays; // calculates the difference in angles bu vector dif

        // Using <= casts numOfRays + 1 rays, 86 here, so both edge rays are included.
        for (int i = 0; i <= numOfRays; i++)
        {

            Debug.DrawRay(transform.position, rightSightRay * maxDistance, Color.green);
            Debug.DrawRay(transform.position, leftSightRay * maxDistance, Color.green);

            Vector3 targetRay = leftSightRay + degreeIncrement * i; // calculate where all the rays go within the sight

            // fire rays, check for hit
            if (Physics.Raycast(transform.position, targetRay, out RaycastHit hit, maxDistance))
            {
                // if the hit manages to hit a player collider
                if (hit.collider.gameObject.CompareTag("PlayerCollider"))
                {
                    seenPlayer = true;
                    return true;
                }
            }
        }

        return false;
    }

    public void MoveEnemy()
    {
        // first conditional checks if we are close enough to stop moving, second checks if player is in attack range
        if (Mathf.FloorToInt(Vector3.Distance(transform.position, player.transform.position)) != Mathf.FloorToInt(distanceFromPlayerToAttack) 
            && Vector3.Distance(transform.position, player.transform.position) > distanceFromPlayerToAttack)
        {
            rb.position = Vector3.MoveTowards(transform.position, player.transform.position, enemySpeed * Time.deltaTime);
        }

        // rotate enemy to face player
        Vector3 tmpForward = Vector3.RotateTowards(transform.forward, player.transform.position - transform.position, enemySpeed * Time.deltaTime, 0f);

        transform.rotation = Quaternion.LookRotation(tmpForward);
    }

    public void DamagePlayer() {

        if (canAttack && CheckVision())
        {
            PlayerManager.instance.playerHealth.TakeDamage(enemyDamage);
            
            canAttack = false;
            enemyTexture.sprite = enemyShootTex;

            AudioManager.instance.PlayAudioClip("enemyShoot", 1f, 1);
            StartCoroutine(DamageCooldown());
        }
    }

    public IEnumerator DamageCooldown()
    {
        // Attacks return after 4 s, but the shoot sprite stays about 2.67 s longer, until 6.67 s
        // after the shot.
        yield return new WaitForSeconds(attackCooldown);

        canAttack = true;

        yield return new WaitForSeconds(attackCooldown/1.5f);

        enemyTexture.sprite = enemyIdleTex;

    }

    public void TakeDamage(int dmg) {
        // Damage equal to the remaining health kills, so subtraction never brings enemyHealth to
        // 0.
        if (dmg >= enemyHealth)
        {
            Die();
        }
        else {
            enemyHealth -= dmg;
            // Integer Random.Range excludes its maximum, so this picks one of the clips _0 to _2.
            AudioManager.instance.PlayAudioClip("enemyDamage_" + Random.Range(0, 3), 1, 1);
        }
    }

    public void Die()
    {
        Vector3 deathLoc = transform.position;
        // The body is laid at a fixed height of 0.25, whatever the enemy's height.
        deathLoc.y = 0.25f;

        Instantiate(deadBody, deathLoc, Quaternion.identity);

        AudioManager.instance.PlayAudioClip("enemyDie_" + Random.Range(0, 3), 1, 1);

        Destroy(gameObject);
    }
}

/*
 * Fires a hitscan shot from the main camera on a left click, swaps the gun sprite to its firing
 * frame, plays a sound, and spawns blood or debris where the ray lands, damaging anything tagged
 * Enemy. A coroutine then blocks further shots for half a second and restores the idle sprite.
 * MenuManager sets isMenuEnabled through PlayerManager to suppress firing while paused.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PlayerShooting : MonoBehaviour
{
    public bool isMenuEnabled;

    private int playerDamage = 25;
    public GameObject debrisParticles, bloodParticles;

    public Image gunTexture;
    public Sprite gunIdle, gunShoot;
    
    public bool canShoot;

    public RaycastHit hit;

    private void Awake()
    {
        canShoot = true;
    }

    private void Update()
    {
        if (Input.GetMouseButtonDown(0) && canShoot && !isMenuEnabled)
        {
            Shoot();
        }

    }

    private void Shoot()
    {
        // Started first so that canShoot becomes false in this same frame, because the coroutine
        // runs up to its first yield immediately.
        StartCoroutine(GunCooldown());
        gunTexture.sprite = gunShoot;
        AudioManager.instance.PlayAudioClip("gunShoot", 1, 1);

        // The ray follows the camera's forward axis in world space with unlimited length, so only
        // the first collider along it is considered.
        if (Physics.Raycast(Camera.main.gameObject.transform.position, Camera.main.gameObject.transform.TransformDirection(Vector3.forward), out hit, Mathf.Infinity))
        {
            if (hit.collider.gameObject.CompareTag("Enemy"))
            {
                // Each hit deals 25 damage, so an enemy starting at 50 health dies on the second
                // shot.
                hit.collider.GetComponent<EnemyScript>().TakeDamage(playerDamage);

                Instantiate(bloodParticles, hit.point, Quaternion.identity);
            }

            else if (hit.collider.gameObject.CompareTag("Wall"))
            {
                Instantiate(debrisParticles, hit.point, Quaternion.identity);
            }
        }
    }

    public IEnumerator GunCooldown()
    {
        canShoot = false;
        yield return new WaitForSeconds(0.5f);
        gunTexture.sprite = gunIdle;
        canShoot = true;
    }
}

/*
 * Collects the player's shooting, movement and health components from this GameObject, plus the
 * look component from a child. It exposes them through a static instance that other scripts use to
 * reach the player.
 */
using UnityEngine;

public class PlayerManager : MonoBehaviour
{
    public static PlayerManager instance;

    public PlayerShooting playerShooting;
    public PlayerMovement playerMovement;
    public PlayerHealth playerHealth;
    public PlayerLook playerLook;

    private void Awake()
    {
        playerShooting = gameObject.GetComponent<PlayerShooting>();
        playerMovement = gameObject.GetComponent<PlayerMovement>();
        playerHealth = gameObject.GetComponent<PlayerHealth>();
        playerLook = gameObject.GetComponentInChildren<PlayerLook>();
        instance = this;
    }
}

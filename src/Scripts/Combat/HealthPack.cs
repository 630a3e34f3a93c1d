/*
 * On contact with the Player tag, it heals 75 and disappears, unless health is already 200, in
 * which case it stays for later.
 */
using UnityEngine;

public class HealthPack : MonoBehaviour
{

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            if (PlayerManager.instance.playerHealth.playerHealth < 200)
            {
                AudioManager.instance.PlayAudioClip("eatFood", 1, 1);

                PlayerManager.instance.playerHealth.Heal(75);
                Destroy(gameObject);
            }
        }
    }
}

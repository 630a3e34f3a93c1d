/*
 * When the Player tag touches it, plays a pickup sound and hands this key object to
 * PlayerInteract.
 */
using UnityEngine;

public class KeyHandler : MonoBehaviour
{
    // pickup on collision, remove key object
    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            AudioManager.instance.PlayAudioClip("keyPickup", 1, 1);

            PlayerInteract.instance.PickupKey(gameObject);
        }
    }
}

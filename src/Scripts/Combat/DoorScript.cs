/*
 * Slides a door down 4 units when the player comes within 6.5 units horizontally, and back up when
 * they leave. A door that needs a key tints its child sprite to the key's colour and opens only if
 * PlayerInteract's collected keys contain that key object; otherwise the child is removed. Sounds
 * play only when motion starts from the fully closed or fully open position.
 */
using UnityEngine;

public class DoorScript : MonoBehaviour
{
    private GameObject player;
    private bool playedLockedSound;
    public bool requiresKey;
    public GameObject key;

    public Vector3 posWhenOpen;
    public Vector3 originalLoc;

    private void Awake()
    {
 
        // set correct key color
        if (requiresKey) {
            transform.GetChild(0).gameObject.GetComponent<SpriteRenderer>().color = key.GetComponent<SpriteRenderer>().color;
        }

        // no key needed
        else {
            Destroy(transform.GetChild(0).gameObject);
        }

        player = GameObject.Find("Player");

        originalLoc = transform.position;

        posWhenOpen = transform.position;
        posWhenOpen.y -= 4f;
    }

    private void Update()
    {
        Vector3 playerPos = player.transform.position;
        Vector3 doorPos = transform.position;

        // Both heights are set equal so that only horizontal distance is compared against 6.5.
        playerPos.y = 1f;
        doorPos.y = 1f;

        if (Vector3.Distance(playerPos, doorPos) < 6.5f)
        {
            // only opens if the player has a key (which is queried through their 'keys' list in the playerinteract script)
            if (!requiresKey)
            {
                OpenDoor();
            }

            else {
                if (PlayerInteract.instance.keys.Contains(key))
                {
                    OpenDoor();
                }

                else
                {
                    // The locked sound plays only once per door, since playedLockedSound is only
                    // ever set to true.
                    if (!playedLockedSound) {
                        AudioManager.instance.PlayAudioClip("doorLocked", 1f, 1);
                        playedLockedSound = true;
                    }

                }
            }
        }

        // otherwise close back to original loc
        else {
            CloseDoor();
        }
    }

    public void OpenDoor() {
        // Exact equality holds only on the first frame after the door leaves its closed position,
        // so the open sound fires once per opening.
        if (transform.position == originalLoc) {
            AudioManager.instance.PlayAudioClip("doorOpen", 1, 1);
        }

        transform.position = Vector3.MoveTowards(transform.position, posWhenOpen, 6.5f * Time.deltaTime);
    }

    public void CloseDoor() {
        if (transform.position == posWhenOpen)
        {
            AudioManager.instance.PlayAudioClip("doorClose", 1, 1);
        }
        
        transform.position = Vector3.MoveTowards(transform.position, originalLoc, 6.5f * Time.deltaTime);
    }
}

using System.Collections.Generic;
using UnityEngine;

public class PlayerInteract : MonoBehaviour
{
    public static PlayerInteract instance;
    public List<GameObject> keys = new List<GameObject>();

    private void Awake()
    {
        instance = this;
    }

    // remove from scene and add to 'collection' list
    public void PickupKey(GameObject key)
    {
        // The reference stays in the list after Destroy, and doors test it with Contains against
        // their key field.
        keys.Add(key);
        Destroy(key);
    }
}

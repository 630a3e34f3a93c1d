using UnityEngine;

public class EnemyTextureRotator : MonoBehaviour
{
    private GameObject player;

    // Start is called before the first frame update
    void Start()
    {
        player = PlayerManager.instance.gameObject;
    }

    // Update is called once per frame
    void Update()
    {       
        Vector3 transform_dir = player.transform.position - transform.position;
        // With y zeroed the sprite turns only about the vertical axis and stays upright.
        transform_dir.y = 0f;

        transform.rotation = Quaternion.LookRotation(transform_dir);
    }
}

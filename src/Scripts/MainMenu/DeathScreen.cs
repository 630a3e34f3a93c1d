/*
 * Runs the death scene: locks the cursor and swaps the game theme for the death theme. On Space,
 * it swaps the music back and reloads the game scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class DeathScreen : MonoBehaviour
{

    private void Awake()
    {
        Cursor.lockState = CursorLockMode.Locked;
        Cursor.visible = false;


        AudioManager.instance.PlayAudioClip("deathTheme", 0.25f, 1);
        AudioManager.instance.StopPlayingClip("theme");
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Space)) {
            AudioManager.instance.StopPlayingClip("deathTheme");
            AudioManager.instance.PlayAudioClip("theme", 0.35f, 1);
            SceneManager.LoadScene("GameScene");
        }
    }
}

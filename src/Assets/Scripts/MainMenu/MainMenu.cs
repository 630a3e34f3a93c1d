/*
 * Drives the title screen by keyboard: Up/W and Down/S move a pointer between marker objects, and
 * Return acts on the marked entry. Start plays the menu music and locks and hides the cursor.
 * Entry 0 swaps the menu music for the game theme and loads the game scene, and entry 3 quits;
 * other entries only play the confirm sound.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MainMenu : MonoBehaviour
{

    public GameObject pointer;
    public GameObject[] pointerPositions;
    public int currentPointIndex;

    private void Start()
    {
        AudioManager.instance.PlayAudioClip("menuTheme", 0.5f, 1);

        Cursor.lockState = CursorLockMode.Locked;
        Cursor.visible = false;
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.UpArrow))
        {
            ChangePointerLoc(true);
        }

        if (Input.GetKeyDown(KeyCode.W))
        {
            ChangePointerLoc(true);
        }

        if (Input.GetKeyDown(KeyCode.DownArrow))
        {
            ChangePointerLoc(false);
        }

        if (Input.GetKeyDown(KeyCode.S))
        {
            ChangePointerLoc(false);
        }

        if (Input.GetKeyDown(KeyCode.Return))
        {
            ChooseOption();
        }

    }

    public void ChangePointerLoc(bool isUp)
    {
        if (isUp)
        {
            currentPointIndex--;
        }
        else
        {
            currentPointIndex++;
        }

        // The index is clamped to 0..3 whatever the array length, so pointerPositions needs at
        // least four entries. Pressing Up at 0 leaves the index at 0 but still replays the move
        // sound.
        currentPointIndex = Mathf.Clamp(currentPointIndex, 0, 3);

        pointer.transform.position = pointerPositions[currentPointIndex].transform.position;
        AudioManager.instance.PlayAudioClip("optionSelect", 0.5f, 1);
    }

    public void ChooseOption()
    {
        AudioManager.instance.PlayAudioClip("optionChoose", 0.5f, 1);

        if (currentPointIndex == 0)
        {
            AudioManager.instance.StopPlayingClip("menuTheme");
            AudioManager.instance.PlayAudioClip("theme", 0.35f, 1);
            SceneManager.LoadScene("Scenes/GameScene");
        }

        if (currentPointIndex == 3)
        {
            Application.Quit();
        }
    }
}

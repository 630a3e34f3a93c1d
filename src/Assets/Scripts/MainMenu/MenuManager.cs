/*
 * Runs the in-game pause menu. Escape toggles pause, which freezes time, shows the menu and sets
 * isMenuEnabled on the player's movement, look and shooting components through PlayerManager.
 * While paused, Up/W and Down/S move a pointer and Return picks an entry. The volume and
 * sensitivity entries hand input to a slider until Return is pressed again, and the slider
 * callbacks push values into AudioManager and PlayerLook.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Playables;

public class MenuManager : MonoBehaviour
{
    public bool isPaused;
    public GameObject menuScreen;

    public GameObject pointer;
    public GameObject[] pointerPositions;
    public int currentPointIndex;

    public GameObject volumeSlider;
    public GameObject sensitivitySlider;
    public bool inSlider;

    // Start is called before the first frame update
    void Start()
    {
        // Applies the slider's current value at scene start, so globalVolume matches the slider
        // before other sounds in this scene are scaled by it. This also plays the slider sound
        // once.
        ChangeVolumeValue();

        menuScreen.SetActive(false);
        isPaused = false;

        sensitivitySlider.SetActive(false);
        volumeSlider.SetActive(false);

        // Time.timeScale is global and survives scene loads. Leaving to the main menu from the
        // pause menu happens with it at 0, so it is reset here.
        Time.timeScale = 1;

        PlayerManager.instance.playerMovement.isMenuEnabled = false;
        PlayerManager.instance.playerLook.isMenuEnabled = false;
        PlayerManager.instance.playerShooting.isMenuEnabled = false;

        Cursor.lockState = CursorLockMode.Locked;
        Cursor.visible = false;
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape)) {
            ChangePauseState();
        }

        // While a slider is active, only Return is read here, so the arrow keys are left to the
        // selected slider instead of moving the pointer.
        if (isPaused) {
            if (!inSlider) {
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
            }

            if (Input.GetKeyDown(KeyCode.Return))
            {
                if (!inSlider)
                {
                    ChooseOption();
                }
                else
                {
                    LeaveSlider();
                }
            }
        }

    }

    public void LeaveSlider() {
        inSlider = false;
        
        Cursor.lockState = CursorLockMode.Locked;
        Cursor.visible = false;

        sensitivitySlider.SetActive(false);
        volumeSlider.SetActive(false);

        pointer.SetActive(true);
    }

    public void ChangeVolumeValue() {
        AudioManager.instance.PlayAudioClip("slider", 1, 1);

        // The slider value is divided by 10; for example, a slider at 5 gives a globalVolume of
        // 0.5.
        AudioManager.instance.globalVolume = volumeSlider.GetComponent<Slider>().value / 10;

        // GetClip only finds a theme source that is already playing. Its volume is set to
        // globalVolume itself, not to the 0.35 factor used when the theme is started.
        if (AudioManager.instance.GetClip("theme") != null) {
            Debug.Log("Changed theme volume!");
            AudioManager.instance.GetClip("theme").volume = AudioManager.instance.globalVolume;
        }
        else
        {
            Debug.Log("Didnt find theme audioclip!");
        }
    }

    public void ChangeSensitivityValue() {
        AudioManager.instance.PlayAudioClip("slider", 1, 1);

        // Sensitivity is the slider value times 20; for example, 7.5 gives 150.
        PlayerManager.instance.playerLook.mouseSens = sensitivitySlider.GetComponent<Slider>().value * 20;
    }

    public void ChangePointerLoc(bool isUp) {
        if (isUp)
        {
            currentPointIndex--;
        }
        else {
            currentPointIndex++;
        }

        // The clamp follows the array length, so with five markers the index stays within 0..4 and
        // reaches entry 4.
        currentPointIndex = Mathf.Clamp(currentPointIndex, 0, pointerPositions.Length - 1);

        pointer.transform.position = pointerPositions[currentPointIndex].transform.position;
        AudioManager.instance.PlayAudioClip("optionSelect", 0.5f, 1);
    }

    public void ChooseOption() {
        AudioManager.instance.PlayAudioClip("optionChoose", 0.5f, 1);

        // Entry 0 resumes play. Index 3 has no branch and only plays the confirm sound.
        if (currentPointIndex == 0)
        {
            ChangePauseState();

            volumeSlider.GetComponent<Slider>().Select();
        }

        if (currentPointIndex == 1)
        {
            inSlider = true;
            pointer.SetActive(false);
            volumeSlider.SetActive(true);
            volumeSlider.GetComponent<Slider>().Select();
        }

        if (currentPointIndex == 2)
        {
            inSlider = true;
            pointer.SetActive(false);
            sensitivitySlider.SetActive(true);
            sensitivitySlider.GetComponent<Slider>().Select();
        }

        if (currentPointIndex == 4)
        {
            // The theme is stopped on the persistent AudioManager before the main menu loads;
            // otherwise it would keep playing there.
            AudioManager.instance.StopPlayingClip("theme");
            SceneManager.LoadScene("Scenes/MainMenu");
        }
    }

    /// <summary>
    /// Both branches flip isPaused and all three player flags together. Pausing leaves the cursor
    /// as it is, while unpausing relocks and hides it.
    /// </summary>
    public void ChangePauseState() {
        if (!isPaused)
        {
            Debug.Log("Game Paused");

            Time.timeScale = 0;

            menuScreen.SetActive(true);
            isPaused = true;

            PlayerManager.instance.playerMovement.isMenuEnabled = true;
            PlayerManager.instance.playerLook.isMenuEnabled = true;
            PlayerManager.instance.playerShooting.isMenuEnabled = true;

        }
        else if (isPaused) {
            Debug.Log("Game Unpaused");

            Time.timeScale = 1;

            menuScreen.SetActive(false);
            isPaused = false;

            PlayerManager.instance.playerMovement.isMenuEnabled = false;
            PlayerManager.instance.playerLook.isMenuEnabled = false;
            PlayerManager.instance.playerShooting.isMenuEnabled = false;

            Cursor.lockState = CursorLockMode.Locked;
            Cursor.visible = false;

        }   
    }


}

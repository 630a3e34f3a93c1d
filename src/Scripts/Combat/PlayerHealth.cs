using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using TMPro;

public class PlayerHealth : MonoBehaviour
{

    public TextMeshProUGUI healthText;
    public Slider healthBar;

    public int playerHealth;

    private void Awake()
    {
        // Random.Range with int arguments excludes the upper bound, so this picks startGame_0 to
        // startGame_2.
        AudioManager.instance.PlayAudioClip("startGame_" + Random.Range(0, 3), 1, 1);

        healthBar = GameObject.Find("Health Bar").GetComponent<Slider>();
        playerHealth = 200;
    }

    // used in various internal functions to update UI based on current values
    public void UpdateHealthUI()
    {
        healthBar.value = playerHealth;
        healthText.text = healthBar.value.ToString();
    }

    public void Heal(int healAmount)
    {
        // clamp the value so you cannot 'heal' more than your max value
        if (playerHealth + healAmount > 200)
        {
            playerHealth = 200;
        }

        else
        {
            playerHealth += healAmount;
        }

        UpdateHealthUI();
    }

    // taking damage function.
    public void TakeDamage(int dmg)
    {
        Debug.Log("Damage Taken: " + dmg + " HP: " + playerHealth);

        // if player have enough health to survive, subtract
        if (playerHealth > dmg)
        {
            // A hit equal to the current health kills, e.g. 65 damage at 65 HP goes to Death.
            playerHealth -= dmg;
            UpdateHealthUI();
        }

        // death if not enough HP
        else
        {
            Death();
        }
    }

    // player has died due to enemy damage
    public void Death()
    {
        // Picks playerDeath_0 to playerDeath_3.
        AudioManager.instance.PlayAudioClip("playerDeath_" + Random.Range(0, 4), 1, 1);

        UpdateHealthUI();

        // show the death screen
        SceneManager.LoadScene("DeathScene");
    }

}

/*
 * Holds the run's shared state (health, experience, pace and the boost and summon flags) and
 * writes health, gold and experience to the UI. TakeDamage clamps health at zero and sets
 * gameOver.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameManager : MonoBehaviour
{
    public static bool gameStart;
    public static float playerMoveSpeed = 2f;
    // Equal to playerMoveSpeed unless something changes the pace.
    public float moveSpeed;
    public bool gameOver;
    public bool boostState;
    public bool puffState;
    public bool motherMaggotSummonState;
    public int getBoxNumber;

    public float currentHealth = 100f;
    public float maxHealth = 100f;
    public float currentExp;
    public float maxExp = 100f;
    public float increaseAdditionalHp;
    public float multipleIncreaseAdditionalHp;
    public float increaseAdditionalExp;
    public float multipleIncreaseAdditionalExp;
    public float sumOfGetGoldAmount;
    public bool activateVoodoo;
    public float consumableEternityIncreaseHp;

    public Text healthText;
    public Text goldText;
    public Image expBar;

    void Awake()
    {
        // Copied once on Awake, so a later change to the static playerMoveSpeed doesn't reach a
        // manager that already exists.
        moveSpeed = playerMoveSpeed;
    }

    public void SetHealthText()
    {
        // The "0" format rounds, so a health of 59.6 out of 100 shows as "60 / 100".
        healthText.text = currentHealth.ToString("0") + " / " + maxHealth.ToString("0");
    }

    public void SetGoldText()
    {
        // Needs DataManager's Awake to have run first, because it reads DataManager.Instance.
        goldText.text = DataManager.Instance.currentGold.ToString("0");
    }

    public void SetExp()
    {
        // The bar's fill is a fraction; for example, 25 exp of 100 gives 0.25.
        expBar.fillAmount = currentExp / maxExp;
    }

    public void TakeDamage(float amount)
    {
        currentHealth -= amount;
        // Game over freezes the player and ends its volleys.
        if (currentHealth <= 0)
        {
            currentHealth = 0;
            gameOver = true;
        }
        SetHealthText();
    }

    public void MotherMaggotBoostEnd()
    {
        motherMaggotSummonState = false;
    }
}

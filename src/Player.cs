/*
 * Controls the player creature: holding the left mouse button climbs and releasing sinks, within
 * minY to maxY. Contact with tagged edibles either damages a still-healthy enemy or eats the
 * object. Eat applies health, experience and gold scaled by GameManager bonuses, then refreshes
 * the UI. Three restartable coroutines fire projectile prefabs on timers; they pause fire during
 * the puff, boost and mother maggot summon states and stop at game over.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;
using Image = UnityEngine.UI.Image;

public class Player : MonoBehaviour
{
    public double sumOfGoldThisRound; // 이번 라운드에서 획득한 총 재화량
    private GameManager gameManager;
    public SpriteRenderer faceSR;
    public Sprite face_eat;
    public Sprite face_idle;
    private float eatMotionTime;
    private bool eattingState = false;

    public GameObject hedgehogProjectile;
    public GameObject scarabProjectile;
    public GameObject thirdEyeProjectile;
    private Coroutine hedgehogCor;
    private Coroutine scarabCor;
    private Coroutine thirdEyeCor;


    public float knockbackPower = 30f;
    public float upDownSpeed = 6.5f;
    public float maxY = 3f;
    public float minY = -2.4f;
    public float hedgehogCoolTime = 3.5f;
    public float scarabCoolTime = 6.5f;

    void Awake()
    {
        gameManager = GameObject.Find("GameManager").GetComponent<GameManager>();
    }

    void Update()
    {
        if (!GameManager.gameStart || gameManager.gameOver)
        {
            return;
        }

        if (Input.GetMouseButton(0))
        {
            transform.Translate(Vector3.up * upDownSpeed * Time.deltaTime);
        }
        else
        {
            transform.Translate(Vector3.down * upDownSpeed * Time.deltaTime);
        }
        transform.position = new Vector3(transform.position.x, Mathf.Clamp(transform.position.y, minY, maxY), transform.position.z);
    }

    IEnumerator EatingMotion()
    {
        // This is reset before the guard, so an eat during a running motion restarts its counter
        // and keeps the eating face on longer.
        eatMotionTime = 0f;

        if (!eattingState)
        {
            eattingState = true;

            faceSR.sprite = face_eat;
            while (eatMotionTime < 0.3f)
            {
                eatMotionTime += 0.1f;
                yield return new WaitForSeconds(0.1f);
            }
            eattingState = false;

            faceSR.sprite = face_idle;
            eatMotionTime = 0;
        }
    }

    public void StartShootHedgehogProjectile(int number)
    {
        // Stopping the previous coroutine means that calling this again replaces the shot count
        // instead of adding a second firing loop.
        if (hedgehogCor != null)
        {
            StopCoroutine(hedgehogCor);
        }
        hedgehogCor = StartCoroutine(ShootHedgehogProjectile(number));
    }
    IEnumerator ShootHedgehogProjectile(int number)
    {
        while (!gameManager.gameOver)
        {
            // During these states the shot is skipped but the cooldown still runs, so firing
            // resumes on the next cycle.
            if (!gameManager.puffState && !gameManager.boostState && !gameManager.motherMaggotSummonState)
            {
                SoundManager.Instance.PlayerShootSound();
                for (int i = 0; i < number; i++)
                {
                    Instantiate(hedgehogProjectile, transform.position, Quaternion.identity);
                }
            }

            yield return new WaitForSeconds(hedgehogCoolTime);
        }
    }

    public void StartShootScarabProjectile(int number)
    {
        if (scarabCor != null)
        {
            StopCoroutine(scarabCor);
        }
        scarabCor = StartCoroutine(ShootScarabProjectile(number));
    }
    IEnumerator ShootScarabProjectile(int number)
    {
        while (!gameManager.gameOver)
        {
            if (!gameManager.puffState && !gameManager.boostState && !gameManager.motherMaggotSummonState)
            {
                SoundManager.Instance.PlayerShootSound();
                for (int i = 0; i < number; i++)
                {
                    Instantiate(scarabProjectile, transform.position, Quaternion.identity);
                    // Scarabs leave one at a time, 0.5 seconds apart, so a cycle of 3 lasts 1.5
                    // seconds plus scarabCoolTime.
                    yield return new WaitForSeconds(0.5f);
                }
            }

            yield return new WaitForSeconds(scarabCoolTime);
        }
    }

    public void StartShootThirdEyeProjectile(float coolTime)
    {
        if (thirdEyeCor != null)
        {
            StopCoroutine(thirdEyeCor);
        }
        // Here the argument is the firing interval, not a projectile count; one projectile is
        // fired per cycle.
        thirdEyeCor = StartCoroutine(ShootThirdEyeProjectile(coolTime));
    }
    IEnumerator ShootThirdEyeProjectile(float coolTime)
    {
        while (!gameManager.gameOver)
        {
            if (!gameManager.puffState && !gameManager.boostState && !gameManager.motherMaggotSummonState)
            {
                SoundManager.Instance.PlayerShootSound();
                Instantiate(thirdEyeProjectile, transform.position, Quaternion.identity);
            }

            yield return new WaitForSeconds(coolTime);
        }
    }

    public void Eat(Edible edible)
    {
        // Items flagged notEatable skip the face animation but still apply their stats below.
        if (!edible.notEatable)
        {
            StartCoroutine(EatingMotion());
        }

        // The two bonuses multiply: 5 health with bonuses of 0.2 and 0.5 gives 5 × 1.2 × 1.5 = 9.
        gameManager.currentHealth += (edible.recoverHealthAmount * (1 + gameManager.increaseAdditionalHp) * (1 + gameManager.multipleIncreaseAdditionalHp));
        gameManager.currentExp += (edible.increaseExpAmount * (1 + gameManager.increaseAdditionalExp) * (1 + gameManager.multipleIncreaseAdditionalExp));
        // The same scaled gold goes to the saved total and to this round's tally.
        DataManager.Instance.currentGold += edible.dropGold * (1 + gameManager.sumOfGetGoldAmount);
        sumOfGoldThisRound += edible.dropGold * (1 + gameManager.sumOfGetGoldAmount);

        // 종교 - 부두
        if (gameManager.activateVoodoo && edible.recoverHealthAmount > 0)
        {
            // This is raised before the cap below, so this meal's healing can already fill the
            // larger maximum.
            gameManager.maxHealth += gameManager.consumableEternityIncreaseHp;
        }
        // 최대체력 초과 회복 막기
        if (gameManager.currentHealth >= gameManager.maxHealth)
        {
            gameManager.currentHealth = gameManager.maxHealth;
        }

        gameManager.SetHealthText();
        gameManager.SetGoldText();
        gameManager.SetExp();
    }

    void OnTriggerEnter2D(Collider2D coll)
    {
        if (coll.CompareTag("Edible"))
        {
            // An enemy with hp above 1 is hit and knocked back instead of eaten, unless boost or
            // puff is active, in which case it falls through to being eaten.
            if (coll.GetComponent<Enemy>() != null && coll.GetComponent<Enemy>().hp > 1 && !gameManager.boostState && !gameManager.puffState) // 플레이어가 Enemy를 만날 시 Damage or Eat (조건 : Enemy.hp > 1 or Active = false)
            {
                Enemy enemy = coll.GetComponent<Enemy>();
                enemy.ExcuteDamagedAndKnockback(knockbackPower, transform, false);

                if(enemy.reflectionDamagable)
                {
                    gameManager.TakeDamage(enemy.reflectionDamage);
                }
            }
            else //플레이어가 Enemy를 만났을 시, Enemy.hp가 1이하이면 먹을 수 있음.
            {
                Edible edible = coll.GetComponent<Edible>();
                // Enemies without eattenInstantly get the swallow animation; isEatten makes later
                // triggers from the same enemy skip starting it again.
                if (coll.GetComponent<Enemy>() != null && !coll.GetComponent<Enemy>().eattenInstantly)
                {
                    coll.GetComponent<Enemy>().shadow.SetActive(false);
                    if (!coll.GetComponent<Enemy>().isEatten)
                    {
                        StartCoroutine(EattenAnimation(coll.transform, edible));
                        coll.GetComponent<Enemy>().StopAllCoroutines();
                    }

                    coll.GetComponent<Enemy>().isEatten = true;
                }
                else
                {
                    // Other edibles, and enemies flagged eattenInstantly, are removed and applied
                    // at once.
                    Destroy(coll.gameObject);
                    Eat(edible);
                }
            }
        }

        if (coll.CompareTag("ObjectPoolEdible"))
        {
            Edible edible = coll.GetComponent<Edible>();

            Eat(edible);
            if(edible.coin)
            {
                SoundManager.Instance.PickGoldSound();
            }
            if(edible.meat)
            {
                SoundManager.Instance.EatMeatSound();
            }
            // The object is deactivated rather than destroyed, so the pooled object can be handed
            // out again.
            coll.gameObject.SetActive(false);
        }
    }

    private IEnumerator EattenAnimation(Transform enemy, Edible edible)
    {
        // The animation plays only when the game's move speed equals the player's normal speed;
        // otherwise the edible is applied immediately.
        if (gameManager.moveSpeed == GameManager.playerMoveSpeed)
        {
            SoundManager.Instance.EatMeatSound();
            float timer = 0f;
            float speed = 4f;
            Vector3 enemyPos = enemy.position;
            // With speed 4 the timer reaches 1 after about 0.25 seconds. Meanwhile the enemy spins
            // at 1800 degrees per second, shrinks by 4 scale units per second and slides from its
            // starting point toward the player's current position.
            while (timer < 1f)
            {
                if (enemy != null)
                {
                    enemy.transform.Rotate(Vector3.forward * 1800 * Time.deltaTime);
                    enemy.localScale -= Vector3.one * Time.deltaTime * speed;
                    enemy.position = Vector3.Lerp(enemyPos, transform.position, timer);
                }

                timer += Time.deltaTime * speed;
                yield return null;
            }
            yield return null;
        }

        // This is applied even if the enemy object was destroyed during the animation.
        Eat(edible);
        if (enemy != null)
        {
            Destroy(enemy.gameObject);
        }

    }
}

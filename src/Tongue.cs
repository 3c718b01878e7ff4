/*
 * Animates a tongue that, every coolTime seconds, stretches toward an enemy by growing its x
 * scale, grabs it and reels it back. Grabbing sets flags so the player eats the enemy instantly on
 * contact. The pull lasts until the enemy object is destroyed, after which the tongue retracts and
 * resets.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Tongue : MonoBehaviour
{
    private float spriteLength;
    private bool backward = false;
    public float increaseLengthSpeed = 5f;
    public float coolTime = 6f;
    public Transform tonguePoint;

    void Start()
    {
        // Measured while the scale is still 1, this gives the full sprite length used to convert x
        // scale into reach.
        spriteLength = GetComponent<SpriteRenderer>().bounds.size.x;
        transform.localScale = new Vector3(0, 1, 1);

        StartCoroutine(ChaseEnemy());
    }

    IEnumerator ChaseEnemy()
    {
        while (true)
        {
            yield return new WaitForSeconds(coolTime);

            Enemy targetEnemy = FindObjectOfType<Enemy>();
            
            bool rotation = false;
            while (targetEnemy != null)
            {
                if (!backward)
                {
                    Vector3 dir = targetEnemy.transform.position - transform.position;
                    float angle = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg;
                    transform.rotation = Quaternion.AngleAxis(angle, Vector3.forward);
                    transform.localScale += Vector3.right * increaseLengthSpeed * Time.deltaTime;
                }
                else
                {
                    if (!rotation)
                    {
                        StartCoroutine(RotationAnimation(targetEnemy.transform));
                        targetEnemy.shadow.SetActive(false);
                        rotation = true;
                    }

                    transform.localScale -= Vector3.right * increaseLengthSpeed * Time.deltaTime;
                    // The enemy is held at tonguePoint each frame while the tongue shortens.
                    targetEnemy.transform.position = tonguePoint.position;
                }

                // Reach is the sprite length times the x scale; the grab fires when the enemy lies
                // within 0.3 units beyond the tongue tip.
                if (Vector3.Distance(targetEnemy.transform.position, transform.position) - (spriteLength * transform.localScale.x) < 0.3f)
                {   
                    if(!backward)
                    {
                        SoundManager.Instance.TongueSound();
                        // hp 1 and eattenInstantly make the player's trigger eat this enemy at
                        // once instead of damaging it or playing the swallow animation.
                        targetEnemy.moveSpeed = GameManager.playerMoveSpeed;
                        targetEnemy.hp = 1;
                        targetEnemy.eattenInstantly = true;
                        targetEnemy.StopAllCoroutines();
                        backward = true;
                    }
                }

                yield return null;
            }

            // Retracts whatever length remains, for example when the target vanished mid-stretch.
            while (transform.localScale.x > 0f)
            {
                transform.localScale -= Vector3.right * increaseLengthSpeed * Time.deltaTime;
                yield return null;
            }

            backward = false;
            transform.rotation = Quaternion.Euler(Vector3.zero);
            transform.localScale = new Vector3(0, 1, 1);
        }
    }

    IEnumerator RotationAnimation(Transform enemy)
    {
        float timer = 0f;
        // Spins the enemy at 900 degrees per second for one second, stopping early once it is
        // destroyed.
        while (timer < 1f)
        {
            if (enemy != null)
            {
                enemy.transform.Rotate(Vector3.forward * 900 * Time.deltaTime);
            }
            else
            {
                break;
            }
            timer += Time.deltaTime;
            yield return null;
        }
    }
}

/*
 * Homing projectile that repeatedly targets an enemy found by type, turns toward it and flies
 * forward; within 0.15 units it deals a hit with knockback 5 and destroys itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Scarab : MonoBehaviour
{
    public float moveSpeed = 5f;
    void Start()
    {
        StartCoroutine(ChaseEnemy());
    }

    IEnumerator ChaseEnemy()
    {
        while (true)
        {
            Enemy targetEnemy = FindObjectOfType<Enemy>();

            // A destroyed target ends this loop; after 0.2 seconds a new enemy is searched for.
            while (targetEnemy != null)
            {
                // 적을 향해 회전
                Vector3 dir = targetEnemy.transform.position - transform.position;
                float angle = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg;
                transform.rotation = Quaternion.AngleAxis(angle, Vector3.forward);

                // 적을 향해 추적
                transform.Translate(Vector3.right * moveSpeed * Time.deltaTime, Space.Self);

                if (Vector3.Distance(targetEnemy.transform.position, transform.position) < 0.15f)
                {
                    // This passes true, as ThirdEye and Unicorn do, unlike the player's contact
                    // hit.
                    targetEnemy.ExcuteDamagedAndKnockback(5f, transform, true);
                    Destroy(gameObject);
                }

                yield return null;
            }
            yield return new WaitForSeconds(0.2f);
        }
    }
}

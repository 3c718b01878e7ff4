using System.Collections;
using UnityEngine;

public class Enemy : MonoBehaviour
{
    public float hp = 1f;
    public float moveSpeed = 1f;
    public GameObject shadow;
    public bool eattenInstantly;
    public bool isEatten;
    public bool reflectionDamagable;
    public float reflectionDamage;

    void Start()
    {
        // A coroutine, so that StopAllCoroutines halts it.
        StartCoroutine(Move());
    }

    IEnumerator Move()
    {
        while (true)
        {
            transform.Translate(Vector3.left * moveSpeed * Time.deltaTime, Space.World);
            yield return null;
        }
    }

    /// <summary>
    /// Weapons pass playSound true; the player's body passes false.
    /// </summary>
    public void ExcuteDamagedAndKnockback(float damage, Transform attacker, bool playSound)
    {
        hp -= damage;
        if (playSound)
        {
            SoundManager.Instance.EnemyAttackedSound();
        }
        StartCoroutine(Knockback((transform.position - attacker.position).normalized * damage * 0.05f));
    }

    // Pushed away from the attacker over 0.1 s, further for a larger hit.
    IEnumerator Knockback(Vector3 distance)
    {
        for (float timer = 0f; timer < 0.1f; timer += Time.deltaTime)
        {
            transform.position += distance * (Time.deltaTime / 0.1f);
            yield return null;
        }
    }

    public void ChangeMeat()
    {
        GameObject meat = ObjectPooler.current.GetPooledSmallMeat();
        meat.transform.position = transform.position;
        meat.SetActive(true);
        Destroy(gameObject);
    }
}

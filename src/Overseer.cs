/*
 * Drives a hovering enemy that wanders inside a rectangle and fires a laser at intervals. Start
 * launches two endless coroutines. Movement makes randomized, eased moves clamped to the min/max
 * bounds and, after each move, refreshes every child sprite's sorting order from the current y.
 * ShootLaser alternates a long cooldown with a short laser flash.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Overseer : MonoBehaviour
{
    public SpriteRenderer overseerSpriteR;
    public Sprite[] overseerSprite;
    public GameObject laser;
    public Sprite[] laserSprite;
    public BoxCollider2D laserBoxcollider;

    [HideInInspector] public int[] originalSortLayer;
    [HideInInspector] public SpriteRenderer[] spriteRenderers;
    public float coolTime = 10;
    public float moveSpeed = 2f;
    public float restTime = 3f;
    public float maxX;
    public float minX;
    public float maxY;
    public float minY;

    void Start()
    {
        StartCoroutine(Movement());
        StartCoroutine(ShootLaser());
        // This runs after the coroutines start, which works because Movement first calls
        // ChangeSortLayerOrder only after a whole move has finished.
        InitSortLayerOrder();
    }

    public void InitSortLayerOrder()
    {
        spriteRenderers = GetComponentsInChildren<SpriteRenderer>();

        originalSortLayer = new int[spriteRenderers.Length];

        for (int i = 0; i < spriteRenderers.Length; i++)
        {
            originalSortLayer[i] = spriteRenderers[i].sortingOrder;
            // The order is the y position scaled by Edible.sortLayerRatio, truncated toward zero
            // by the int cast, plus the sprite's own original order.
            spriteRenderers[i].sortingOrder = ((int)(transform.position.y * Edible.sortLayerRatio)) + originalSortLayer[i];
        }
    }
    public void ChangeSortLayerOrder()
    {
        for (int i = 0; i < spriteRenderers.Length; i++)
        {
            spriteRenderers[i].sortingOrder = ((int)(transform.position.y * Edible.sortLayerRatio)) + originalSortLayer[i];
        }
    }

    /// <summary>
    /// Levels 0 to 2 pick a laser sprite and a hitbox of equal width but growing height; any other
    /// level leaves the laser unchanged.
    /// </summary>
    public void ChangeLaser(int level)
    {
        if (level == 0)
        {
            laser.GetComponent<SpriteRenderer>().sprite = laserSprite[0];
            laserBoxcollider.size = new Vector2(12.34f, 0.27f);
        }
        else if (level == 1)
        {
            laser.GetComponent<SpriteRenderer>().sprite = laserSprite[1];
            laserBoxcollider.size = new Vector2(12.34f, 0.6f);
        }
        else if (level == 2)
        {
            laser.GetComponent<SpriteRenderer>().sprite = laserSprite[2];
            laserBoxcollider.size = new Vector2(12.34f, 1.1f);
        }
    }

    IEnumerator ShootLaser()
    {
        while (true)
        {
            overseerSpriteR.sprite = overseerSprite[0];
            laser.SetActive(false);

            yield return new WaitForSeconds(coolTime);

            SoundManager.Instance.LaserSound();
            overseerSpriteR.sprite = overseerSprite[1];
            laser.SetActive(true);
            yield return new WaitForSeconds(0.5f);
        }
    }

    IEnumerator Movement()
    {
        while (true)
        {
            float timer = 0f;
            // Both axes share one sign, so each move goes with both x and y positive or both
            // negative.
            float dir = 1f;
            if (Random.Range(0f, 1f) > 0.5f)
            {
                dir = -1f;
            }
            else
            {
                dir = 1f;
            }
            float v = moveSpeed * Random.Range(0.7f, 1.3f) * dir;
            float h = moveSpeed * Random.Range(0.7f, 1.3f) * dir;
            float tempRestTime = Random.Range(restTime * 0.5f, restTime * 1.5f);
            float tempMoveTime = Random.Range(1.5f, 2.5f);

            while (timer < tempMoveTime)
            {
                // t(T - t) is zero at both ends and peaks at T/2, so speed eases in and out; with
                // T = 2 the factor peaks at 1 when t = 1.
                float interpolation = -timer * timer + timer * tempMoveTime;
                transform.Translate(h * Time.deltaTime * interpolation, v * Time.deltaTime * interpolation, 0);
                timer += Time.deltaTime;

                if (transform.position.x > maxX || transform.position.x < minX || transform.position.y > maxY || transform.position.y < minY)
                {
                    // An out-of-bounds position is clamped back onto the rectangle's edge, but the
                    // move keeps going.
                    transform.position = new Vector3(Mathf.Clamp(transform.position.x, minX, maxX), Mathf.Clamp(transform.position.y, minY, maxY), transform.position.z);
                }

                yield return null;
            }
            ChangeSortLayerOrder();
            yield return new WaitForSeconds(tempRestTime);
        }
    }
}

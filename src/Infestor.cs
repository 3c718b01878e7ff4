/*
 * Moves an enemy around a bounded rectangle in eased bursts and spawns a parasite object at a
 * fixed interval. Start first records each child renderer's base sorting order, then runs two
 * independent endless coroutines. One moves the object, rests, and re-applies the height-based
 * sorting after each burst. The other waits coolTime seconds, switches to the firing sprite,
 * spawns parasite at the current position, plays a sound and switches back after 0.3 seconds.
 * InitSortLayerOrder must run before ChangeSortLayerOrder, because it fills both arrays that
 * ChangeSortLayerOrder reads.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Infestor : MonoBehaviour
{
    public SpriteRenderer infestorSpriteR;
    public Sprite[] infestorSprite;
    public GameObject parasite;
    public float coolTime = 10f;
    public float moveSpeed = 2f;
    public float restTime = 3f;

    [HideInInspector]
    public int[] originalSortLayer;
    [HideInInspector]
    public SpriteRenderer[] spriteRenderers;

    public float maxX;
    public float minX;
    public float maxY;
    public float minY;

    // Start is called before the first frame update
    void Start()
    {
        InitSortLayerOrder();

        StartCoroutine(Movement());
        StartCoroutine(ShootParasite());
    }

    // 레이어 순서 초기 설정
    public void InitSortLayerOrder()
    {
        // 자식 컴포넌트 찾아 순서 초기화
        spriteRenderers = GetComponentsInChildren<SpriteRenderer>();

        originalSortLayer = new int[spriteRenderers.Length];

        for(int i=0;i<spriteRenderers.Length;i++)
        {
            originalSortLayer[i] = spriteRenderers[i].sortingOrder;
            // Offsets the child's own base order by the y position scaled by Edible.sortLayerRatio
            // and truncated toward zero. The parts keep their layering relative to each other
            // while the whole shifts with height.
            spriteRenderers[i].sortingOrder = (int)(transform.position.y * Edible.sortLayerRatio) + originalSortLayer[i];
        }
    }

    // 레이어 순서 변경
    public void ChangeSortLayerOrder()
    {
        for (int i = 0; i < spriteRenderers.Length; i++)
        {
            spriteRenderers[i].sortingOrder = (int)(transform.position.y * Edible.sortLayerRatio) + originalSortLayer[i];
        }
    }

    // 기생충 발사 코루틴
    IEnumerator ShootParasite()
    {
        while (true)
        {
            yield return new WaitForSeconds(coolTime);
            // infestorSprite needs at least two entries: index 1 is shown while firing and index 0
            // while idle.
            infestorSpriteR.sprite = infestorSprite[1];

            Instantiate(parasite, transform.position, Quaternion.identity);
            SoundManager.Instance.PlayerShootSound();
            yield return new WaitForSeconds(0.3f);
            infestorSpriteR.sprite = infestorSprite[0];
        }
    }

    // 이동 코루틴
    IEnumerator Movement()
    {
        while (true)
        {
            float timer = 0f;

            float dir;

            // 이동할 방향을 무작위로 정하기
            float randomV = Random.Range(0f, 1f);

            // One sign is applied to both axes, so each burst heads either up-right or down-left.
            if (randomV > 0.5f)
            {
                dir = -1f;
            }
            else
            {
                dir = 1f;
            }

            // Each axis gets its own random factor between 0.7 and 1.3 of moveSpeed.
            float v = moveSpeed * Random.Range(0.7f, 1.3f) * dir;
            float h = moveSpeed * Random.Range(0.7f, 1.3f) * dir;

            // For example, restTime 3 gives a rest between 1.5 and 4.5 seconds.
            float tempRestTime = Random.Range(restTime * 0.5f, restTime * 1.5f);
            float tempMoveTime = Random.Range(1.5f, 2.5f);

            // 이동, 휴식주기 반복
            while (timer < tempMoveTime)
            {
                // t*(T−t) is zero at the start and end of the burst and peaks at T²/4 halfway, so
                // the motion eases in and out. For example, T=2 and t=1 gives 1.
                float interpolation = (-timer) * (timer) + (timer) * (tempMoveTime);
                transform.Translate(h * Time.deltaTime * interpolation, v * Time.deltaTime * interpolation, 0f);
                timer += Time.deltaTime;
                // After each step, the position is clamped back into the min/max rectangle while z
                // is kept.
                if (transform.position.x > maxX || transform.position.x < minX || transform.position.y > maxY || transform.position.y < minY)
                {
                    transform.position = new Vector3(Mathf.Clamp(transform.position.x, minX, maxX), Mathf.Clamp(transform.position.y, minY, maxY), transform.position.z);
                }
                yield return null;
            }

            // Sorting is refreshed only when a burst ends, not on every frame.
            ChangeSortLayerOrder();
            yield return new WaitForSeconds(tempRestTime);
        }
    }

}

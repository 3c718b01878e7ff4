/*
 * Runs a timed shower of pooled meat. For about seven seconds it spawns a small or big meat at a
 * random start point every 0.1 to 0.3 seconds and sets its experience and health values. It then
 * slides each meat from that start point to the matching drop point.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RainOfFlesh : MonoBehaviour
{
    public Transform[] startPos;
    public Transform[] dropPos;
    public float smallMeatExpAmount = 1f;
    public float smallMeatHealthAmount = 5f;
    public float bigMeatExpAmount = 1.5f;
    public float bigMeatHealthAmount = 7f;

    public void RainOfFleshStart()
    {
        StartCoroutine(DropMeats());
    }

    IEnumerator DropMeats()
    {
        float time = 0f;

        while (time <= 7f)
        {
            // startPos and dropPos are paired by index, so dropPos needs at least as many entries.
            int dropPosNum = Random.Range(0, startPos.Length);
            float dropIntervalTime = Random.Range(0.1f, 0.3f);

            GameObject meat;
            if (Random.Range(0f, 1f) > 0.5f)
            {
                meat = ObjectPooler.current.GetPooledSmallMeat();
                meat.GetComponent<Edible>().increaseExpAmount = smallMeatExpAmount;
                meat.GetComponent<Edible>().recoverHealthAmount = smallMeatHealthAmount;
            }
            else
            {
                meat = ObjectPooler.current.GetPooledBigMeat();
                meat.GetComponent<Edible>().increaseExpAmount = bigMeatExpAmount;
                meat.GetComponent<Edible>().recoverHealthAmount = bigMeatHealthAmount;
            }

            meat.transform.position = startPos[dropPosNum].position;
            meat.transform.rotation = Quaternion.identity;
            meat.SetActive(true);
            StartCoroutine(MoveDown(meat, dropPosNum));

            // The loop counts summed intervals, not real time; at an average of 0.2 seconds this
            // spawns about 35 meats.
            time += dropIntervalTime;
            yield return new WaitForSeconds(dropIntervalTime);
        }
    }

    IEnumerator MoveDown(GameObject item, int dropNumber)
    {
        float lerpVal = 0f;

        while (lerpVal <= 1f)
        {
            if (item == null)
            {
                break;
            }

            item.transform.position = Vector3.Lerp(startPos[dropNumber].position, dropPos[dropNumber].position, lerpVal);
            // Fall speed follows GameManager.playerMoveSpeed; the sound below plays both when the
            // slide ends and when the item is gone.
            lerpVal += Time.deltaTime * GameManager.playerMoveSpeed * 0.3f;
            yield return null;
        }
        SoundManager.Instance.FlipCardSound();
    }
}

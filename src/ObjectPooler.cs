using System.Collections.Generic;
using UnityEngine;

public class ObjectPooler : MonoBehaviour
{
    public static ObjectPooler current;
    public GameObject smallMeat;
    public GameObject bigMeat;
    private List<GameObject> smallMeats = new List<GameObject>();
    private List<GameObject> bigMeats = new List<GameObject>();

    void Awake()
    {
        current = this;
    }

    public GameObject GetPooledSmallMeat()
    {
        return GetPooled(smallMeats, smallMeat);
    }

    public GameObject GetPooledBigMeat()
    {
        return GetPooled(bigMeats, bigMeat);
    }

    // Hands out an inactive one, making a new one when every one is in use; callers place and
    // activate it.
    GameObject GetPooled(List<GameObject> pool, GameObject template)
    {
        foreach (GameObject item in pool)
        {
            if (!item.activeSelf)
            {
                return item;
            }
        }
        GameObject made = Instantiate(template);
        made.SetActive(false);
        pool.Add(made);
        return made;
    }
}

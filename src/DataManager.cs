using UnityEngine;

public class DataManager : MonoBehaviour
{
    public static DataManager Instance;
    // The saved gold total.
    public double currentGold;

    void Awake()
    {
        Instance = this;
    }
}

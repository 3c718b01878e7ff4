using UnityEngine;

public class Edible : MonoBehaviour
{
    // Draw order per unit of height: lower objects are drawn in front.
    public static float sortLayerRatio = -10f;
    public float recoverHealthAmount;
    public float increaseExpAmount;
    public float dropGold;
    public bool notEatable;
    public bool coin;
    public bool meat;
}

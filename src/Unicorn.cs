/*
 * Knocks back any enemy it touches by knockbackAmount, except enemies flagged eattenInstantly,
 * such as those the tongue grabbed.
 */
using UnityEngine;

public class Unicorn : MonoBehaviour
{
    public float knockbackAmount = 20f;

    void OnTriggerEnter2D(Collider2D coll)
    {
        if (coll.GetComponent<Enemy>() != null)
        {
            if(!coll.GetComponent<Enemy>().eattenInstantly)
            {
                coll.GetComponent<Enemy>().ExcuteDamagedAndKnockback(knockbackAmount, transform, true);
            }
        }
    }
}

/*
 * Blocks enemy projectiles by deactivating any EnemyProjectile-tagged collider it touches.
 */
using UnityEngine;

public class Teratoma : MonoBehaviour
{   
    void OnTriggerEnter2D(Collider2D coll)
    {
        if(coll.CompareTag("EnemyProjectile")) 
        {
            coll.gameObject.SetActive(false);
        }
    }
}

/*
 * Consumes whatever enters its 2D trigger and chooses the action by tag. EnemyProjectile and
 * ObjectPoolEdible objects are deactivated, and all other matched tags are destroyed. Edibles go
 * to player.Eat first, and boxes raise the game manager's count. DisableObject notifies the game
 * manager that the boost ended before hiding itself.
 */
using UnityEngine;

public class MotherMaggot : MonoBehaviour
{
    public Player player;
    public GameManager gameManager;

    private void OnTriggerEnter2D(Collider2D coll)
    {
        if (coll.CompareTag("EnemyProjectile"))
        {
            coll.gameObject.SetActive(false);
        }

        if (coll.CompareTag("Edible"))
        {
            Edible edible = coll.GetComponent<Edible>();
            // Eat runs before the object is destroyed, while the Edible is still usable.
            player.Eat(edible);
            Destroy(coll.gameObject);
        }
        if (coll.CompareTag("Box"))
        {
            gameManager.getBoxNumber += 1;
            Destroy(coll.gameObject);
        }
        if (coll.CompareTag("ObjectPoolEdible"))
        {
            Edible edible = coll.GetComponent<Edible>();
            player.Eat(edible);
            coll.gameObject.SetActive(false);
        }
        if (coll.CompareTag("Hazard"))
        {
            Destroy(coll.gameObject);
        }
        if(coll.CompareTag("AirSupport"))
        {
            Destroy(coll.gameObject);
        }
    }

    public void DisableObject()
    {
        gameManager.MotherMaggotBoostEnd();
        gameObject.SetActive(false);
    }

}

/*
 * Tracks the player's insanity and performs the smash action. addToInsanity adds up insanity and
 * sets instane once the total passes 100, and GameLogic polls that flag. Smash looks for a ship
 * part under groundCheck and damages it if a ray from that part toward the demon hits something.
 */
using UnityEngine;

public class PlayerLogic : MonoBehaviour
{
    
    [SerializeField]
    private Transform groundCheck;

    [SerializeField]
    private LayerMask ShipPartsLayer;

    [SerializeField]
    private LayerMask DestroiedShipPartsLayer;

    [SerializeField]
    private GameObject DemonHead;

    public bool instane = false;  

    public float instanity = 0.0f; 

    public float getSanityStatus()
    {   
        return 100.0f - instanity;
    }

    public void addToInsanity(float x)
    {
        instanity += x;
        // The test is strictly greater, so exactly 100 does not trigger it yet; the flag is never
        // cleared.
        if(instanity > 100.0f)  instane = true;
    }

    public void Smash()
    {
        // Checks a circle of radius 0.1 at groundCheck, limited to ShipPartsLayer.
        Collider2D collider = Physics2D.OverlapCircle(groundCheck.position, 0.1f, ShipPartsLayer);
        if (collider)
        {   
            

            // Cast from the part toward the demon, with a range of 30 units and no layer mask.
            RaycastHit2D hit = Physics2D.Raycast(collider.gameObject.transform.position, DemonHead.GetComponent<Transform>().position - collider.gameObject.transform.position, 30.0f);
            if(hit)
            {
                if(hit.collider != null)
                {
                    Debug.Log(collider.gameObject.name);
                    // TakeDamage receives the demon, the player and the destroyed-parts layer.
                    collider.gameObject.GetComponent<ShipPartLogic>().TakeDamage(DemonHead, gameObject, DestroiedShipPartsLayer);
                }
            }    

        }
    }
}

/*
 * Each TakeDamage call lowers hp until it reaches zero. At zero the part is marked destroyed,
 * moved to the given layer, and starts the player's Falling coroutine. It then flies along its
 * initial direction toward the demon head at a random speed from 4.5 to 5.5, until it is 50 units
 * from the head, and destroys itself. Touching an object tagged like the head first changes that
 * head's speed and its parent's rotation instead.
 */
using System.Collections.Generic;
using UnityEngine;

public class ShipPartLogic : MonoBehaviour
{
    public int hp = 5;
    bool Destroyed;
    private float MinSpeed = 4.5f;
    private float MaxSpeed = 5.5f;
    private float speed;
    private float destroyDistance = 50f;

    private GameObject xdemonHead;
    private Vector3 directionVector;
    private Vector3 toDemonVector;
    private float distance;

    Coroutine flyCoroutine;
    public void TakeDamage(GameObject demonHead,GameObject player,LayerMask destroiedshippartslayer)
    {
        if (!Destroyed)
        {
            xdemonHead = demonHead;
            hp--;
            Debug.Log(hp);
            if (hp <= 0)
            {
                Destroyed = true;
                // Log base 2 of the mask value gives the layer index when one bit is set; for
                // example, a value of 256 gives layer 8.
                gameObject.layer = Mathf.RoundToInt(Mathf.Log(destroiedshippartslayer.value, 2));
                // The coroutine runs on this part, so it ends when this part is destroyed.
                StartCoroutine(player.GetComponent<PlayerMovement>().Falling());
                flyCoroutine = StartCoroutine(Fly(demonHead));
                
            }
        }
    }
    private System.Collections.IEnumerator Fly(GameObject demonHead)
    {

        speed = Random.Range(MinSpeed, MaxSpeed);
        toDemonVector = demonHead.GetComponent<Transform>().position - transform.position;
        distance = toDemonVector.magnitude;
        directionVector = toDemonVector.normalized;
       
        // The direction stays fixed from the start while the distance is measured again each
        // frame.
        while (distance < destroyDistance)
        {
            transform.position += directionVector * Time.deltaTime * speed;
            toDemonVector = demonHead.GetComponent<Transform>().position - transform.position;
            distance = toDemonVector.magnitude;
            
            yield return null;
        }

        Destroy(gameObject);

        
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        // Only a part that TakeDamage has sent flying checks for the demon.
        if (Destroyed && collision.gameObject.tag.Equals(xdemonHead.tag))
        {
            xdemonHead.GetComponent<DemonHeadMovement>().OverRideSpeed(2f);
            GameObject demonParent = xdemonHead.GetComponent<DemonHeadMovement>().MyDemonParent;
            demonParent.GetComponent<DemonMovement>().OverrideRotationSpeed();
            Destroy(this.gameObject);
        }
    }
    private void OnDestroy()
    {
        // Stops Fly when the part is destroyed by a collision before its flight ends.
        if(flyCoroutine!=null)StopCoroutine(flyCoroutine);
    }
}

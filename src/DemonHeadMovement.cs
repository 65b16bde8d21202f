/*
 * Moves this object toward MoveTowardsObject, and each frame adds insanity to TargetObject's
 * PlayerLogic in proportion to its current speed. Speed comes from the starting distance, so at
 * full speed the head arrives in minClosingTime seconds. OverRideSpeed lets other code slow it
 * down, and the speed then climbs back toward the maximum. GameLogic writes minClosingTime and
 * minInfluanceTime in Awake, before Start reads them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DemonHeadMovement : MonoBehaviour
{

    [SerializeField]
    private GameObject MoveTowardsObject;

    [SerializeField]
    public GameObject MyDemonParent;

    [SerializeField]
    private GameObject TargetObject;

    public float minClosingTime = 170.0f;

    public float minInfluanceTime = 90.0f;

    private float distance;

    private float maxSpeed;

    private float currentSpeed;

    private float recoverySpeed;

    private float damageSpeed;

    private float a_parameter;

    private float influance;

    void Start()
    {
        // Measured once in 2D, so maxSpeed stays fixed as the head gets closer.
        distance = Vector2.Distance(transform.position, MoveTowardsObject.GetComponent<Transform>().position);

        // Example: distance 17 and minClosingTime 170 give maxSpeed 0.1 units per second, recovery
        // 0.005 per second, and a loss of 0.01 per hit at multiplier 1.
        maxSpeed = distance / minClosingTime;

        currentSpeed = maxSpeed;

        recoverySpeed = maxSpeed/ 20.0f;

        damageSpeed = maxSpeed/ 10.0f;

        a_parameter = 100.0f / (minInfluanceTime * minInfluanceTime);

        // At full speed this rate adds up to 100 over minClosingTime seconds, which is the
        // insanity limit in PlayerLogic.
        influance = 100.0f / minClosingTime;

        StartCoroutine(GettingCloser());
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void OverRideSpeed(float multip)
    {
        // Clamped at zero, so repeated hits can stop the head but never reverse it.
        currentSpeed = Mathf.Max(currentSpeed - damageSpeed * multip, 0);   
    }

    IEnumerator GettingCloser()
    {
        while(true)
        {
            Vector3 newVector = MoveTowardsObject.GetComponent<Transform>().position - transform.position;
            
            newVector = newVector.normalized;
            
            transform.position += newVector * Time.deltaTime * currentSpeed;

            currentSpeed = Mathf.Min(currentSpeed + Time.deltaTime * recoverySpeed, maxSpeed);

            // Scaled by currentSpeed/maxSpeed, so a slowed head adds proportionally less insanity.
            float myIsanityAddition = influance * Time.deltaTime * currentSpeed / maxSpeed;

            TargetObject.GetComponent<PlayerLogic>().addToInsanity(myIsanityAddition);

            yield return null;
        }
    }    


}

/*
 * Swings this object around its z axis in random steps. Each step picks an angle, a direction and
 * a speed from the public ranges, turns through that angle over several frames, then pauses for
 * stopTime seconds. OverrideRotationSpeed slows the swing by lowering a rate multiplier, which
 * climbs back toward 1 while a step runs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DemonMovement : MonoBehaviour
{

    public float minAngle;
    public float maxAngle;
    public float minRotationSpeed;
    public float maxRotationSpeed;
    public float stopTime;
    
    
    private int RotationSign;

    // smaller than one can only happen
    private float MaxRotationSpeedRate = 1.0f;

    private float SelectedAngle;
    private float SelectedRotationSpeed;

    private float CurrentRotationSpeedRate;

    private float RecoveryRotationSpeedRate;
    
    void Start()
    {
        // The swing starts at the full rate, MaxRotationSpeedRate.
        CurrentRotationSpeedRate = MaxRotationSpeedRate;
        // Example: maxRotationSpeed 40 gives a recovery of 2 per second, so a rate of 0.1 gets
        // back to 1.0 in 0.45 seconds of turning.
        RecoveryRotationSpeedRate = maxRotationSpeed/20.0f;
        StartCoroutine(RotateObject());

    }

    public void OverrideRotationSpeed()
    {
        // Each call takes 0.3 off the rate, with a floor of 0.1 so the swing never stops: 1.0
        // becomes 0.7, then 0.4, then 0.1.
        CurrentRotationSpeedRate = Mathf.Max(CurrentRotationSpeedRate - 0.3f, 0.1f);
    }

    
    IEnumerator RotateObject()
    {
        float deltaAngle = 0.0f;
        while(true)
        {
            SelectedAngle = Random.Range(minAngle, maxAngle);
            RotationSign = randomSign();
            SelectedRotationSpeed = Random.Range(minRotationSpeed, maxRotationSpeed);
            
            // Each step turns from where the previous one ended, so the swings add up instead of
            // returning to a fixed centre.
            Quaternion startRotation = transform.rotation;

            deltaAngle = 0.0f;
            while(deltaAngle<SelectedAngle)
            {
                deltaAngle += SelectedRotationSpeed * CurrentRotationSpeedRate * Time.deltaTime;
                // The clamp makes the last frame land exactly on SelectedAngle.
                deltaAngle = Mathf.Min(deltaAngle, SelectedAngle);
            
                // Multiplying the axis by RotationSign reverses the direction of the turn.
                transform.rotation = startRotation * Quaternion.AngleAxis(deltaAngle, Vector3.forward * RotationSign);
                // Recovery runs only during a step, not during the stopTime pause.
                CurrentRotationSpeedRate = Mathf.Min(CurrentRotationSpeedRate + Time.deltaTime*RecoveryRotationSpeedRate, MaxRotationSpeedRate);
                yield return null;
            }
            yield return new WaitForSeconds(stopTime);
        }
    }  


    int randomSign()
    {
        return Random.value > 0.5f? 1 : -1;
    }
}

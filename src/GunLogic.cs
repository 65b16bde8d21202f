/*
 * Aims this gun at a target and fires a hit-scan beam. NormaLogic starts and stops the
 * SearchAndFire coroutine. Each frame it turns the gun toward the target until it is within 8
 * degrees, then fires and waits reloadtime before aiming again. A shot draws the beam on the
 * lineRenderer object and, when the raycast hits, slows the target's DemonHeadMovement.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GunLogic : MonoBehaviour
{
    [SerializeField]
    public GameObject lineRenderer;

    [SerializeField]
    public LayerMask layer;

    private GameObject Target;

    private bool isRotating;

    private float reloadtime = 1.0f;

    // Start is called before the first frame update
    void Start()
    {
        // The beam object stays hidden until shotGun shows it.
        lineRenderer.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        
    }  
    
    public IEnumerator SearchAndFire(GameObject target)
    {
        
        Target = target;

        float deltaAngle = 0;
        
        // With a Slerp factor of Time.deltaTime*0.995, about 1.7% of the remaining angle closes
        // per frame at 60 frames per second, so turning slows as the gun nears the target.
        float damping = 0.995f;

		while(true)
		{
            Vector3 lookPos = Target.GetComponent<Transform>().position - transform.position;

            deltaAngle = Vector3.Angle(lookPos, transform.up);

            // Within 8 degrees the gun fires instead of turning.
            if(deltaAngle > 8)
            {
                isRotating = true;
                rotateGun(lookPos, damping);
                yield return null;
            }
            else
            {
                isRotating = false;
                shotGun();
                yield return new WaitForSeconds(reloadtime);
            }
            
        }
        
    }

    void rotateGun(Vector3 lookPos, float damping)
    {
        // Zeroing z keeps the rotation in the 2D plane.
        lookPos.z = 0;
        var rotation = Quaternion.FromToRotation(Vector3.up, lookPos);
        transform.rotation = Quaternion.Slerp(transform.rotation, rotation, Time.deltaTime * damping);
    }
    
    void shotGun()
    {
        Vector3 direction = Target.GetComponent<Transform>().position - transform.position;
        // The ray reaches 50 units and only colliders on the layer mask stop it.
        RaycastHit2D hit = Physics2D.Raycast(transform.position, direction, 50.0f, layer);

        lineRenderer.GetComponent<LineRenderer>().SetPosition(0, transform.position);
        // A miss draws the beam to the end of the ray.
        lineRenderer.GetComponent<LineRenderer>().SetPosition(1, hit ? (Vector3)hit.point : transform.position + direction.normalized * 50.0f);
        lineRenderer.SetActive(true);

        if(hit)
        {
            if(hit.collider != null)
            {
                // Any collider the ray hits on that layer counts, and slows the Target's head by
                // one damageSpeed.
                Target.GetComponent<DemonHeadMovement>().OverRideSpeed(1.0f);
            }
        }  

    }
}

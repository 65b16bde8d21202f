/*
 * Moves a 2D character over ship-part colliders that may be sloped or tilted, keeping it aligned
 * with the surface under it. Input sets a horizontal value, and Update mirrors the sprite to match
 * it. Each physics step sets a velocity along the body's own axes and casts two rays down to find
 * the surface. It may then swap in a sideways hit against a wall, and when grounded it turns
 * toward the averaged surface normal and snaps onto the averaged hit point. The Falling coroutine,
 * started by ShipPartLogic, pushes the body down its own up axis and turns its feet toward the
 * nearest ship part until the ground check succeeds. The hit fields are shared by these steps, so
 * their order inside FixedUpdate matters.
 */
using System.Collections;
using Assets.Scripts;
using UnityEngine;
using UnityEngine.InputSystem;

public class PlayerMovement : MonoBehaviour
{
    /// <summary>
    /// Units per second along transform.right at full input; CalculateVelocity multiplies it by the
    /// input's x.
    /// </summary>
    public float speed = 7f;
    private float horizontal;
    private bool isFacingRight = true;
    [SerializeField] private Rigidbody2D rb;
    [SerializeField] private SpriteRenderer sr;
    [SerializeField] private Transform groundCheck;
    [SerializeField] private LayerMask ShipPartsLayer;

    private float sanity = 100;
    
    /// <summary>
    /// Filled by doubleRaycastDown through its out parameters each physics step, possibly replaced
    /// by AntiClipGeometryMeasue, then read by positionOnTerrain.
    /// </summary>
    private RaycastHit2D leftHitInfo=new RaycastHit2D();
    private RaycastHit2D rightHitInfo=new RaycastHit2D();
    

    private RayProperties horizontalRayProperties;
    
    private TerrainMovementRayProperties movementRay;
    /// <summary>
    /// Length of both downward terrain rays, also used to scale the debug normals.
    /// </summary>
    private float rayLenght = 0.4f;
    /// <summary>
    /// Cap, in degrees, on how far the rotation may turn per FixedUpdate or per Falling frame;
    /// Start sets it to 5.
    /// </summary>
    private float maxRotationDegrees;
    private float positionOffsetY;
    private bool isMoving;
    /// <summary>
    /// Speed pushed along -transform.up by CalculateVelocity: 2 while Falling runs and 0 once it
    /// ends.
    /// </summary>
    private float falling = 0;
    /// <summary>
    /// Extra lift added above the averaged hit point when snapping onto terrain; starts at 0.
    /// </summary>
    private float heighttoground = 0;
    
    private void Start()
    {
        // The sideways anti-clip ray starts 0.06 below the center and reaches 0.02 out.
        horizontalRayProperties = new RayProperties();
        horizontalRayProperties.attachedRayLength = 0.02f;
        horizontalRayProperties.originOffsetY = -0.06f;
       
        // The two down rays start 0.04 above the center and 0.1 to either side along
        // transform.right.
        movementRay = new TerrainMovementRayProperties();
        movementRay.originOffsetY = 0.04f;
        movementRay.distanceFromCenter = 0.1f;
       
        maxRotationDegrees = 5f;
        positionOffsetY = 0.1f;
    }
    
    
    public void Move(InputValue movementValue)
    {
        // Only the x of the action's Vector2 is kept, so vertical input is ignored.
        Vector2 movementVector = movementValue.Get<Vector2>();

        horizontal = movementVector.x;
    }
    // Update is called once per frame
    void Update()
    {
        Flip();
        
    }
    
    void FixedUpdate()
    {
        // Velocity is set before the casts so that AntiClipGeometryMeasue tests the direction set
        // for this step.
        CalculateVelocity();
        // Both down rays must hit; otherwise nothing rotates or snaps this step, and the velocity
        // alone moves the body.
        if (doubleRaycastDown(movementRay, rayLenght, out leftHitInfo, out rightHitInfo))
        {
            AntiClipGeometryMeasue();
            positionOnTerrain(leftHitInfo,rightHitInfo,rayLenght,maxRotationDegrees,positionOffsetY, isGrounded());
        }
        
    }
    
    private bool isGrounded()
    {
        // True when any collider on the ship-parts layer lies within 0.1 of groundCheck.
        return Physics2D.OverlapCircle(groundCheck.position, 0.1f, ShipPartsLayer);
    }
    private void Flip()
    {
        // Turns only when the input's sign opposes the facing, so zero input keeps the current
        // side.
        if (isFacingRight && horizontal < 0f || !isFacingRight && horizontal > 0f)
        {
            isFacingRight = !isFacingRight;
            Vector3 localScale = transform.localScale;
            // Negating scale x mirrors the sprite and child positions, including groundCheck.
            // transform.right does not change, so movement still follows horizontal's sign.
            localScale.x *= -1f;
            transform.localScale = localScale;
        }
    }

    public IEnumerator Falling()
    {
        // Closest distance seen so far. It persists across loop passes, so the target changes only
        // when a collider closer than every earlier one appears.
        float nearestDistance= 1e9f;
        GameObject nearestObject = gameObject;
        falling = 2;
        while (isGrounded() == false)
        { 
            // Searches a radius of 20 around the player for ship parts, skipping the player's own
            // object.
            Collider2D[] overlappingColliders = Physics2D.OverlapCircleAll(transform.position, 20, ShipPartsLayer);
            foreach (Collider2D collider in overlappingColliders)
            {
                if (collider.gameObject != gameObject)
                {
                    float distance = Vector2.Distance(transform.position, collider.transform.position);
                    if (distance < nearestDistance)
                    {
                        nearestObject = collider.gameObject;
                        nearestDistance = distance;
                    }
                }
            }
            
            Vector3 direction = nearestObject.transform.position-transform.position;
            // Turning the vector toward the nearest part by 180 degrees gives the direction away
            // from it. Aligning up with that direction puts the feet toward the part.
            Quaternion rotationQuaternion = Quaternion.AngleAxis(180, Vector3.forward);
            Vector3 rotatedVector = rotationQuaternion * direction;
            rotatedVector = rotatedVector.normalized;
            Quaternion targetRotation = Quaternion.FromToRotation(Vector3.up, rotatedVector);
            // Turns by at most maxRotationDegrees per frame; for example, a 45 degree gap closes
            // in 9 frames at 5 degrees.
            Quaternion finalRotation = Quaternion.RotateTowards(transform.rotation, targetRotation, maxRotationDegrees);

            // Only the z angle is kept, so the body stays flat in the 2D plane.
            transform.rotation = Quaternion.Euler(0, 0, finalRotation.eulerAngles.z);
            
            
            // Runs one pass per frame until the ground check succeeds, after which falling drops
            // back to 0.
            yield return null;
        }
        falling = 0;
    }
    

    private void CheckifFolling()
    {
        if (isGrounded() == false)
        {
            falling = 1f; 
            Ray2D fallingRay = new Ray2D(transform.position, transform.up * (-1f));
            var hisinfo = Physics2D.Raycast(fallingRay.origin, fallingRay.direction, 20f, ShipPartsLayer);
            heighttoground = hisinfo.distance;
            
            Debug.DrawRay(fallingRay.origin, fallingRay.direction * heighttoground, new Color(1, 0, 0), 1);
        }
        else
        {
            falling = 0f;
            heighttoground = 0.5f;
        }
    }


    private void CalculateVelocity()
    {
        // Example: horizontal -1 with speed 7 gives magnitude 7 times sign -1, so -7 along
        // transform.right. With falling at 2, the velocity also gains -2 along transform.up.
        // Because the body's axes are used, walking follows its current rotation.
        Vector2 moveDir = new Vector2(horizontal * speed, 0);
        rb.velocity =
            transform.right * moveDir.magnitude * Mathf.Sign(horizontal) +
            transform.up * (-falling);
        

    }
    
    private void AntiClipGeometryMeasue()
    {
        //anti-clip
        if (rb.velocity.sqrMagnitude > 0)
        {
            // Chooses which sideways ray to cast from the velocity's similarity to
            // transform.right.
            if (MathUtilities.VectorSimilarity(rb.velocity, transform.right) > 0)
            { //moving left
                Ray2D leftRay = new Ray2D(
                    transform.position + horizontalRayProperties.originOffsetY * transform.up,
                    transform.right);
                Debug.DrawRay(leftRay.origin, leftRay.direction * horizontalRayProperties.attachedRayLength, new Color(1, 1, 1), 1);
                RaycastHit2D leftAntiClipRayInfo = Physics2D.Raycast(leftRay.origin, leftRay.direction,
                    horizontalRayProperties.attachedRayLength, ShipPartsLayer);
                // A hit replaces the matching down-ray hit, so positionOnTerrain averages in the
                // wall's point and normal and the body turns toward the wall.
                if (leftAntiClipRayInfo.collider != null)
                {
                    Debug.Log("zmiana leftHitInfo");
                    leftHitInfo = leftAntiClipRayInfo;
                }
            } else
            { //moving right
                Ray2D rightRay = new Ray2D(
                    transform.position + horizontalRayProperties.originOffsetY * transform.up,
                    -transform.right);
                Debug.DrawRay(rightRay.origin, rightRay.direction * horizontalRayProperties.attachedRayLength, new Color(0.5f, 0.5f, 0.5f), 1);
                RaycastHit2D rightAntiClipRayInfo = Physics2D.Raycast(rightRay.origin, rightRay.direction,
                    horizontalRayProperties.attachedRayLength, ShipPartsLayer);
                if (rightAntiClipRayInfo.collider != null)
                {
                    Debug.Log("zmiana rightHitInfo");
                    rightHitInfo = rightAntiClipRayInfo;
                }
            }
        }
    }
    
   private bool doubleRaycastDown(TerrainMovementRayProperties movementRay, float rayLength, out RaycastHit2D leftHitInfo, out RaycastHit2D rightHitInfo)
    {
        //player is standing on terrain, so we shoot two rays down to fetch normals and positions
        Vector3 up = transform.up;
        Vector3 right = transform.right;
        // Out parameters must be assigned before return; the casts below overwrite these defaults.
        leftHitInfo = new RaycastHit2D();
        rightHitInfo = new RaycastHit2D();
        // This ray starts distanceFromCenter along +transform.right and the next one along
        // -transform.right, both pointing down the body's -up.
        Ray2D terrainLeftRay = new Ray2D(
            transform.position + movementRay.originOffsetY * up + movementRay.distanceFromCenter * right,
            -up);
        Ray2D terrainRightRay = new Ray2D(
            transform.position + movementRay.originOffsetY * up - movementRay.distanceFromCenter * right,
            -up);

        Debug.DrawRay(terrainLeftRay.origin, terrainLeftRay.direction * rayLength, new Color(1, 0, 0), 1);
        Debug.DrawRay(terrainRightRay.origin, terrainRightRay.direction * rayLength, new Color(1, 1, 0), 1);
        RaycastHit2D leftTerrainRayInfo = Physics2D.Raycast(terrainLeftRay.origin, terrainLeftRay.direction, rayLength,
            ShipPartsLayer);
        RaycastHit2D rightTerrainRayInfo = Physics2D.Raycast(terrainRightRay.origin, terrainRightRay.direction, rayLength,
            ShipPartsLayer);
        leftHitInfo = leftTerrainRayInfo;
        rightHitInfo = rightTerrainRayInfo;

        //my workaround for not getting null-reference, calls two raycasts again since I need to output result as bool, not RaycastHit2D
        bool leftRay = Physics2D.Raycast(terrainLeftRay.origin, terrainLeftRay.direction, rayLength,
            ShipPartsLayer);
        // RaycastHit2D converts to bool as whether a collider was hit; these repeat the two casts
        // above to get that flag.
        bool rightRay = Physics2D.Raycast(terrainRightRay.origin, terrainRightRay.direction, rayLength,
            ShipPartsLayer);

        return (leftRay && rightRay);
    }

    private void positionOnTerrain(RaycastHit2D leftHitInfo, RaycastHit2D rightHitInfo, float rayLength, float maxRotationDegrees, float positionOffsetY, bool isgrounded)
    {
        //smooths rotation and stops player exactly on terrain
        if (isgrounded)
        {
            // Example: normals (0,1) and (1,0) average to (0.5,0.5), a 45 degree tilt, of which
            // RotateTowards applies at most maxRotationDegrees this step.
            Vector3 avgNormal = (leftHitInfo.normal + rightHitInfo.normal) / 2;
            Vector3 avgPoint = (leftHitInfo.point + rightHitInfo.point) / 2;
            Debug.DrawRay(leftHitInfo.point, leftHitInfo.normal * rayLength, new Color(1, 0, 1), 1);
            Debug.DrawRay(rightHitInfo.point, rightHitInfo.normal * rayLength, new Color(0, 1, 0), 1);
            Debug.DrawRay(avgPoint, avgNormal * rayLength, new Color(0, 0, 1), 1);

            Quaternion targetRotation = Quaternion.FromToRotation(Vector3.up, avgNormal);
            Quaternion finalRotation = Quaternion.RotateTowards(transform.rotation, targetRotation, maxRotationDegrees);

            transform.rotation = Quaternion.Euler(0, 0, finalRotation.eulerAngles.z);
            // Places the body on the averaged point, lifted along its new up by 0.1 plus
            // heighttoground.
            transform.position = avgPoint + transform.up * (positionOffsetY + heighttoground);
        }
    }
    
}

/// <summary>
/// Origin offset along transform.up and length for the sideways anti-clip ray.
/// </summary>
internal class RayProperties
{
    internal float originOffsetY;
    internal float attachedRayLength;
}

/// <summary>
/// Origin offset along transform.up and sideways spread for the two terrain rays.
/// </summary>
internal class TerrainMovementRayProperties
{
    internal float originOffsetY;
    internal float distanceFromCenter;
}

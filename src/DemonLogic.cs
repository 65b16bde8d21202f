/*
 * Declares a LineRenderer reference and distance, spread-angle and visible-collider fields on this
 * component; its Update body is empty.
 */
using System.Collections.Generic;
using UnityEngine;

public class DemonLogic : MonoBehaviour
{
    [SerializeField]
    private LineRenderer lineRenderer;

    private Vector3 myPostition;


    // Update is called once per frame
    void Update()
    {


    }

    private float maximalDistance = 10.0f;

    private float spreadAngle = 45.0f;

    private List<Collider2D> visibleColliders = new List<Collider2D>();

    
    
    
}

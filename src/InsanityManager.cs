/*
 * Drives a full-screen shader effect from the player's insanity. It enables the renderer feature,
 * then each frame writes insanity/100 times 2 into the material's _Intensity property.
 */
using UnityEngine;


using UnityEngine.Rendering.Universal;

public class InsanityManager : MonoBehaviour
{

    [SerializeField]
    ScriptableRendererFeature _fullScreenFeature;

    [SerializeField]
    Material _material;

    /// <summary>
    /// The property ID is looked up once, so Update does not repeat the string lookup.
    /// </summary>
    int _voronoiIntensity = Shader.PropertyToID("_Intensity");

    [SerializeField]
    private float intensity = 0.0f;

    private float maxInsanityforMaterial = 2.0f;

    private float normalizedPlayerInsanity;

    [SerializeField]
    private GameObject player;

    private PlayerLogic playerLogic;
    
    // Start is called before the first frame update
    void Start()
    {
        _fullScreenFeature.SetActive(true);
        _material.SetFloat(_voronoiIntensity, intensity);
        playerLogic = player.GetComponent<PlayerLogic>();

        maxInsanityforMaterial = 2.0f;
    }

    // Update is called once per frame
    void Update()
    {
        normalizedPlayerInsanity = playerLogic.instanity/100.0f;
        // Example: insanity 50 gives 0.5 * 2 = 1.0, and 100 gives 2. addToInsanity has no cap, so
        // the intensity can go above 2.
        intensity = normalizedPlayerInsanity * maxInsanityforMaterial;
        _material.SetFloat(_voronoiIntensity, intensity);
    }

}

/*
 * Each OnFire call sets the sprite material's glow color to magenta, raises its _Destroy value by
 * 0.1, and plays the linked particle system.
 */
using UnityEngine;

public class TestTest : MonoBehaviour
{
    Material mat;
    float destroy;
    [SerializeField] GameObject particle;
    ParticleSystem particleSystem;
    
    void Start()
    {
        mat = GetComponent<SpriteRenderer>().material;
        particleSystem = particle.GetComponent<ParticleSystem>();
        destroy=0f;
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    
     void OnFire()
    {
        mat.SetColor("_GlowColor", Color.magenta);
        destroy += 0.1f;  
        mat.SetFloat("_Destroy",destroy);
        particleSystem.Play();
    }
}

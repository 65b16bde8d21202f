/*
 * Plays the intro dialogue. The first fire input shows Norma's bubble and steps through the fixed
 * lines, one every three seconds with a sound, then loads the main scene through Scenes.Main.
 * OnFire starts this only while the text object is inactive.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class IntroManager : MonoBehaviour
{
    [SerializeField]
    private GameObject normaJokeBubble;

    [SerializeField]
    private GameObject normaJoke;

    /// <summary>
    /// The lines are shown in list order; with nine lines the intro lasts 27 seconds before
    /// Scenes.Main.
    /// </summary>
    private List<string> texts = new List<string>{
        "Wake up, Rex. I think life\nmade us a cruel joke, again.",
        "I have a bad news\nand a good news.",
        "Something is wrong\non my exterior hull\n you need to fix it, okay?",
        "Wait, it's a laughing space \ndemon. Do not let it touch you!",
        "Did you just thrown my \nauxillary controller \nat it?",
        "Congratulations. \nWe're deorbiting, バカ Rex. \nAre you still okay?",
        "Human, you escape\n using parachute.",
        "Wait until the altitude \nwon't be that high, \nunderstand?",
        "Started backing myself up. \nWait for me. \nPlease.",
    };
    // Start is called before the first frame update
    void Start()
    {
        
    }

    IEnumerator NextNormaText()
    {
        foreach (string text in texts)
        {
            normaJoke.GetComponent<TMP_Text>().text = text;
            // The sound comes from an AudioSource on the bubble object and is replayed with each
            // line.
            normaJokeBubble.GetComponent<AudioSource>().Play();
            yield return new WaitForSeconds(3.0f);
        }

        // This runs after the last line's wait, so that line also stays up for its full three
        // seconds.
        Scenes.Main();
    }

    public void DisplayNormaText()
    {
        // Activating normaJoke here is what makes OnFire ignore later presses.
        normaJokeBubble.SetActive(true);
        normaJoke.SetActive(true);
        StartCoroutine(NextNormaText());
    }

    /// <summary>
    /// Fire starts the lines once; further presses while they play are ignored.
    /// </summary>
    public void OnFire()
    {
        if (!normaJoke.activeSelf)
        {
            DisplayNormaText();
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}

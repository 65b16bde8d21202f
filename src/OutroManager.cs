/*
 * Shows the chosen ending. It reads Scenes.Ending, casts it to int, and uses that index to pick
 * both the background sprite and the text.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class OutroManager : MonoBehaviour
{   
    [SerializeField]
    Sprite[] sprites;

    /// <summary>
    /// The order must match the integer values of Ending and the sprites array: index i is used for
    /// the ending whose value is i.
    /// </summary>
    private List<string>texts = new List<string>{
        "You have escaped.\nYou are safe.\nHowever, stranged on \nan uncharted world.", 
        "You should not destroy\nyour whole ship.",
        "You have escaped.\nHowever, Norma did not made it.",
        "Your ship crashed onto\nthe surface.",
        "KIUAGIUFGAIU&$^@^#!%\nYou know the definition\nof insanity?",
    };

    [SerializeField]
    private GameObject background;
    [SerializeField]
    private GameObject text;

    void Start()
    {
        int ending = (int)Scenes.Ending; 

        background.GetComponent<SpriteRenderer>().sprite = sprites[ending];

        text.GetComponent<TMP_Text>().text = texts[ending];
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}

/*
 * Acts as the central game controller. In Awake it pushes the tuning values onto the ship, demon
 * head and Norma components; each frame it polls their status flags and picks an outro ending. It
 * also receives the input callbacks, named in the On-plus-action style of the Input System, and
 * passes them on to Norma or the player. Escape is latched by OnEscape, and once escaped the
 * ending depends on the ship's height window and Norma's upload; otherwise insanity ends the game.
 */
using UnityEngine.InputSystem;
using UnityEngine;

public class GameLogic : MonoBehaviour
{
    [SerializeField]
    private GameObject Ship;

    [SerializeField]
    private GameObject DemonHead;

    [SerializeField]
    private GameObject Norma;

    [SerializeField]
    private GameObject Player;

    [SerializeField]
    private float MaxFallingTime = 180.0f;

    [SerializeField]
    private float MinDemonClosingTime = 170.0f;

    [SerializeField]
    private float MinDemonInfluanceTime = 90.0f;

    [SerializeField]
    private float MaxUploadTIme = 140.0f;

    [SerializeField]
    private float SaveTimeBegining = 120.0f;

    [SerializeField]
    private float SaveTimeEnding = 160.0f;

    private float uploadStatus;

    private float heightStatus;

    private float sanityStatus;

    private bool isEscaped;
    private bool isNormaSave;
    private bool isHeightOk;
    private bool isPlayerInstane;


    // Awake runs on every object of the scene before any Start, where the others read these values.
    void Awake()
    {
        Ship.GetComponent<ShipLogic>().maxFallingTime = MaxFallingTime;
        Ship.GetComponent<ShipLogic>().minSaveEscapeTime = SaveTimeBegining;
        Ship.GetComponent<ShipLogic>().maxSaveEscapeTime = SaveTimeEnding;

        DemonHead.GetComponent<DemonHeadMovement>().minClosingTime = MinDemonClosingTime;
        DemonHead.GetComponent<DemonHeadMovement>().minInfluanceTime = MinDemonInfluanceTime;

        Norma.GetComponent<NormaLogic>().maxUploadTime = MaxUploadTIme;
    }

    // Update is called once per frame
    void Update()
    {
        UpdateData();
        EvaluateEnding();
    }

    void UpdateData()
    {
        // ShipLogic's isItSaveWindow decides between a crash and a landing once the player has
        // escaped.
        isHeightOk = Ship.GetComponent<ShipLogic>().isItSaveWindow;
        isNormaSave = Norma.GetComponent<NormaLogic>().uploadCompleted;
        isPlayerInstane = Player.GetComponent<PlayerLogic>().instane;
    }

    void EvaluateEnding()
    {   
        // Escape is checked first, so escaping on the same frame the player goes insane still
        // gives an escape ending.
        if(isEscaped)
        {
            if(isHeightOk)
            {
                if(isNormaSave)
                {
                    Scenes.Outro(Ending.SAFE);
                }
                else
                {
                    Scenes.Outro(Ending.NORMADEAD);
                }
            }
            else
            {
                //You Crushed lol
                Scenes.Outro(Ending.CRASHED);
            }
        }
        else if(isPlayerInstane)
        {
            // Insanity ends the game only while the player has not escaped.
            Scenes.Outro(Ending.INSANITY);
        }

    }

    void GoToEnding()
    {

    }

    void OnUpload()
    {
        Norma.GetComponent<NormaLogic>().Upload();
    }

    /// <summary>
    /// The raw InputValue is passed on for PlayerMovement to read.
    /// </summary>
    void OnMove(InputValue movementValue)
    {
        Player.GetComponent<PlayerMovement>().Move(movementValue);
    }

    void OnEscape()
    {
        // The flag stays true, and the next Update chooses the ending from it.
        isEscaped = true;
    }

    void OnSmash()
    {
        Player.GetComponent<PlayerLogic>().Smash();
    }
}

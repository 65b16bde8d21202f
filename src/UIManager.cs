/*
 * Every frame, reads the altitude and escape-window flag from the ship, sanity from the player,
 * and upload status from another object, then writes them into four TextMeshPro labels.
 */
using UnityEngine;
using TMPro;

public class UIManager : MonoBehaviour
{
    [SerializeField] TMP_Text AltitudeText;
    [SerializeField] TMP_Text JumpText;
    [SerializeField] TMP_Text SanityText;
    [SerializeField] TMP_Text UploadText;
    [SerializeField] GameObject Norma;
    [SerializeField] GameObject Ship;
    [SerializeField] GameObject Player;
    private bool isheightok;
    private float uploadStatus;
    private float heightStatus;
    private float sanityStatus;

    // Start is called before the first frame update
    void Start()
    {
        JumpText.text = "";
    }

    // Update is called once per frame
    void Update()
    {
        UpdateData();
        UpdateTexts();
    }
    void UpdateData()
    {
        heightStatus = Ship.GetComponent<ShipLogic>().getcurrentAltitude();
        isheightok = Ship.GetComponent<ShipLogic>().isItSaveWindow;
        sanityStatus = Player.GetComponent<PlayerLogic>().getSanityStatus();
        uploadStatus = Norma.GetComponent<NormaLogic>().GetUploadStatus();
    }
    void UpdateTexts()
    {
        AltitudeText.text = "Altitude: " + heightStatus.ToString() + "m";
        SanityText.text = "Sanity: " + sanityStatus.ToString() + "";
        UploadText.text = "Upload: " + uploadStatus.ToString() + "%";
        // JumpText shows its prompt only while the ship reports the escape window; Start blanks it
        // before the first Update.
        JumpText.text = isheightok ? "JUMP!!" : "";
    }
}

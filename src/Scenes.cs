/*
 * Static helpers that load the game scene, or store the given Ending statically and load the
 * outro.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Scenes : MonoBehaviour
{
    public static Ending Ending;
    public static void Main()
    {
        SceneManager.LoadScene("GameScene");
    }

    public static void Outro(Ending ending)
    {
        Ending = ending;
        SceneManager.LoadScene("Outro");
    }
}

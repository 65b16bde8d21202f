/*
 * Shows jokes in two bubbles. Each fire input puts the next joke, from a list shuffled once in
 * Start, into the full-screen bubble for five seconds, and the list repeats when it runs out.
 * ShowNormaJoke puts the given text in Norma's bubble for five seconds. Start must run before the
 * first ShowFullScreenJoke, because it builds shuffledJokes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using System.Linq;

public class JokeManager : MonoBehaviour
{

    [SerializeField]
    private GameObject fullScreenJokeBubble;

    [SerializeField]
    private GameObject fullScreenJoke;

    [SerializeField]
    private GameObject normaJokeBubble;

    [SerializeField]
    private GameObject normaJoke;
    
    
    TMP_Text fullScreenJokeText;

    TMP_Text normaJokeText;

    private List<string> fullScreenJokes = new List<string>{
            "I don't trust stairs.\nThey are always up to something.",
            "Scientist don't trust atoms.\nThey make up\neverything.",
            "I'm afraid for the calendar.\nIts days are numbered.",
            "Singing in the shower\nis fun until you get\nsoap in your mouth.\nThen it's a soap opera.",
            "I asked my dog what's\n two minus two.\n He said nothing.",
            "I don't trust those\n trees. They seem\n kind of shady.",
            "How do you make 7 even?\nTake away the s.",
            "What is pirate's favorite letter?\nHis true love is the sea.",
    };

    private List<string> shuffledJokes;

    private int lastJoke;

    private Coroutine fullScreenJokeTimer;
    // Start is called before the first frame update
    void Start()
    {
        fullScreenJokeText = fullScreenJokeBubble.GetComponent<TMP_Text>();
        normaJokeText = normaJoke.GetComponent<TMP_Text>(); 

        // Sorting by a random key gives a shuffle; OrderBy reads each element's key once.
        shuffledJokes = fullScreenJokes.OrderBy(a => Random.value).ToList();

        lastJoke = 0;
    }

    public void ShowFullScreenJoke()
    {
        // lastJoke holds the index of the joke to show next.
        fullScreenJoke.GetComponent<TMP_Text>().text = shuffledJokes[lastJoke];
        lastJoke++;
        // Wraps to the start after the last joke, so with eight jokes the ninth press shows the
        // first one again, in the same shuffled order.
        if(lastJoke == shuffledJokes.Count)
        {
            lastJoke = 0;
        }
        
        // A new joke stops the earlier five-second timer, so it shows for the full five seconds.
        if(fullScreenJokeTimer != null)    StopCoroutine(fullScreenJokeTimer);
        fullScreenJokeTimer = StartCoroutine(DisplayFullScreenJoke());
    }

    public void ShowNormaJoke(string text)
    {
        normaJoke.GetComponent<TMP_Text>().text = text;
        // Each call starts its own five-second timer.
        StartCoroutine(DisplayNormaJoke());
    }

    IEnumerator DisplayFullScreenJoke()
    {
        fullScreenJokeBubble.SetActive(true);
        yield return new WaitForSeconds(5.0f);
        fullScreenJokeBubble.SetActive(false);
    }

    IEnumerator DisplayNormaJoke()
    {
        normaJokeBubble.SetActive(true);
        yield return new WaitForSeconds(5.0f);
        normaJokeBubble.SetActive(false);
    }

    /// <summary>
    /// Input callback: every press shows a new joke and restarts the timer.
    /// </summary>
    public void OnFire()
    {
        ShowFullScreenJoke();
    }
    // Update is called once per frame
    void Update()
    {
        
    }
}

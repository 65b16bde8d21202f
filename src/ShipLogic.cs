using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class ShipLogic : MonoBehaviour
{
    public float maxFallingTime = 240f;
    public float minSaveEscapeTime = 120f;
    public float maxSaveEscapeTime = 160f;


    private float maxHeight =30000f;
    private float saveHeightBegin;
    private float saveHeightEnd;

    public bool isItSaveWindow;
    private float currentHeight;
    private float speed;
    public float getcurrentAltitude()
    {
        return currentHeight;
    }

    void Start()
    {
        currentHeight = maxHeight;
        // The window's seconds count from the start of the descent: with a 180 s fall, 120 to 160 s
        // gives altitudes from 10000 down to 3333, the lower bound in begin and the upper in end.
        saveHeightBegin = (1 - maxSaveEscapeTime / maxFallingTime) * maxHeight;
        saveHeightEnd = (1 - minSaveEscapeTime / maxFallingTime) * maxHeight;
        speed = maxHeight / maxFallingTime;
        StartCoroutine(FallingDown());
    }

    // Update is called once per frame
    void Update()
    {
    }

    bool ChackifitisSave()
    {
        // Both bounds are strict, so the exact edge altitudes are outside the window.
        if (currentHeight < saveHeightEnd && currentHeight > saveHeightBegin) return true;
        return false;
    }
    private IEnumerator FallingDown()
    {
        while (true)
        {
            currentHeight -= Time.deltaTime*speed;
            isItSaveWindow = ChackifitisSave();

            // Clamped to 0, and the coroutine ends. isItSaveWindow keeps its last value, false.
            if (currentHeight < 0f)
            {
                currentHeight = 0;
                yield break;
            }
            yield return null;
        }
    }
}

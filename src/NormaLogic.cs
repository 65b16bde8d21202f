/*
 * Models Norma's backup upload and her guns. Upload toggles between two states. Uploading runs a
 * coroutine that raises progress by 100/maxUploadTime per second until it reaches 100. Paused
 * stops that coroutine and starts both guns firing at Target. Start sets the speed and calls
 * Upload once, so uploading begins with the scene. GameLogic sets maxUploadTime in Awake and reads
 * uploadCompleted every frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class NormaLogic : MonoBehaviour
{
    [SerializeField]
    private GameObject LeftGun;

    [SerializeField]
    private GameObject RightGun;

    [SerializeField]
    private GameObject Target;

    public float maxUploadTime = 60.0f;

    private float completeUpload = 100f;

    public bool uploadCompleted = false;

    private float uploadProgress = 0.0f;
    private float speed = 0.0f;

    private bool isUploading = false;

    Coroutine uploadCoroutine = null;

    Coroutine leftGunCoroutine = null;

    Coroutine rightGunCoroutine = null;

    public float GetUploadStatus()
    {
        return uploadProgress;
    }

    public void Upload()
    {
        // The toggle flips even after the upload is complete; the branches below then do nothing.
        isUploading = !isUploading;

        if(!uploadCompleted)
        {
            if(isUploading)
            {
                if(uploadCoroutine != null)
                {
                    // Stops the guns when uploading resumes; uploadCoroutine is null only on the first
                    // call.
                    HelpingRex(false);
                }
                // Progress lives in uploadProgress, so a resumed upload continues from where it
                // stopped.
                uploadCoroutine = StartCoroutine(Uploading());
                
            }
            else
            {
                if(uploadCoroutine!= null )
                {
                    StopCoroutine(uploadCoroutine);
                }
                // Each pause starts two fresh gun coroutines, and the resume branch stops them.
                HelpingRex(true);
                
            }
        }
    }

    

    // Start is called before the first frame update
    void Start()
    {
        // Example: maxUploadTime 140 gives about 0.714 per second, so reaching 100 takes 140
        // seconds of uploading.
        speed = completeUpload/ maxUploadTime;
        isUploading = false;
        uploadCompleted = false;

        Upload();
    }

    // Update is called once per frame
    void Update()
    {
    }

    

    IEnumerator Uploading()
    {
        while(true)
        {
            uploadProgress += Time.deltaTime * speed;

            // On the frame progress passes 100 it is clamped to 100 and the coroutine ends.
            if(uploadProgress > completeUpload)
            {
                uploadProgress = completeUpload;
                uploadCompleted = true;
                yield break;
            }
            
            yield return null;
        }
    }

    void HelpingRex(bool dothing)
    {
        if(dothing)
        {
            // The coroutines run on Norma's component, which is why StopCoroutine here can stop
            // them.
            leftGunCoroutine = StartCoroutine(LeftGun.GetComponent<GunLogic>().SearchAndFire(Target));
            rightGunCoroutine = StartCoroutine(RightGun.GetComponent<GunLogic>().SearchAndFire(Target));
        }
        else
        {
            if(leftGunCoroutine != null)    StopCoroutine(leftGunCoroutine);
            if(rightGunCoroutine != null)    StopCoroutine(rightGunCoroutine);
            
            // The handles are cleared so a later stop skips coroutines that have already been
            // stopped.
            leftGunCoroutine = null;
            rightGunCoroutine = null;
        }

    }

}

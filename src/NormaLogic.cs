using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Either uploads its backup or turns both guns on the demon, switching on each Upload call.
/// </summary>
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

    Coroutine cor1 = null;

    Coroutine cor2 = null;

    Coroutine cor3 = null;

    public float GetUploadStatus()
    {
        return uploadProgress;
    }

    public void Upload()
    {
        // Each call flips the mode; Start calls this once, so the game begins uploading.
        isUploading = !isUploading;

        if(!uploadCompleted)
        {
            if(isUploading)
            {
                if(cor1 != null)
                {
                    // Stops the guns when uploading resumes; cor1 is null only on the first call.
                    HelpingRex(false);
                }
                cor1 = StartCoroutine(Uploading());
                
            }
            else
            {
                if(cor1!= null )
                {
                    // Stopping the coroutine keeps uploadProgress, so a later resume continues
                    // from there.
                    StopCoroutine(cor1);
                }
                HelpingRex(true);
                
            }
        }
    }

    

    // Start is called before the first frame update
    void Start()
    {
        // Percent per second, e.g. 100 / 140 is about 0.71, giving a full upload in maxUploadTime.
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

            // Clamped at 100; once complete, further Upload calls only flip the flag and neither
            // the guns nor the upload restart.
            if(uploadProgress > 100.0f)
            {
                uploadProgress = 100.0f;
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
            cor2 = StartCoroutine(LeftGun.GetComponent<GunLogic>().SearchAndFire(Target));
            cor3 = StartCoroutine(RightGun.GetComponent<GunLogic>().SearchAndFire(Target));
        }
        else
        {
            if(cor2 != null)    StopCoroutine(cor2);
            if(cor3 != null)    StopCoroutine(cor3);
            
            cor2 = null;
            cor3 = null;
        }

    }

}

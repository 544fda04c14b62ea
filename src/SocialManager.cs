using UnityEngine;
using UnityEngine.SocialPlatforms;

/// <summary>
/// Signs in to the platform social service on click and reports achievements only after sign-in has
/// succeeded.
/// </summary>
public class SocialManager : MonoBehaviour
{
    // Instance method
    public static SocialManager Instance { get; private set; }

    //---------------------------------------
    bool userLogged;

    //---------------------------------------

    void Start () 
    {
        Instance = this;
    }



    /// <summary>
    /// Callback from Authenticate; on success it allows achieve to report and loads the achievement
    /// list for logging.
    /// </summary>
    void ProcessAuthentication (bool success) {
        if (success) {
            Debug.Log ("Authenticated, checking achievements");
            userLogged = true;
            // Request loaded achievements, and register a callback to process them
            Social.LoadAchievements (ProcessLoadedAchievements);
        }
        else
            Debug.Log ("Failed to authenticate");
    }

    void ProcessLoadedAchievements (IAchievement[] achievements) {
        if (achievements.Length == 0)
            Debug.Log ("Error: no achievements found");
        else
            Debug.Log ("Got " + achievements.Length + " achievements");
    }

    // Update is called once per frame
    void Update () {
    
    }

    void OnMouseDown () {
        // Authenticate and register a ProcessAuthentication callback
        // This call needs to be made before we can proceed to other calls in the Social API
        Social.localUser.Authenticate (ProcessAuthentication);
    }

    /// <summary>
    /// Reports the achievement at 100%; before sign-in the call is dropped without any message.
    /// </summary>
    public void achieve(string ach_id)
    {
        if(userLogged)
        {
            Social.ReportProgress (ach_id, 100.0, (bool result) => {
                if (result)
                    Debug.Log ("Successfully reported achievement progress " + ach_id);
                else
                    Debug.Log ("Failed to report achievement");
            });
        }
    }
}

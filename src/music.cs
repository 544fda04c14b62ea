using UnityEngine;

public class music : MonoBehaviour {

    // Instance method
    public static music Instance { get; private set; }
    //---------------------------------------

    public AudioClip game;
    public AudioSource source;

    /// <summary>
    /// Keeps the first instance and destroys any duplicate.
    /// </summary>
    void Awake() 
    { 
        if (Instance != null && Instance != this) { 
            Destroy(gameObject); 
            return;
        }
        Instance = this; 
    } 

    public void PlayAudio()
    {
        source.clip = game;
        // Does not restart the music if it is already playing.
        if(!source.isPlaying)
        {
            source.Play();
        }
    }

}

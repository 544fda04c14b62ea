/*
 * Holds a background speed that Awake converts from units per second to units per physics step.
 * For example, 2 with a fixed timestep of 0.02 becomes 0.04.
 */
using UnityEngine;

public class Scene : MonoBehaviour
{
    public float bgSpeed;

    //--------------------------------------
    void Awake()
    {
        bgSpeed = bgSpeed * Time.fixedDeltaTime;
    }

    //---------------------
    void Start () 
    {
        
    }

    //---------------------
    void Update () {
	
    }
}

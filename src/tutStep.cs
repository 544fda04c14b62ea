/*
 * Dismisses a tutorial prompt. On desktop it answers P for step 1 or Q for step 2, and on any
 * platform it answers a click. It toggles the pause off, hides itself and performs the swing the
 * prompt teaches.
 */
using UnityEngine;

public class tutStep : MonoBehaviour
{
    public int stepNum;

	void Update () {
		
        if(Application.platform == RuntimePlatform.WindowsEditor ||
            Application.platform == RuntimePlatform.WindowsPlayer ||
            Application.platform == RuntimePlatform.OSXEditor ||
            Application.platform == RuntimePlatform.WindowsWebPlayer ||
            Application.platform == RuntimePlatform.OSXWebPlayer)
            {
                if (Input.GetKey(KeyCode.P) && stepNum == 1) // Axe
                {
                    GameController.Instance.PauseGame();
                    // Deactivating at once stops Update, so a key still held on the next frame
                    // does not toggle the pause again.
                    gameObject.SetActive(false);
                    PlayerController.Instance.HitR();
                }
                else if (Input.GetKey(KeyCode.Q) && stepNum == 2) // Club
                {
                    GameController.Instance.PauseGame();
                    gameObject.SetActive(false);
                    PlayerController.Instance.HitL();
                }
            }

	}

    void OnMouseDown()
    {
        
        GameController.Instance.PauseGame();
        gameObject.SetActive(false);
        // A click performs the axe swing only for step 1. Any other stepNum gets the club swing.
        if(stepNum == 1)
        {
            PlayerController.Instance.HitR();
        }
        else
        {
            PlayerController.Instance.HitL();
        }
    }

}

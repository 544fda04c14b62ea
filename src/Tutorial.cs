/*
 * Shows each tutorial prompt at most once per scene load. When the level pointer is "1" or "2" and
 * the game is not paused, it sets that step's flag and starts a coroutine. The coroutine waits,
 * pauses the game and shows the axe or club prompt. GameController.Awake clears the flags on each
 * load.
 */
using UnityEngine;
using System.Collections;

public class Tutorial : MonoBehaviour
{
    public GUIText tutText;
    public GUIText clubText;

    void FixedUpdate(){
        if(EnemyManager.Instance.lvl_ptr == "1" && (!GameController.Instance.paused) && (PlayerPrefs.GetInt("TutStep1") != 1))
        {
            PlayerPrefs.SetInt("TutStep1", 1);
            StartCoroutine(waitMomentAxe());
        }
        if(EnemyManager.Instance.lvl_ptr == "2" && (!GameController.Instance.paused) && (PlayerPrefs.GetInt("TutStep2") != 1))
        {
            PlayerPrefs.SetInt("TutStep2", 1);
            StartCoroutine(waitMomentClub());
        }
    }

    private IEnumerator waitMomentAxe() {
        // WaitForSeconds uses scaled time, so pausing earlier delays the prompt.
        yield return new WaitForSeconds(2.2f);
        GameController.Instance.PauseGame();
        tutText.gameObject.SetActive(true);
        GameController.Instance.pauseTxt.text = "- P to Axe -";
     }

    private IEnumerator waitMomentClub() {
        yield return new WaitForSeconds(3.2f);
        GameController.Instance.PauseGame();
        clubText.gameObject.SetActive(true);
        GameController.Instance.pauseTxt.text = "- Q to Club -";
     }

}

/*
 * On click, loads the main menu scene and toggles the pause through GameController.
 */
using UnityEngine;

public class MainMenuBtn : MonoBehaviour
{
    void OnMouseDown()
    {
        Application.LoadLevel("MainMenu");
        GameController.Instance.PauseGame();
    }
}

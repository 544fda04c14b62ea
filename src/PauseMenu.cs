/*
 * Toggles the pause through GameController when its object is clicked, and on every frame in which
 * Space is first pressed.
 */
using UnityEngine;

public class PauseMenu : MonoBehaviour
{
    void OnMouseDown()
    {
        GameController.Instance.PauseGame();
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Space)) // Space
        {
            GameController.Instance.PauseGame();
        }
    }
}

/*
 * On click, loads the game scene and starts the persistent music. levelNumber is not read here.
 */
using UnityEngine;

public class MenuLevelBtn : MonoBehaviour
{
    public string levelNumber;
    void OnMouseDown()
    {
        Application.LoadLevel("TestScene");
        music.Instance.PlayAudio();
    }
}

using UnityEngine;

/// <summary>
/// Picks which level to restart from, then resumes and reloads the scene.
/// </summary>
public class RestartLevel : MonoBehaviour {
    void OnMouseDown()
    {
        Debug.Log("Yes");
        if(EventManager.Instance.lvlState == LevelState.Started) 
        {
            GameStart.Instance.startLevel = EnemyManager.Instance.lvl_ptr;
        }
        else
        {
            // After a loss it steps back one level; if lvl_ptr cannot be parsed a is 0, which
            // gives "-1".
            int a;
            int.TryParse(EnemyManager.Instance.lvl_ptr, out a);
            GameStart.Instance.startLevel = (a - 1).ToString();
        }
        GameController.Instance.PauseGame();
		Application.LoadLevel(Application.loadedLevel); 
    }
}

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
            // After a loss it steps back one level; if lvl_ptr cannot be parsed lvlNum is 0, which
            // gives "-1".
            int lvlNum;
            int.TryParse(EnemyManager.Instance.lvl_ptr, out lvlNum);
            GameStart.Instance.startLevel = (lvlNum - 1).ToString();
        }
        GameController.Instance.PauseGame();
		Application.LoadLevel(Application.loadedLevel); 
    }
}

/*
 * Tracks how many enemies are active and decides when a level is won. EnemyActivate adds one, and
 * EnemyLeaveScreen returns the enemy to its pool and takes one away. EnemyListEmpty marks that no
 * situations are left. Once that is marked and the count drops to zero, LevelWon moves
 * EnemyManager on, saves the highest level in PlayerPrefs "PlayerLvl" and shows a message for 1.5
 * seconds.
 */
using UnityEngine;
using System.Collections;

public class EventManager : MonoBehaviour {

	public LevelState lvlState;
    private int enemyCnt;
    
    public GameObject pLvl;

	public static EventManager Instance { get; private set; }

	void Start () {
		Instance = this;
        pLvl.gameObject.GetComponent<TextMesh>().text
           = "Lvl: " + (GameStart.Instance ? GameStart.Instance.startLevel : "1") + " / " + PlayerPrefs.GetInt("PlayerLvl");
	}
	
	void Awake () {
		lvlState = LevelState.Started;
        GameController.Instance.PauseGame();
	}

	void Update () {
	}
	
	/* Вызывается при уходе врага с экрана. */
	public void EnemyLeaveScreen(string _name, GameObject enemy) {
		EnemyManager.Instance.ReturnEnemy2Pool (_name, enemy);
		
		enemyCnt--;
		
        Debug.Log("LevelState " + lvlState + " | enemyCnt " + enemyCnt);
        
		// Both conditions are needed. The count can reach zero between situations while more
		// enemies are still due.
		if (lvlState == LevelState.EnemyListEmpty && enemyCnt <= 0) {
			lvlState = LevelState.Won;
			LevelWon ();
		}
        
        Debug.Log("Enemy Cnt " + enemyCnt);
	}

    /* Если мы активируем врага. */
	public void EnemyActivate () {
		enemyCnt++;
	}

	public void EnemyListEmpty() {
		// Only moves on from Started, so a call after a win is ignored.
		if (lvlState == LevelState.Started) {
			lvlState = LevelState.EnemyListEmpty;
		}
	}

	private void LevelWon() {
        Debug.Log("Won");
        // Must run first, so lvl_ptr below already holds the new level's number.
        EnemyManager.Instance.NextLevel ();
        PlayerController.Instance.hp = 0.1f;
		int lvlNum;
		int.TryParse(EnemyManager.Instance.lvl_ptr, out lvlNum);
		if (lvlNum > PlayerPrefs.GetInt("PlayerLvl")) {
			PlayerPrefs.SetInt("PlayerLvl", lvlNum);
		}
        pLvl.gameObject.GetComponent<TextMesh>().text
			= "Lvl: " + lvlNum + " / " + PlayerPrefs.GetInt("PlayerLvl");
        GameController.Instance.pauseMenuWdw.SetActive(true);
        GameController.Instance.pauseTxt.text = "You Rock! Next level: " + lvlNum;
        // Going back to Started lets the next level's EnemyListEmpty and win work again.
        lvlState = LevelState.Started;

        StartCoroutine(hidePauseMsg());
    }

    private IEnumerator hidePauseMsg() {
        yield return new WaitForSeconds(1.5f);
        GameController.Instance.pauseMenuWdw.SetActive(false);
    }
}

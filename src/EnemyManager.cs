using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Xml;

/// <summary>
/// Runs each level as a queue of situation ids from levels.xml. Each situation spawns its enemies
/// in order, reusing pooled objects before instantiating new ones.
/// </summary>
public class EnemyManager : MonoBehaviour {
	
	private float genTime; // время генерации нового чела

    #region Префабы

    public GameObject Lamphead;
	public GameObject Security_;
	public GameObject MonsterHand;

    #endregion

    #region Коллекции * 3
    // 3 коллекции для 3-х видов врагов
    protected List<GameObject> Lamps;	//Лампа
	protected List<GameObject> Securs;	//Чел с хабаздой
	protected List<GameObject> Hands;	//Рука

    #endregion

    #region Ситуации и очередь их прохождения

    // Укомплектованнные ситуации. Ключ - идентификатор ситуации, значание - структура ситуации
    private Dictionary<string, Situation> Situations;
	// Уровни. Ключ - индентификатор уровня, значение - структура уровня
	private Dictionary<string, Level> Levels;	
	// Текущая очередь ситуаций
	private Queue<string> CurQueue;
	// Указатель на текущую ситуацию врагов
	private int enemy_ptr;
	// Указатель на текущую ситуацию
	private string sit_ptr;
    //Указатель на текущий уровень
    public string lvl_ptr;

    #endregion
         
    // Закончен ли текущий уровень
    bool lvlEnded;

	public static EnemyManager Instance { get; private set; }

	void Start () {
		Instance = this;
        lvl_ptr = "1";
		// The start level from GameStart replaces "1". The id must exist in levels.xml, or the
		// lookup throws KeyNotFoundException.
		if (GameStart.Instance) {
			lvl_ptr = GameStart.Instance.startLevel;
		}
		genTime = 0;
		Lamps = new List<GameObject> ();
		Securs = new List<GameObject> ();
		Hands = new List<GameObject> ();
		LoadSituations ();
		LoadLevels ();
		CurQueue = new Queue<string> ();
		LoadCurQueue (Levels[lvl_ptr].sitList);

	}
	
	void Update () {
		if (!lvlEnded) {
			// A null sit_ptr means the next situation must be dequeued. An empty queue ends the
			// level once.
			if (sit_ptr == null) {
				if (CurQueue.Count > 0) {
					sit_ptr = CurQueue.Dequeue();
					enemy_ptr = 0;
				} else {
					lvlEnded = true;
					EventManager.Instance.EnemyListEmpty();
				}
			}
			// Entries with timeline 2 and then 3 start their coroutines at t and t+2. Each
			// coroutine waits its own timeline again, so the enemies appear at t+2 and t+5.
			if (!lvlEnded && genTime < Time.time) {
				if (enemy_ptr < Situations[sit_ptr].EnemyList.Count) {
					EnemyS e = Situations[sit_ptr].EnemyList[enemy_ptr];
					
					genTime = Time.time + e.timeline;
					StartCoroutine(GenerateEnemy(e));
					enemy_ptr++;
					// Clearing sit_ptr lets the next situation be dequeued, but its first enemy
					// still waits for genTime.
					if (enemy_ptr >= Situations[sit_ptr].EnemyList.Count) {
						sit_ptr = null;
						enemy_ptr = 0;
					}
				} else {
					// A situation with no enemies is skipped.
					sit_ptr = null;
					enemy_ptr = 0;
				}
			}
		}
	}

	IEnumerator GenerateEnemy(EnemyS e) {
		// An enemy is counted as soon as it is due, so EventManager waits for it to appear and leave
		// before the level is won.
		EventManager.Instance.EnemyActivate();
		yield return new WaitForSeconds (e.timeline);
		
		List<GameObject> l = null;
		GameObject go = null;
		
		// Type names must be Lamphead, Security or MonsterHand, and they must match the names
		// enemies pass to ReturnEnemy2Pool.
		switch (e.type) {
		case "Lamphead":
			l = Lamps;
			go = Lamphead;
			break;

		case "Security":
			l = Securs;
			go = Security_;
			break;

		case "MonsterHand":
			l = Hands;
			go = MonsterHand;
			break;

		default:
			break;
		}
		
		GameObject enemy = null;
		// The oldest returned enemy is reused first.
		if (l != null && l.Count > 0) {
			enemy = l[0];
			l.RemoveAt(0);
		}
		else {
			enemy = (GameObject)Instantiate (go, new Vector3 (20, -7, 0), Quaternion.identity);
		}
		
		enemy.GetComponent<Enemy> ().Init ();
	}

	/// <summary>
	/// Objects of any other type are not kept for reuse.
	/// </summary>
	public void ReturnEnemy2Pool(string type, GameObject g) {
		switch (type) {
		
		case "Lamphead":
			Lamps.Add (g);
			break;
			
		case "Security":
			Securs.Add (g);
			break;
			
		case "MonsterHand":
			Hands.Add (g);
			break;
			
		default:
			break;
		}
	}
	
	/* Загрузка XML файла с ситуациями.
	 * На выходе - список ситуаций
	 */
	void LoadSituations () {
		Situations = new Dictionary<string, Situation>();
		TextAsset textAsset = Resources.Load("situations") as TextAsset; 

		XmlDocument doc = new XmlDocument ();
		// External entities and DTDs are not resolved.
		doc.XmlResolver = null;
		doc.LoadXml (textAsset.text);
		XmlElement root = doc.DocumentElement;
		XmlNodeList situations = root.ChildNodes;
		foreach (XmlNode sit in situations) {
			// Each situation needs an id, an enemies element, and a name and timeLine per enemy. A
			// duplicate id makes Dictionary.Add throw.
			string id = sit.Attributes ["id"].Value;
			var situation = new Situation ();
			situation.EnemyList = new List<EnemyS>();
			foreach (XmlNode enemy in sit ["enemies"].ChildNodes) {
				var enemyS = new EnemyS();
				
				enemyS.type = enemy ["name"].InnerText;
				// timeLine is written with a dot whatever the system's culture.
				enemyS.timeline = System.Convert.ToSingle(enemy["timeLine"].InnerText, System.Globalization.CultureInfo.InvariantCulture);
				
				situation.EnemyList.Add (enemyS);
			}
			Situations.Add(id, situation);
		}
	}
	
	/* Загрузка XML файла с уровнями.
	 * На выходе - список уровней.
	 */
	void LoadLevels () {
		
		Levels = new Dictionary<string, Level> ();
		TextAsset textAsset = Resources.Load ("levels") as TextAsset;
		
		XmlDocument doc = new XmlDocument ();
		doc.XmlResolver = null;
		doc.LoadXml (textAsset.text);
		XmlElement root = doc.DocumentElement;
		XmlNodeList levels = root.ChildNodes;
		foreach (XmlNode lvl in levels) {
			string id = lvl.Attributes ["id"].Value;
			Level level = new Level ();
			level.sitList = new List<string> ();
			foreach (XmlNode sit in lvl["situations"].ChildNodes) {
				// Situation ids are checked only when Update looks them up.
				level.sitList.Add(sit.InnerText);
			}
			Levels.Add (id, level);
		}
	}
	
	/** Загрузка текущей очереди
	 * На вход - очередь.
	 */ 
	void LoadCurQueue (List<string> queue) {
		foreach (string item in queue) {
			CurQueue.Enqueue(item);
		}
	}

	/** Стартует следующий уровень */
	public void NextLevel() {
		// Acts only after the current level's queue has run out.
		if (lvlEnded) {
			sit_ptr = null;
			enemy_ptr = 0;
            
            int lvlNum;
            // A non-numeric lvl_ptr parses as 0, so the next level becomes "1".
            int.TryParse(lvl_ptr, out lvlNum);
            lvlNum++;
            lvl_ptr = lvlNum.ToString();
			CurQueue = new Queue<string> ();
			// Levels 1 to 15 come from the file in order. After that a random level from 1 to 14
			// is replayed, because the int Random.Range excludes 15, while lvl_ptr keeps counting
			// 16, 17 and so on.
			if (lvlNum <= 15) {
				LoadCurQueue (Levels [lvl_ptr].sitList);
			} else {
				string randomLvl = Random.Range(1, 15).ToString();
				LoadCurQueue (Levels[randomLvl].sitList);
                Debug.Log(randomLvl);
			}
			lvlEnded = false;
		}
	}
}

/*
 * Scrolls a row of background tiles leftward at a speed scaled down by depth and increased by the
 * scene speed. Start fills the screen with tiles placed one after another. It then records
 * spawnPoint, the right end of the row. FixedUpdate moves spawnPoint left by speed each physics
 * step unless paused, so it keeps pace with the tiles. SetNewBg gives a tile a new random sprite
 * and moves it to the current spawnPoint, then pushes spawnPoint right by that tile's width.
 */
using UnityEngine;
using System.Collections.Generic;

public class BackgroundManager : MonoBehaviour {
	public GameObject bgPrefab; // Инстанциируемые бэкграунд

	public GameObject Decale;
	private float spawnPoint; // место спавна бэкграунда
	public float speed;
	public float depth;

	private float screen_width;
	private List<GameObject> bgs;
	private bool paused;

	private float sceneSpeed;

	private Sprite[] sprites;
	public float height;
	public int sortLayer;

	public int decals_shift;
	private int decal_cnt;
	public string sprite_path = "Walls";
	private Sprite[] decals_list;

	void Start () {
		if (decals_shift > 0) {
			decals_list = Resources.LoadAll<Sprite> ("Sprites/Office/Decals");
		}
		sprites = Resources.LoadAll<Sprite>("Sprites/Office/" + sprite_path);

		sceneSpeed = GameObject.Find("SceneManager").GetComponent<Scene>().bgSpeed;
		// Deeper layers move slower: with speed 0.2 and depth 1 the result is 0.1 plus the scene
		// speed. Depth 0 keeps the full value.
		speed = speed / (Mathf.Abs (depth) + 1f) + sceneSpeed;

		bgs = new List<GameObject>();

		float h = Camera.main.orthographicSize;
		screen_width = h * Camera.main.aspect;
		float sum = screen_width;
		float x = -screen_width;
		bool flag = true;
		// sum starts at half the screen width and drops by 12.5 per tile. With a half-width of 10,
		// one tile is placed at x=2.5 and the loop stops. The extra call then places a tile at
		// 27.5 and sets spawnPoint to 40.
		while (flag) {
			AddBg (ref sum, ref x);
			if (sum < 0) {
				flag = false;
			}
		}
		AddBg (ref sum, ref x);
		spawnPoint = x;
	}

	private void AddBg(ref float sum, ref float x) {
		GameObject newBg = (GameObject)Instantiate(bgPrefab, new Vector3 (0, 0, 0), Quaternion.identity);
		newBg.GetComponent<bg> ().bgManager = this;
		int rand_idx = 0;
		if (sprites.Length > 1) {
			rand_idx = Random.Range (0, sprites.Length);
		}
		newBg.GetComponent<SpriteRenderer> ().sprite = sprites [rand_idx];
		newBg.GetComponent<SpriteRenderer> ().sortingOrder = sortLayer;
		bgs.Add (newBg);

		float prefab_width = 12.5f;
		x += prefab_width;
		newBg.transform.position = new Vector3 (x, height, depth);
		// speed is a distance per physics step, so dividing by fixedDeltaTime gives units per
		// second. This matches the amount FixedUpdate takes from spawnPoint.
		newBg.GetComponent<Rigidbody2D> ().velocity = new Vector3 (-speed / Time.fixedDeltaTime, 0, 0);
		x += prefab_width;
		sum -= prefab_width;
	}


	public void SetNewBg(GameObject bg) {
		Vector3 bgPos = bg.transform.position;
		int rand_idx = 0;
		if (sprites.Length > 1) {
			rand_idx = Random.Range (0, sprites.Length);
		}
		bg.GetComponent<SpriteRenderer> ().sprite = sprites [rand_idx];

		Bounds bounds = bg.GetComponent<Renderer> ().bounds;
		float half_width = bounds.size.x/2;
		// Sets the tile's centre half its width past spawnPoint, so its left edge touches the
		// row's end.
		bgPos.x = spawnPoint + half_width;
		spawnPoint += 2 * half_width;
		bg.transform.position = bgPos;
	}

	void FixedUpdate () {
		if (!paused) { 
			spawnPoint -= speed; //грамотно!)
		}
	}

	void OnPauseGame() {
		paused = true;
	}

	void OnResumeGame() {
		paused = false;
	}
}

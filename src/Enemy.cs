/*
 * Base for enemies that are reused from a pool. Awake reads the scene's background speed and runs
 * the subclass hook. Init puts an enemy back at (20, -7) in the Idle state with its collider on.
 * OnLeaveScreen stops the enemy and reports its _name to EventManager. Die plays the Die animation
 * and turns off the collider, or destroys the object if there is no Animator.
 */
using UnityEngine;

public class Enemy : MonoBehaviour {
	
	protected int hp;
	protected bool alive;
	protected Vector3 pos;
	protected Animator anim;

    protected float sceneSpeed;
    protected bool paused;
    
    protected string _name = "default";
    
    protected bool movable = true;

	void Start () {

	}

	void Awake () {
		sceneSpeed = GameObject.Find("SceneManager").GetComponent<Scene>().bgSpeed;
		// Runs before pos is cached, so a subclass can set _name, anim or speed here.
		AwakeAddition();
		pos = transform.position;
	}
	
	protected virtual void AwakeAddition() {
		//virtual method
	}
	
	void OnPauseGame() {
		paused = true;
	}

	void OnResumeGame() {
		paused = false;
	}

    public virtual void Attack() {
        //virtual method
    }
    
    public virtual void DamageAxe() {
        //virtual method
    }
    
    public virtual void DamageClub() {
        //virtual method
    }
    
	private void Move() {
		
	}

	public void Die() {
		if (anim != null) {
			alive = false;
			anim.Play("Die");
			DieAddition();
			GetComponent<BoxCollider2D>().enabled = false;
		} else {
			Destroy(gameObject);
		}
	}
	
	protected virtual void DieAddition() {
	}
	
	public virtual void Init() {
		alive = true;
		movable = true;
		// This is the same point EnemyManager uses when it instantiates a new enemy.
		pos = new Vector3(20f, -7f, 0f);
		transform.position = pos;
		if (anim != null) {
			anim.Play ("Idle");
		}
		
		GetComponent<BoxCollider2D>().enabled = true;
	}

	/// <summary>
	/// _name is the pool key. Names other than Lamphead, Security and MonsterHand fall to the
	/// default case in ReturnEnemy2Pool, so that enemy is never reused.
	/// </summary>
	protected void OnLeaveScreen () {
		alive = false;
		movable = false;
        EventManager.Instance.EnemyLeaveScreen(_name, gameObject);
		}
}

/*
 * Controls the player's swings, block, health and death. HitR and HitL play swing animations and
 * are limited by separate cooldowns. Block and UnBlock set the block flag directly, while
 * TriggerBlock also clears it after two seconds. OnTriggerEnter2D either damages an enemy while
 * the Dude component reports a swing, or costs the player 1 hp. At 0 hp or below, Die hides the
 * player, shows the result and marks the level as lost.
 */
using UnityEngine;
using System.Collections;

public class PlayerController : MonoBehaviour
{
    // Instance method
    public static PlayerController Instance { get; private set; }

    //---------------------------------------

    // Private
    private Animator        anim;
    private Collider2D      handRCollider;
    private Collider2D      handLCollider;
    /// <summary>
    /// Each field holds the Time.time before which another swing on that side is ignored.
    /// </summary>
    private float           rightTime;
    private float           leftTime;
    private Dude            dude;
    /// <summary>
    /// While true, swings are refused and trigger contacts are ignored entirely.
    /// </summary>
    private bool            block = false;

    //--------------------------------------
    // Public

    public double           hp = 0.1f;
    public Animator         anim_head;
    //---------------------------------------

    void Start()
    {
        Instance = this;

        Transform dudeTransform = transform.FindChild("Dude");
        anim = dudeTransform.GetComponent<Animator>();
        anim_head = dudeTransform.transform.FindChild("head1").GetComponent<Animator>();
        dude = dudeTransform.GetComponent<Dude>();
    }
	
    void Update()
    {
    }

    //--------------------------------------
    void Die()
    {
        // Writes the lost state into GameController's UI and sets lvlState to Lost, so the next
        // PauseGame call takes its restart branch.
        GameController.Instance.playerAlive = false;
        GameController.Instance.pauseMenuWdw.SetActive(true); 
        GameController.Instance.pauseTxt.text = "Screwed.";
        GameController.Instance.resultTxt.text = "Result: " + EnemyManager.Instance.lvl_ptr;
        GameController.Instance.bestTxt.text   = "Best: " + PlayerPrefs.GetInt("PlayerLvl");
        EventManager.Instance.lvlState = LevelState.Lost;
        gameObject.SetActive(false);
    }
    //--------------------------------------

    public void HitR()
    {
        if (!block)
        {
            // A swing at Time.time 10 sets rightTime to 10.5. Further HitR calls are ignored until
            // that time has passed.
            if (rightTime < Time.time)
            {
                anim.Play("hitR");
                rightTime = Time.time + 0.5f;
            }
        }
    }
    //--------------------------------------

    public void HitL()
    {
        if (!block)
        {
            if (leftTime < Time.time)
            {
                anim.Play("hitL");
                // The left swing uses a one-second cooldown, twice that of the right swing.
                leftTime = Time.time + 1f;
            }
        }
    }
    //--------------------------------------

    public void TriggerBlock()
    {
        if (!block)
        {
            block = true;
            // Unlike Block, this block clears itself through BlockTimer.
            StartCoroutine(BlockTimer());
        }
    }

    public void Block()
    {
        if (!block)
        {
            block = true;
        }
    }

    public void UnBlock()
    {
        if (block)
        {
            block = false;
        }
    }
    //--------------------------------------

    IEnumerator BlockTimer()
    {
        // WaitForSeconds counts scaled time, so the two seconds do not run down while timeScale is
        // 0.
        yield return new WaitForSeconds(2);
        block = false;
    }

    //--------------------------------------
    void OnTriggerEnter2D(Collider2D other)
    {
        // While blocking, a contact neither damages the enemy nor costs hp.
        if(block) return; // blocked
        
        Enemy enemy = other.GetComponent<Enemy>();
        // A swing hits only an enemy, and its hand side sets the damage type: left is club, right is
        // axe, anything else kills outright.
        if (dude.hitter && enemy != null)
        {
            if (dude.hitL)
            {
                enemy.DamageClub();
            }
            else if (dude.hitR)
            {
                enemy.DamageAxe();
            }
            else
            {
                enemy.Die();
            }
        }
        else
        {
            // Layer 5 is Unity's built-in UI layer, so contacts with UI objects cost no hp.
            if (other.gameObject.layer != 5)
            {
                if (enemy != null) enemy.Attack();
                hp -= 1;
                if(hp <= 0)
                {
                    Die();
                }
                else if (hp <= 20)
                {
                    // Chooses the damage animation from the hp left, rounded up to the next ten.
                    // hp 15 gives ceil(1.5) = 2, so "DamageTo2" plays. hp 7 gives "DamageTo1".
                    int animIndex = (int)System.Math.Ceiling(hp / 10);
                    anim_head.Play("DamageTo" + animIndex); 
                }
            }
        }
    }
}

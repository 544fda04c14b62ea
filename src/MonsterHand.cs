/*
 * Defines a ground enemy that moves 0.1 faster than the scene speed and plays its Spawn animation
 * once it comes within x = 18. It dies to axe or club and does nothing when it attacks.
 */
using UnityEngine;

public class MonsterHand : EnemyGround
{
    //--------------------------------------
    private bool underground = true;
    //--------------------------------------
    void Start()
    {       
        _name = "MonsterHand";
        enabled = true;
        anim = transform.FindChild("MonsterHand").GetComponent<Animator>();
    }	
	//--------------------------------------
    protected override void AwakeAddition()
    {
        speed = sceneSpeed + 0.1f;
    }

    //--------------------------------------
    public override void FixedUpdate()
    {
        base.FixedUpdate();

        // Spawn plays once, on the first physics step that the alive hand is past x = 18.
        if (underground && alive && pos.x < 18f)
        {
            underground = false;
            anim.Play("Spawn");
        }
    }

	//--------------------------------------
    public override void DamageAxe()
    {
        Die();
    }

	//--------------------------------------
    public override void DamageClub()
    {
        Die();
    }

	//--------------------------------------
    public override void Attack()
    {
    }

	//--------------------------------------

    public override void Init()
    {
        base.Init();
        speed = sceneSpeed + 0.1f;
        // Setting underground back to true lets a reinitialised hand play Spawn again.
        underground = true;
    }
}

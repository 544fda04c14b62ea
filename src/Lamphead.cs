/*
 * Defines a ground enemy that moves 0.1 faster than the scene speed and dies when struck by axe or
 * club and when it attacks the player.
 */
using UnityEngine;

public class Lamphead : EnemyGround
{
    //--------------------------------------
    void Start()
    {       
        _name = "Lamphead";
        enabled = true;
        anim = transform.FindChild("lamphead").GetComponent<Animator>();
    }

	//--------------------------------------
    protected override void AwakeAddition()
    {
        speed = sceneSpeed + 0.1f;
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
        Die();
    }

    public override void Init()
    {
        base.Init();
        // Sets speed again after base.Init, so a reinitialised instance keeps the same speed that
        // AwakeAddition gives it.
        speed = sceneSpeed + 0.1f;
    }
}

/*
 * Defines a two-hit ground enemy. The first axe hit drops hp from 2 to 1, plays Pushback and
 * slides it back with its collider off. When the slide ends, the collider returns and the safe and
 * head sprites are hidden. A second axe hit or any club hit kills it. Init restores hp and both
 * sprites for reuse.
 */
using UnityEngine;
using System.Collections;

public class Security_ : EnemyGround
{
    private int push_cnt;
    private BoxCollider2D bxCollider;
    private GameObject safe;
    private GameObject head;
	//--------------------------------------

    void Start()
    {       
        _name = "Security";
        hp = 2;
        enabled = true;
        anim = transform.FindChild("security").GetComponent<Animator>();
        bxCollider = gameObject.GetComponent<BoxCollider2D>();
    }
    //--------------------------------------
    protected override void AwakeAddition()
    {
        speed = sceneSpeed + 0.1f;
        safe = transform.FindChild("security").FindChild("safe").gameObject;
        head = transform.FindChild("security").FindChild("head").gameObject;
    }
//--------------------------------------
    IEnumerator Pushback()
    {
        // Each step moves it 1.1 units. With push_cnt at 22 it takes 22 steps, 24.2 units in all,
        // each step starting a fresh coroutine about 0.01 s after the last.
        pos.x += 1.1f;
        push_cnt--;
        if(push_cnt > 0)
        {
            yield return new WaitForSeconds(0.01f);
            StartCoroutine(Pushback());
        }
        else
        {
            bxCollider.enabled = true;
            safe.renderer.enabled = false;
            head.renderer.enabled = false;
        }
    }
	//--------------------------------------
    public override void DamageAxe()
    {
        if(hp > 1)
        {
            hp--;
            push_cnt = 22;
            StartCoroutine(Pushback());
            anim.Play("Pushback");
            // Turns the collider off so the player's trigger cannot register again while it slides
            // back.
            bxCollider.enabled = false;
        }
        else
        {
            Die();
        }
    }
	//--------------------------------------
    public override void DamageClub()
    {
        Die();
    }
	//--------------------------------------
    public override void Attack()
    {
        anim.Play("Attack");
    }

	//--------------------------------------
    public override void Init()
    {
        base.Init();
        speed = sceneSpeed + 0.1f;
        hp = 2;
        safe.renderer.enabled = true;
        head.renderer.enabled = true;
    }
}

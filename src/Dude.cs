/*
 * Holds three public flags: hitter, hitR and hitL.
 */
using UnityEngine;

public class Dude : MonoBehaviour {

	public bool hitter;
	public bool hitR;
	public bool hitL;

	void Start () {
	
	}
	
	void Update () {
	
	}
}

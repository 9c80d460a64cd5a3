/*
 * On each activation it plays its sound and enables its collider for 0.1 s. During that window
 * every enemy-layer or layer-11 collider entering it takes base_skillDamage[1]; the coroutine
 * disables only the collider, not the object.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;


public class Lucian_W_Explosion : Bullet
{
	void OnEnable()
	{
		SoundManager.PlaySound(Global.SFX, 49);

		speed = 0;

		GetComponent<Collider2D>().enabled = true;

		StartCoroutine(InActive());
	}	

	void OnTriggerEnter2D(Collider2D col)
	{
		if (col.gameObject.layer == p.enemy.gameObject.layer || col.gameObject.layer == 11)
		{
			Player e = col.GetComponent<Player>();

			e.Damaged(p.base_skillDamage[1], Global.Skill_Data[p.C.index][skillNum].AttackType,false, p,false,false);
		}
	}

	IEnumerator InActive()
	{
		yield return new WaitForSeconds(0.1F);

		GetComponent<Collider2D>().enabled = false;		
	}
}

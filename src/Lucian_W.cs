/*
 * Lucian's W bullet flies at speed 50 and explodes on contact with an enemy-layer or layer-11
 * collider. It also explodes once it passes y = 7 for player 0, or y = -7 for the other player.
 * Exploding stops it, hides its sprite and activates the Explosion child, which deals the damage.
 */
using UnityEngine;


public class Lucian_W : Bullet
{
	public GameObject Explosion;

	void OnEnable()
	{		
		// p and e are copied to the explosion only while unset, but champNum and skillNum are
		// overwritten on every enable.
		if (Explosion.GetComponent<Lucian_W_Explosion>().p == null)
		{
			Explosion.GetComponent<Lucian_W_Explosion>().p = p;
		}

		if (Explosion.GetComponent<Lucian_W_Explosion>().e == null)
		{
			Explosion.GetComponent<Lucian_W_Explosion>().e = e;
		}

		Explosion.GetComponent<Lucian_W_Explosion>().champNum = champNum;

		Explosion.GetComponent<Lucian_W_Explosion>().skillNum = skillNum;

		BulletImage.enabled = true;

		speed = 50;
	}

	void FixedUpdate()
	{
		if(p.Player_Index == 0)
		{
			if(transform.position.y > 7.0F)
			{
				Explode();
			}
		}
		else
		{
			if(transform.position.y < -7.0F)
			{
				Explode();
			}
		}
	}

	void OnTriggerEnter2D(Collider2D col)
	{
		if (col.gameObject.layer == p.enemy.gameObject.layer || col.gameObject.layer == 11)
		{
			Explode();	
		}
	}

	void Explode()
	{
		speed = 0;

		BulletImage.enabled = false;

		Explosion.SetActive(true);
	}
}

/*
 * Piercing Ezreal projectile moving at 40 units per second. It keeps flying through targets on the
 * enemy layer or layer 11 and deactivates only after its own 2-second timer. Each contact breaks a
 * shield or deals base_skillDamage[3], reduced by earlier contacts, plus any W-mark detonation. A
 * damaging contact also applies AP item effects, but never on-hit items or crit.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Ezreal_R : Bullet
{
    int nHit = 0;

    void OnEnable()
    {
		// Always uses angle - 90, whichever player cast it.
		transform.rotation = Quaternion.Euler(0, 0, angle - 90);
        nHit = 0;
        StartCoroutine(InActive());
    }

    void Start()
	{
        speed = 40;
    }


    void OnTriggerEnter2D(Collider2D col)
	{
        if (col.gameObject.layer == p.enemy.gameObject.layer || col.gameObject.layer == 11)
        {
            Player _p = col.GetComponent<Player>();
            if (_p.bBanshee)
            {
                _p.Shield_Banshee.SetActive(false);
                _p.bBanshee = false;
            }
            else
            {
                SoundManager.PlaySound(Global.SFX, 17);
                _p.Damaged(CalculateDamage(p.base_skillDamage[3]), Global.Skill_Data[p.C.index][skillNum].AttackType, false, p, false);
                _p.HitEffect(ObjectPool.Pool(_p.Ezreal_R_Hit_Pool, Global.Ezreal_R_Hit), _p.transform.position);
                if (_p.b_Ez_W_Hit > 0)
                {
                    SoundManager.PlaySound(Global.SFX, 14);
                    _p.Damaged(CalculateDamage(p.base_skillDamage[1]), Global.Skill_Data[p.C.index][1].AttackType, false, p, false);
                    _p.b_Ez_W_Hit = 0;
                    _p.Ez_W_Effect.SetActive(false);
                    _p.HitEffect(ObjectPool.Pool(_p.Ezreal_W_Hit_Pool, Global.Ezreal_W_Hit), _p.transform.position);
                    _p.Ez_W_Hit_Effect.SetActive(true);
                }
                p.AP_Item_Passive(_p);
            }
            // Shield breaks count as hits too. nHit starts again at zero on each cast.
            nHit++;
        }
    }

    /// <summary>
    /// Each earlier contact removes 20% of the base. With a base of 300, the first target takes
    /// 300, the second 240 and the third 180. The W-mark bonus is scaled by the same factor.
    /// </summary>
    int CalculateDamage(int dmg)
    {
        dmg = (int)(dmg*(1 - (0.2f * nHit)));
        return dmg;
    }

    IEnumerator InActive()
    {
        yield return new WaitForSeconds(2);
        p = null;
        e = null;
        bShoot = false;
        gameObject.SetActive(false);
    }
}

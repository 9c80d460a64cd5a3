/*
 * Kennen projectile at 50 units per second that hits the enemy layer or layer 11 and stops at its
 * first target. A Banshee shield absorbs it. Otherwise it deals base_skillDamage[0] without crit,
 * applies Kennen's passive to the target, then applies on-hit items with the bolt's bCrit and AP
 * item effects.
 */
using UnityEngine;

public class Kennen_Q : Bullet
{
    void Start()
    {
        speed = 50;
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
                SoundManager.PlaySound(Global.SFX, 24);
                _p.Damaged(CalculateDamage(p.base_skillDamage[0]), Global.Skill_Data[p.C.index][skillNum].AttackType, false, p, true);
                _p.HitEffect(ObjectPool.Pool(_p.Kennen_Skill_Hit_Pool, Global.Kennen_Skill_Hit), _p.transform.position);
                p.GetComponent<Kennen>().Passive(_p);
                p.Item_OnHit(_p, bCrit);
                p.AP_Item_Passive(_p);
            }
            gameObject.SetActive(false);
        }
    }

    int CalculateDamage(int dmg)
    {
        return dmg;
    }

    void OnHit(int itemNum)
    {

    }
}

/*
 * Straight-line Ezreal projectile at 50 units per second that hits the enemy layer or layer 11 and
 * stops at its first target. A Banshee shield only loses its charge. Otherwise the bolt deals
 * base_skillDamage[0] with its crit flag, detonates a W mark for base_skillDamage[1], and applies
 * on-hit and AP item effects. The caster's passive runs in both cases.
 */
using UnityEngine;

public class Ezreal_Q : Bullet
{
    void Start()
    {
        speed = 50;
    }

    void OnTriggerEnter2D(Collider2D col)
    {
        // Any collider on layer 11 is also accepted, and it still needs a Player component.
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
                SoundManager.PlaySound(Global.SFX, 11);
                _p.Damaged(CalculateDamage(p.base_skillDamage[0]), Global.Skill_Data[p.C.index][skillNum].AttackType, bCrit, p, true);
                _p.HitEffect(ObjectPool.Pool(_p.Ezreal_Q_Hit_Pool, Global.Ezreal_Q_Hit), _p.transform.position);
                if (_p.b_Ez_W_Hit > 0)
                {
                    SoundManager.PlaySound(Global.SFX, 14);
                    _p.Damaged(CalculateDamage(p.base_skillDamage[1]), Global.Skill_Data[p.C.index][1].AttackType, false, p, false);
                    _p.b_Ez_W_Hit = 0;
                    _p.Ez_W_Effect.SetActive(false);
                    _p.HitEffect(ObjectPool.Pool(_p.Ezreal_W_Hit_Pool, Global.Ezreal_W_Hit), _p.transform.position);
                    _p.Ez_W_Hit_Effect.SetActive(true);
                }
                p.Item_OnHit(_p, bCrit);
                p.AP_Item_Passive(_p);
            }
            p.GetComponent<Ezreal>().Passive();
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

/*
 * Leblanc projectile at 50 units per second that hits the enemy layer or layer 11 and lays or
 * detonates a sigil. A bolt with bCopy set uses base_skillDamage[3] and the R hit effect;
 * otherwise it uses base_skillDamage[0] and the normal effect. A Banshee shield only absorbs it,
 * and any contact deactivates the bolt.
 */
using UnityEngine;

public class Leblanc_Q : Bullet
{
    public bool bCopy;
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
                SoundManager.PlaySound(Global.SFX, 34);
                if(bCopy)
                {
                    _p.Damaged(CalculateDamage(p.base_skillDamage[3]), Global.Skill_Data[p.C.index][skillNum].AttackType, false, p, true);
                    _p.HitEffect(ObjectPool.Pool(_p.Leblanc_Q_Hit_R_Pool, Global.Leblanc_Q_Hit_R), _p.transform.position);
                }
                else
                {
                    _p.Damaged(CalculateDamage(p.base_skillDamage[0]), Global.Skill_Data[p.C.index][skillNum].AttackType, false, p, true);
                    _p.HitEffect(ObjectPool.Pool(_p.Leblanc_Q_Hit_Pool, Global.Leblanc_Q_Hit), _p.transform.position);
                }
                // A running sigil (f_Leblanc_Q_Time > 0) detonates for extra second_skillDamage at
                // the sigil's position: index 3 if the target's isCopySkill is set, else index 0.
                // The timer is then zeroed. Only a copied bolt lays a new 3.5-second sigil after
                // detonating; on an unmarked target, every bolt lays one.
                if (_p.f_Leblanc_Q_Time > 0)
                {
                    if (_p.isCopySkill)
                    {
                        _p.Damaged(CalculateDamage(p.second_skillDamage[3]), Global.Skill_Data[p.C.index][skillNum].AttackType, false, p, false);
                        _p.HitEffect(ObjectPool.Pool(_p.Leblanc_Q_Hit_R_Pool, Global.Leblanc_Q_Hit_R), _p.Lelanc_Q_Effect.transform.position);
                    }
                    else
                    {
                        _p.Damaged(CalculateDamage(p.second_skillDamage[0]), Global.Skill_Data[p.C.index][skillNum].AttackType, false, p, false);
                        _p.HitEffect(ObjectPool.Pool(_p.Leblanc_Q_Hit_Pool, Global.Leblanc_Q_Hit), _p.Lelanc_Q_Effect.transform.position);
                    }

                    _p.f_Leblanc_Q_Time = 0;
                    if(bCopy) _p.LeblancSigil(3.5f, bCopy);
                }
                else
                {
                    _p.LeblancSigil(3.5f, bCopy);
                }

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

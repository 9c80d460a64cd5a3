/*
 * Homing projectile that flies at 60 units per second toward the caster's enemy, turning each
 * frame. On contact with the enemy layer, it either breaks a Banshee shield or deals
 * base_skillDamage[2]. A damaging hit also detonates any W mark for base_skillDamage[1] and
 * applies on-hit and AP item effects. In both cases it triggers the caster's Ezreal passive and
 * deactivates.
 */
using UnityEngine;

public class Ezreal_E : Bullet
{
    Vector2 dir;

    void Start()
    {
        speed = 60;

        SetAngle();
    }

    void Update()
    {
        transform.position = Vector3.MoveTowards(transform.position, p.enemy.transform.position, Time.deltaTime*speed);
        SetAngle();

        float angle = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg;
        if (p.Player_Index == 0) transform.rotation = Quaternion.Euler(0, 0, angle - 90);
        else if (p.Player_Index == 1) transform.rotation = Quaternion.Euler(0, 0, angle + 90);
    }

    /// <summary>
    /// dir runs from caster p to e, not from the projectile, so the facing follows the two players
    /// rather than the projectile's own path.
    /// </summary>
    void SetAngle()
    {
        dir.x = e.transform.position.x - p.transform.position.x;
        dir.y = e.transform.position.y - p.transform.position.y;
        dir.Normalize();
    }

    void OnTriggerEnter2D(Collider2D col)
    {
        if (col.gameObject.layer == p.enemy.gameObject.layer)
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
                _p.Damaged(CalculateDamage(p.base_skillDamage[2]), Global.Skill_Data[p.C.index][skillNum].AttackType, bCrit, p, true);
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
            // Runs even when the hit only broke a shield.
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

/*
 * Area ultimate that damages what it currently contains every half second while enabled. Trigger
 * enter and exit keep one real enemy in e, one enemy illusion in e_clone and one layer-11 target
 * in c. CheckEnemy hits each of those that is present. OnDisable resets the stacks of referenced
 * targets and stops the loop.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Kennen_R : MonoBehaviour
{
    public int champNum, skillNum;
    public Kennen p;
    public Player e, e_clone, c;

    void OnEnable()
    {
        // Started by name so that OnDisable can stop it with StopCoroutine("CheckEnemy").
        StartCoroutine("CheckEnemy");
    }

    void OnTriggerEnter2D(Collider2D col)
    {
        // Each slot holds one target: a later entry replaces the earlier one, and any exit of the
        // same kind empties the slot.
        if (col.gameObject.layer == p.enemy.gameObject.layer)
        {
            if (col.GetComponent<Player>().bIllusion)
            {
                e_clone = col.GetComponent<Player>();
            }
            else
            {
                e = col.GetComponent<Player>();
            }
        }
        else if (col.gameObject.layer == 11)
        {
            c = col.GetComponent<Player>();
        }
    }
    void OnTriggerExit2D(Collider2D col)
    {
        if (col.gameObject.layer == p.enemy.gameObject.layer)
        {
            if (col.GetComponent<Player>().bIllusion)
            {
                e_clone = null;
            }
            else
            {
                e = null;
            }
        }
        else if (col.gameObject.layer == 11)
        {
            c = null;
        }
    }

    IEnumerator CheckEnemy()
    {
        // The first tick lands right on enable, before any wait, and then one follows every 0.5
        // seconds.
        while (true)
        {
                if (e != null)
                {
                    if (e.bBanshee)
                    {
                        e.Shield_Banshee.SetActive(false);
                        e.bBanshee = false;
                    }
                    else
                    {
                        SoundManager.PlaySound(Global.SFX, 27);
                        // Damage grows by 10% of base per stack already on the target, so a base
                        // of 100 gives 100, 110, 120, 130 on successive ticks, and the int cast
                        // drops fractions. The stack rises after the damage, so Passive runs only
                        // on the first three ticks, while the new stack is 1 to 3.
                        int newAP = p.base_skillDamage[3] + (int)(p.base_skillDamage[3] * 0.1f * e.nKennen_UltimateStack);
                        e.Damaged(newAP, Global.Skill_Data[p.C.index][skillNum].AttackType, false, p, false);
                        e.nKennen_UltimateStack++;
                        p.AP_Item_Passive(e);
                        e.HitEffect(ObjectPool.Pool(e.Kennen_R_Hit_Pool, Global.Kennen_R_Hit), e.transform.position);

                        if (e.nKennen_UltimateStack <= 3)
                            p.Passive(e);
                    }
                }
                if (e_clone != null)
                {
                    if (e_clone.bBanshee)
                    {
                        e_clone.Shield_Banshee.SetActive(false);
                        e_clone.bBanshee = false;
                    }
                    else
                    {
                        SoundManager.PlaySound(Global.SFX, 27);
                        int newAP = p.base_skillDamage[3] + (int)(p.base_skillDamage[3] * 0.1f * e_clone.nKennen_UltimateStack);
                        e_clone.Damaged(newAP, Global.Skill_Data[p.C.index][skillNum].AttackType, false, p, false);
                        e_clone.nKennen_UltimateStack++;
                        p.AP_Item_Passive(e_clone);
                        e_clone.HitEffect(ObjectPool.Pool(e_clone.Kennen_R_Hit_Pool, Global.Kennen_R_Hit), e_clone.transform.position);

                        if (e_clone.nKennen_UltimateStack <= 3)
                            p.Passive(e_clone);
                    }
                }
                // Layer-11 targets skip the Banshee check and take damage on every tick.
                if (c != null)
                {
                    SoundManager.PlaySound(Global.SFX, 27);
                    int newAP = p.base_skillDamage[3] + (int)(p.base_skillDamage[3] * 0.1f * c.nKennen_UltimateStack);
                    c.Damaged(newAP, Global.Skill_Data[p.C.index][skillNum].AttackType, false, p, false);
                    c.nKennen_UltimateStack++;
                    p.AP_Item_Passive(c);
                    c.HitEffect(ObjectPool.Pool(c.Kennen_R_Hit_Pool, Global.Kennen_R_Hit), c.transform.position);

                    if (c.nKennen_UltimateStack <= 3)
                        p.Passive(c);
                }
            yield return new WaitForSeconds(0.5f);
        }
    }

    void OnDisable()
    {
        if (e != null) e.nKennen_UltimateStack = 0;
        if (e_clone != null) e_clone.nKennen_UltimateStack = 0;
        if (c != null) c.nKennen_UltimateStack = 0;
        StopCoroutine("CheckEnemy");
    }
}

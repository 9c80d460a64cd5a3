/*
 * Styles a pooled floating number for damage, healing or gold each time it is enabled, then hides
 * it half a second later. Callers set the flags, Type and Status before enabling. Setting picks
 * one style from those flags, and DeActive clears the style flags before hiding.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DamageLabel : MonoBehaviour {
    public Animator anim;
    public GameObject AD_Critical;
    public GameObject AP_Critical;
    public GameObject Gold;
    public UILabel text;
    public bool bCritical;      // 크리티컬 여부
    public bool bGold;          // 골드 획득 여부
    public bool bHeal;          // 힐 여부
    public bool bMagicDamage;   // 마법 피해 여부
    public bool bTrueDamage;    // 정피 여부
    public int Type;            // 0 : 정방향 , 1 : 반대 방향
    public float Status;

    public void OnEnable() {
        if (anim == null) {
            anim = GetComponent<Animator>();
        }
        Setting();
    }

    public void Setting() {
        AD_Critical.SetActive(false);
        AP_Critical.SetActive(false);
        Gold.SetActive(bGold);
        // Type 1 mirrors both axes, which turns the label upside down and back to front. Any other
        // Type value leaves the scale as it was.
        if (Type == 0) {
            transform.localScale = new Vector3(1, 1, 1);
        } else if (Type == 1) {
            transform.localScale = new Vector3(-1, -1, 1);
        }

        // The branches are tried in order and only the first match applies: a physical critical
        // beats gold, gold beats heal, and heal beats magic. A magic critical reaches its own
        // branch only when gold and heal are unset.
        if (bCritical && !bMagicDamage) {       // AD 크리일 경우
            AD_Critical.SetActive(true);
            text.text = Status.ToString();
            // Physical criticals use a gradient from yellow at the top to orange at the bottom.
            text.color = new Color(255 / 255f, 195 / 255f, 0 / 255f);
            text.applyGradient = true;
            text.gradientBottom = new Color(255 / 255f, 100 / 255f, 0 / 255f);
            if (Type == 0) {
                // Critical and gold labels are drawn at 1.5 times size, keeping the mirroring sign
                // set by Type.
                transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
            } else if (Type == 1) {
                transform.localScale = new Vector3(-1.5f, -1.5f, 1.5f);
            }
        } else if (bGold) {                     // 골드 몬스터 처치
            text.text = "+" + Status;
            text.color = new Color(255 / 255f, 230 / 255f, 0 / 255f);
            text.applyGradient = false;
            if (Type == 0) {
                transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
            } else if (Type == 1) {
                transform.localScale = new Vector3(-1.5f, -1.5f, 1.5f);
            }
            // Gold and magic labels are moved one unit above the spot where they were placed.
            transform.position = new Vector3(transform.position.x, transform.position.y + 1, transform.position.z);
        } else if (bHeal) {                     // 힐
            text.text = "+" + Status;
            text.color = new Color(0 / 255f, 255 / 255f, 50 / 255f);
            text.applyGradient = false;
        } else if (bMagicDamage && !bCritical) {                 // 마법 데미지 일때
            text.text = Status.ToString();
            text.color = new Color(160 / 255f, 70 / 255f, 255 / 255f);
            text.applyGradient = false;
            transform.position = new Vector3(transform.position.x, transform.position.y + 1, transform.position.z);
        } else if (bMagicDamage && bCritical) {                 // 마법 데미지 일때
            AP_Critical.SetActive(true);
            text.text = Status.ToString();
            text.color = new Color(160 / 255f, 70 / 255f, 255 / 255f);
            text.applyGradient = false;
            transform.position = new Vector3(transform.position.x, transform.position.y + 1, transform.position.z);
            if (Type == 0) {
                transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
            } else if (Type == 1) {
                transform.localScale = new Vector3(-1.5f, -1.5f, 1.5f);
            }
        } else {                                // AD 데미지 일때
            text.text = Status.ToString();
            text.color = new Color(255 / 255f, 0 / 255f, 0 / 255f);
            text.applyGradient = false;
        }

        // True damage keeps the size and icon of the chosen branch but always turns the text
        // white.
        if (bTrueDamage) {
            text.color = Color.white;
        }

        StartCoroutine(DeActive());
    }

    /// <summary>
    /// Clears the four style flags but leaves bTrueDamage, Type and Status as they were.
    /// Deactivating the object means the next SetActive(true) runs OnEnable and Setting again.
    /// </summary>
    IEnumerator DeActive() {
        yield return new WaitForSeconds(0.5f);
        bCritical = false;
        bGold = false;
        bHeal = false;
        bMagicDamage = false;
        gameObject.SetActive(false);
    }
}

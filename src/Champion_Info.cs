using UnityEngine;

/// <summary>
/// Champion detail popup; the index selects the illustration, the name and the base stats.
/// </summary>
public class Champion_Info : MonoBehaviour {
    public int index;           // 챔피언 목록 번호.
    public Sprite[] illust_sprite;

    public UI2DSprite illust;       // 챔피언 일러스트
    public UILabel txt_Name;        // 챔피언 이름
    public UILabel txt_Level;       // 숙련도 레벨
    public UISprite img_tier;       // 경험치 티어 단계
    public UISprite exp_guage;      // 경험치 게이지
    public UISprite attack_guage;   // 공격력 게이지
    public UISprite hp_guage;       // 체력 게이지
    public UISprite range_guage;    // 사정거리 게이지

    float maxAttack = 34;
    float maxHP = 150;

    private void OnEnable() {
        illust.sprite2D = illust_sprite[index];
        txt_Name.text = Global.ChampName[index].text;
        txt_Level.text = "Lv." + Global.MySelectedChampion.level;
        img_tier.spriteName = "Mastery_" + Global.MySelectedChampion.level;

        // Assumes CheckNeedEXP is not zero; the gauge fill is the current exp divided by the exp
        // needed.
        exp_guage.fillAmount = (float)Global.MySelectedChampion.exp / (float)Global.MySelectedChampion.CheckNeedEXP();
        // Gauges are scaled against fixed maximums: 34 attack, 150 hp and 20 range fill them completely.
        attack_guage.fillAmount = Global.Champion_Base[index].ad / maxAttack;
        hp_guage.fillAmount = Global.Champion_Base[index].hp / maxHP;
        range_guage.fillAmount = Global.Champion_Base[index].range / 20f;
    }

    // 인포화면 나갈때 실행되는 함수
    public void CloseInfo() {
        UIManager.uiManager.PopupClose(gameObject);
        UIManager.uiManager.bOpenCharacterList = true;                          // 챔피언 리스트 표시 활성화.
        UIManager.uiManager.CharacterScroll.enabled = true;                     // 스크롤 기능의 제어
        UIManager.uiManager.ListArrow_R.SetActive(true);                        // 화살표의 표시.   
        UIManager.uiManager.ListArrow_L.SetActive(true);
        UIManager.uiManager.btn_ListClose.SetActive(true);
        for (int i = 0; i < UIManager.uiManager.CharacterList.Count; i++) {     // 챔피언 리스트 켜주기.
            UIManager.uiManager.CharacterList[i].gameObject.SetActive(true);
        }
    }
}

using UnityEngine;

/// <summary>
/// Slot in the equipment item list that shows level, card progress and whether an upgrade is
/// possible.
/// </summary>
public class Equip_ItemList_Slot : MonoBehaviour {
    public int listIndex;                   // 리스트 번호
    public EquipmentUI equip_ui;            // UI 이용하기 위함.
    public ItemData item;                   // 아이템 데이터
    public UISprite img_Item;               // 아이템 이미지
    public UISprite img_Grade;              // 아이템 등급 이미지
    public GameObject img_Selected;         // 선택 유무 이미지
    public UISprite img_cardGuage;          // 카드 게이지
    public GameObject img_level;            // 레벨 배경
    public UILabel txt_Level;               // 아이템 레벨 텍스트
    public UILabel txt_Card;                // 아이템 카드 수량 텍스트
    public UILabel txt_price;               // 업그레이드 가격
    public GameObject Alarm_UpAvailable;    // 업그레이드 가능 알림.
    public bool isAvailable;                // 업그레이드 가능한지 체크 여부
    public bool bSelected;                  // 선택되었는지 체크.
    int item_level;
    int item_card;

    // Start is called before the first frame update
    void Start() {
        Setting();
    }

    public void Setting() {
        txt_price.text = item.price.ToString();
        item_level = Global.GetMyItemListInfo(item.type)[item.index].level;               // 시스템의 리스트 가져오기
        item_card = Global.GetMyItemListInfo(item.type)[item.index].currentCard;

        // An upgrade is available only when there are enough cards and enough currency for the
        // price.
        if (item_card >= item.CheckNeedEXP() && Global.pData.ip >= item.SetUpgradePrice()) {    // 카드량이 충족 되었는지 다시 체크
            isAvailable = true;
        } else {
            isAvailable = false;
        }
        Alarm_UpAvailable.SetActive(isAvailable);                                                // 업그레이드 가능하도록 경고.
        img_Item.spriteName = item.type + "_" + item.index;
        // Items at level 0 show a faded grade icon and no level badge.
        if (item_level > 0) {
            img_level.gameObject.SetActive(true);
            txt_Level.text = item_level.ToString();
            img_Grade.GetComponent<UISprite>().alpha = 1;
        } else {
            img_level.gameObject.SetActive(false);
            img_Grade.GetComponent<UISprite>().alpha = 0.5f;
        }
        txt_Card.text = item_card + "/" + item.CheckNeedEXP();
        // Assumes CheckNeedEXP is not zero.
        img_cardGuage.fillAmount = (float)item_card / (float)item.CheckNeedEXP();
    }
    public void OnClick() {
        // Clicking the item already selected does nothing, so the info scroll position is kept.
        if(equip_ui.Selected_Item == item) {
            return;
        }
        for (int i = 0; i < equip_ui.listItem.Count; i++) {                 // 선택 효과 제거
            equip_ui.listItem[i].bSelected = false;
            equip_ui.listItem[i].img_Selected.SetActive(equip_ui.listItem[i].bSelected);
        }
        bSelected = true;                   // 선택 효과 적용
        img_Selected.SetActive(bSelected);
        equip_ui.ResetInfoScroll();         // 정보창 위치 초기화
        equip_ui.Selected_Item = item;      // 선택 리스트 적용
        equip_ui.SetSelectedItemInfo();     // 정보창 표시.
    }
}

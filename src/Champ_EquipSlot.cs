/*
 * Draws one equipment slot of the selected champion and handles clicks on it. An empty slot is
 * dimmed, and clicking it opens the shop tab if that tab is not already showing. A filled slot
 * shows the item's sprite and owned level. Clicking a filled slot unequips the item: it returns
 * the item's price through GetIP, refreshes the champion and its status panel, then redraws the
 * slot.
 */
using UnityEngine;


public class Champ_EquipSlot : MonoBehaviour
{
	public int index;
	public ItemData item;
	public bool bEmpty;
	public UISprite img_Item;
	public GameObject Empty;
	public GameObject ItemSlot;

	public UILabel txt_Level;
	int level;

	void Start()
	{
		Setting();
	}

	public void Setting()
	{
		if(item == null)
		{
			Empty.GetComponent<UISprite>().alpha = 0.7F;

			bEmpty = true;
		}
		else
		{
			Empty.GetComponent<UISprite>().alpha = 1;

			// The level is read from the player's owned item list for item.type at item.index, not
			// from the ItemData itself.
			level = Global.GetMyItemListInfo(item.type)[item.index].level;

			bEmpty = false;
		}

		ItemSlot.SetActive(!bEmpty);

		if (!bEmpty)
		{
			//아이템 사진 표시
			img_Item.spriteName = item.type + "_" + item.index;

			//아이템 레벨 표시
			txt_Level.text = level.ToString();
		}
	}

	public void OnClick()
	{
		//아이템이 없으면 아이템 상점 UI로 연결
		if(bEmpty)
		{
			if(UIManager.uiManager.MainUI[1].activeInHierarchy == false)
			{
				//상점UI가 꺼져 있을 경우에만 켜기
				UIManager.uiManager.MainMenu(UIManager.uiManager.Tabs[1]);
			}
		}
		//아이템이 있으면 아이템 장착 해제
		else
		{
			SoundManager.PlaySound(Global.SFX, 56);

			Global.pData.GetIP(item.price);

			item = null;

			// The equip entry is replaced with a new Item before SetMyChampion runs, and
			// MyChampion is then handed to the info panel for the status recheck.
			Global.MySelectedChampion.equip[index] = new Item();

			Global.SetMyChampion();

			UIManager.uiManager.c_info.champ = Global.MyChampion;

			UIManager.uiManager.c_info.CheckChampionStatus();

			// Rerunning Setting with item now null switches the slot to its dimmed empty state.
			Setting();
		}
	}
}

/*
 * Shop screen. Four box buttons open the item panel with a box tier. Four slots from the player's
 * shop list can each be bought once with IP. SettingItemList works out each slot's price into the
 * price array and draws its name, icon and sold-out state. BuyItem reads that array, so it depends
 * on SettingItemList having run, which OnEnable ensures. A purchase spends IP, marks the slot
 * sold, adds five cards to the matching skill or item, redraws, refreshes alarms and saves.
 */
using UnityEngine;
using GoogleMobileAds.Api;
using System;

public class Shop : MonoBehaviour
{
    public UILabel txt_BoxShopTitle;
    public UILabel txt_ItemShopTitle;
    public UILabel[] txt_BoxName;

    public UISprite[] img_ItemList;
    public UILabel[] txt_ItemListName;
    public UIButton[] btn_ItemList;
    public UILabel[] txt_ItemListPrice;

    public UILabel txt_GetFreeRP;
    public UILabel txt_GetFreeBE;

    public UILabel txt_refreshTimer;

    /// <summary>
    /// Filled by SettingItemList. It has four entries, so the slot arrays must not be longer than
    /// four.
    /// </summary>
    int[] price = new int[4];

    void Start()
    {
        txt_GetFreeRP.text = Global.Strings[7].text;
        txt_GetFreeBE.text = Global.Strings[81].text;
        txt_BoxShopTitle.text = Global.Strings[79].text;
        txt_ItemShopTitle.text = Global.Strings[80].text;
        for (int i = 0; i < txt_BoxName.Length; i++)
        {
            // Box names start at entry 2 of the table, matching the tiers 2 to 5 that OpenBox
            // sends.
            txt_BoxName[i].text = Global.BoxName[i+2].text;
        }
    }

    public void OnEnable()
    {
        SettingItemList();
    }

    void Update()
    {
        // refreshShopList is read as TimeSpan ticks, and only its minutes and seconds are shown.
        System.TimeSpan timeSpan = System.TimeSpan.FromTicks(Global.pData.refreshShopList);
        txt_refreshTimer.text = string.Format("{0:D2}:{1:D2}", timeSpan.Minutes, timeSpan.Seconds) + Global.Strings[55].text;
    }

    public void OpenBox(GameObject pressed)
    {
        int index = 0;
        // Button names map to box tiers 2 through 5; any other name leaves the tier at 0.
        switch(pressed.name)
        {
            case "HextechBox_1":
                index = 2;
                break;
            case "HextechBox_2":
                index = 3;
                break;
            case "HextechBox_3":
                index = 4;
                break;
            case "HextechBox_4":
                index = 5;
                break;
        }

        UIManager.uiManager.GetItem_Panel.GetComponent<GetItemPanel>().bAD = false;
        UIManager.uiManager.GetItem_Panel.GetComponent<GetItemPanel>().bShop = true;
        UIManager.uiManager.GetItem_Panel.GetComponent<GetItemPanel>().boxTier = index;
        Global.OpenUI(UIManager.uiManager.GetItem_Panel);
    }

    public void SettingItemList()
    {
        for (int i = 0; i < img_ItemList.Length; i++)
        {
            if (Global.pData.ShopList[i].bSkill)
            {
                // Skill cards cost five times their listed price; for example, a listed 40 becomes
                // 200. Skill names are stored four per type, so type 2, index 1 reads entry 9.
                price[i] = Global.pData.ShopList[i].price * 5;
                img_ItemList[i].spriteName = "skill_" + Global.pData.ShopList[i].type + "_" + Global.pData.ShopList[i].index;
                txt_ItemListName[i].text = Global.SkillName[(Global.pData.ShopList[i].type * 4) + Global.pData.ShopList[i].index].text;
            }
            else
            {
                price[i] = Global.pData.ShopList[i].price;
                img_ItemList[i].spriteName = Global.pData.ShopList[i].type + "_" + Global.pData.ShopList[i].index;
                // Item data is looked up by type first, then by index within that type.
                txt_ItemListName[i].text = Global.Item_Data[Global.pData.ShopList[i].type][Global.pData.ShopList[i].index].name;
            }

            if (Global.pData.ShopList[i].bSoldout)
            {
                btn_ItemList[i].enabled = false;
                btn_ItemList[i].GetComponent<UIButtonScale>().enabled = false;
                btn_ItemList[i].GetComponent<UISprite>().alpha = 0.5f;
                txt_ItemListPrice[i].text = Global.Strings[56].text;
            }
            else
            {
                btn_ItemList[i].enabled = true;
                btn_ItemList[i].GetComponent<UIButtonScale>().enabled = true;
                btn_ItemList[i].GetComponent<UISprite>().alpha = 1;
                txt_ItemListPrice[i].text = price[i].ToString();
            }
        }
    }

    public void BuyItem(GameObject pressed)
    {
        int index = 0;
        // Button names "0" to "3" give the slot; any other name falls back to slot 0.
        switch (pressed.name)
        {
            case "0":
                index = 0;
                break;
            case "1":
                index = 1;
                break;
            case "2":
                index = 2;
                break;
            case "3":
                index = 3;
                break;
        }

        // The check uses the cached price, so a skill slot listed at 40 needs 200 IP.
        if(Global.pData.ip >= price[index])
        {
            SoundManager.PlaySound(Global.SFX, 1);
            Global.pData.UseIP(price[index]);
            Global.pData.ShopList[index].bSoldout = true;

            if(Global.pData.ShopList[index].bSkill)
            {
                // Skill cards go to every owned champion whose index equals the slot's type.
                for(int i = 0; i < Global.pData.Champs.Count; i++)
                {
                    if(Global.pData.ShopList[index].type == Global.pData.Champs[i].index)
                    {
                        Global.pData.Champs[i].GetCard(Global.pData.ShopList[index].index, 5);
                    }
                }
            }
            else
            {
                // Item types 0 to 3 select the owned list that gains five cards; other types add
                // no cards.
                switch(Global.pData.ShopList[index].type)
                {
                    case 0:
                        Global.pData.Items_AD[Global.pData.ShopList[index].index].currentCard += 5;
                        break;
                    case 1:
                        Global.pData.Items_AP[Global.pData.ShopList[index].index].currentCard += 5;
                        break;
                    case 2:
                        Global.pData.Items_Armors[Global.pData.ShopList[index].index].currentCard += 5;
                        break;
                    case 3:
                        Global.pData.Items_Acc[Global.pData.ShopList[index].index].currentCard += 5;
                        break;
                }
            }

            // After the purchase, the list is redrawn, alarms and the item guide are refreshed,
            // and the data is saved.
            SettingItemList();
            UIManager.uiManager.CheckAlarm();
            UIManager.uiManager.CheckItemGuide();
            PlayerData.Save();
        }
        else
        {
            SoundManager.PlaySound(Global.SFX, 6);
            Global.SetNoticeAlarm(Global.Strings[26].text);
        }
    }

    public void GetIP_AD()
    {
        // Hands off to the shared ads object to show a rewarded ad.
        Global.ads.ShowReward(4);
    }
}

using UnityEngine;

/// <summary>
/// The box panel of the lobby. RewardBox.OpenBox (a slot box: index and tier), Shop.OpenBox (bShop,
/// tiers 2 to 5, paid in RP) and Global.OpenBox (bAD, free) fill it and open it. A slot box whose
/// timer still runs shows the time left and a button that cuts it by an ad; otherwise the open
/// button gives the box: item cards, and skill cards for an owned champion, by tier.
/// </summary>
public class GetItemPanel : MonoBehaviour
{
    public bool bAD;
    public bool bShop;
    public int index;
    public int boxTier;

    public UILabel txt_BoxName;
    public UISprite img_Box;
    public UILabel txt_Info;
    public GameObject btn_Open;
    public UILabel txt_Open;
    public GameObject btn_ReduceTime;
    public UILabel txt_ReduceTime;

    bool bOpened;

    // Per box tier 0 to 5: how many different item cards, how many of each, and the skill cards.
    static readonly int[] cardKinds = { 2, 3, 3, 4, 4, 5 };
    static readonly int[] cardAmount = { 2, 3, 5, 8, 12, 20 };
    static readonly int[] skillCards = { 0, 1, 2, 3, 5, 8 };
    // RP price of the shop boxes, by tier (the shop sells tiers 2 to 5).
    static readonly int[] boxPrice = { 0, 0, 5, 15, 30, 60 };

    void OnEnable()
    {
        bOpened = false;
        SetButton();
    }

    void OnDisable()
    {
        // Shop.OpenBox and Global.OpenBox set their own flag but RewardBox.OpenBox does not, so the
        // flags are cleared when the panel closes.
        bAD = false;
        bShop = false;
    }

    void Update()
    {
        if (!bOpened && !bAD && !bShop && !Global.pData.boxSlot[index].bEmpty)
        {
            if (Global.pData.boxSlot[index].remainTime > 0)
            {
                ShowRemainTime();
            }
            else if (btn_ReduceTime.activeSelf)
            {
                // The slot timer ran out while the panel was open.
                SetButton();
            }
        }
    }

    bool IsWaiting()
    {
        return !bAD && !bShop && Global.pData.boxSlot[index].remainTime > 0;
    }

    /// <summary>
    /// Draws the buttons for the box as it is now; Ads calls it again after an ad cut the timer.
    /// </summary>
    public void SetButton()
    {
        txt_BoxName.text = Global.BoxName[boxTier].text;
        img_Box.spriteName = "box_" + boxTier;

        if (bOpened)
        {
            btn_Open.SetActive(false);
            btn_ReduceTime.SetActive(false);
            return;
        }

        if (IsWaiting())
        {
            btn_Open.SetActive(false);
            btn_ReduceTime.SetActive(true);
            txt_ReduceTime.text = Global.Strings[18].text;
            ShowRemainTime();
        }
        else
        {
            btn_ReduceTime.SetActive(false);
            btn_Open.SetActive(true);
            if (bShop && !bAD)
            {
                txt_Open.text = Global.Strings[78].text;
                txt_Info.text = boxPrice[boxTier] + " RP";
            }
            else
            {
                txt_Open.text = Global.Strings[16].text;
                txt_Info.text = string.Empty;
                if (!bAD)
                {
                    // An ad can take the timer past zero, which Global's countdown skips.
                    UIManager.uiManager.RewardBox[index].BoxSetting();
                }
            }
        }
    }

    void ShowRemainTime()
    {
        // remainTime is in ticks; hours are shown in full, so a 4 hour box reads 04:00:00.
        System.TimeSpan timeSpan = System.TimeSpan.FromTicks(Global.pData.boxSlot[index].remainTime);
        txt_Info.text = Global.Strings[17].text + "\n" + string.Format("{0:D2}:{1:D2}:{2:D2}", (int)timeSpan.TotalHours, timeSpan.Minutes, timeSpan.Seconds);
    }

    //광고 시청으로 대기시간 감소
    public void ReduceTime()
    {
        SoundManager.PlaySound(Global.SFX, (int)SoundManager.SoundsUI.Button);
        Global.nReduceCooltimeBoxIndex = index;
        Global.ads.ShowReward(1);
    }

    //상자 열기
    public void OpenBox()
    {
        if (bShop && !bAD)
        {
            if (Global.pData.rp < boxPrice[boxTier])
            {
                SoundManager.PlaySound(Global.SFX, (int)SoundManager.SoundsUI.Alert);
                Global.SetNoticeAlarm(Global.Strings[20].text);
                return;
            }
            Global.pData.rp -= boxPrice[boxTier];
        }

        GiveBox();
    }

    void GiveBox()
    {
        SoundManager.PlaySound(Global.SFX, 3);
        System.Text.StringBuilder result = new System.Text.StringBuilder();

        //아이템 카드
        for (int i = 0; i < cardKinds[boxTier]; i++)
        {
            int type = Random.Range(0, 4);
            Item[] items = Global.GetMyItemListInfo(type);
            int item = Random.Range(0, items.Length);
            items[item].currentCard += cardAmount[boxTier];
            result.AppendLine(Global.Item_Data[type][item].name + " x" + cardAmount[boxTier]);
        }

        //스킬 카드 (보유 챔피언)
        if (skillCards[boxTier] > 0)
        {
            ChampionInfo champ = Global.pData.Champs[Random.Range(0, Global.pData.Champs.Count)];
            int skill = Random.Range(0, 4);
            champ.GetCard(skill, skillCards[boxTier]);
            result.AppendLine(Global.ChampName[champ.index].text + " " + Global.SkillName[(champ.index * 4) + skill].text + " x" + skillCards[boxTier]);
        }

        //슬롯 비우기
        if (!bAD && !bShop)
        {
            Global.pData.boxSlot[index].bEmpty = true;
            Global.pData.boxSlot[index].remainTime = 0;
        }

        bOpened = true;
        PlayerData.Save();

        UIManager.uiManager.CheckGoods();
        for (int i = 0; i < Global.pData.boxSlot.Length; i++)
        {
            UIManager.uiManager.RewardBox[i].BoxSetting();
        }
        UIManager.uiManager.CheckAlarm();
        UIManager.uiManager.CheckItemGuide();

        SetButton();
        txt_Info.text = result.ToString().TrimEnd();
    }

    public void Close()
    {
        SoundManager.PlaySound(Global.SFX, (int)SoundManager.SoundsUI.Cancel);
        Global.ClosePopup(gameObject);
    }
}

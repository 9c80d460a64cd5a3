/*
 * Shows one saved reward-box slot, chosen by index. A filled slot is clickable, shows its tier
 * sprite and raises an alarm once its timer reaches zero. An empty slot is dimmed, blacked out and
 * labeled. OpenBox hands the slot index and tier to the item panel and opens it.
 */
using UnityEngine;

public class RewardBox : MonoBehaviour
{
    public int index;
    public UILabel OpenText;
    public UISprite img_box;
    public UILabel txt_State;
    public GameObject Alarm;
    public bool bAvailable;

    public void BoxSetting()
    {
        if(!Global.pData.boxSlot[index].bEmpty)
        {
            GetComponent<UIButton>().enabled = true;
            GetComponent<UISprite>().alpha = 1;
            img_box.color = Color.white;
            txt_State.gameObject.SetActive(false);

            // A ready box gets the open label and the alarm. A box still counting down only hides
            // the alarm and leaves OpenText unchanged.
            if(Global.pData.boxSlot[index].remainTime <= 0)
            {
                OpenText.text = Global.Strings[16].text;
                Alarm.SetActive(true);
            }
            else
            {
                Alarm.SetActive(false);
            }

            img_box.spriteName = "box_" + Global.pData.boxSlot[index].tier;
        }
        else
        {
            // Disabling the button and halving the alpha make the empty slot unclickable and look
            // inactive.
            Alarm.SetActive(false);
            GetComponent<UIButton>().enabled = false;
            GetComponent<UISprite>().alpha = 0.5f;
            img_box.spriteName = "box_0";
            img_box.color = Color.black;
            txt_State.gameObject.SetActive(true);
            txt_State.text = Global.Strings[15].text;
            OpenText.text = string.Empty;
        }
    }

    public void OpenBox()
    {
        // Empty slots are ignored even if the click still arrives.
        if (!Global.pData.boxSlot[index].bEmpty)
        {
            // The item panel is configured before it opens: bAD is cleared, and the slot index and
            // box tier are set.
            UIManager.uiManager.GetItem_Panel.GetComponent<GetItemPanel>().bAD = false;
            UIManager.uiManager.GetItem_Panel.GetComponent<GetItemPanel>().index = index;
            UIManager.uiManager.GetItem_Panel.GetComponent<GetItemPanel>().boxTier = Global.pData.boxSlot[index].tier;
            Global.OpenUI(UIManager.uiManager.GetItem_Panel);
        }
    }
}

using UnityEngine;

public class ScrollingSelect : MonoBehaviour
{
    private SelectScroll_Object selected;
    public UILabel txt_CharacterPrice;

    private void OnTriggerEnter2D(Collider2D col)
    {
        // Only colliders that carry a list entry count, and the last one entered stays selected.
        if (col.GetComponent<SelectScroll_Object>() != null)
        {
            selected = col.GetComponent<SelectScroll_Object>();
            UIManager.nSelectChampion = selected.index;
            CheckButtonState();
        }
    }

    public void CheckButtonState()
    {
        txt_CharacterPrice.text = Global.Champion_Base[selected.index].price.ToString();
        // All buttons are hidden first so that exactly one is shown. Slot 1 is for the currently
        // equipped champion, slot 0 for one that is owned but not equipped, and slot 2 for one
        // that is not owned.
        for (int i = 0; i < UIManager.uiManager.CharacterListButton.Length; i++)
        {
            UIManager.uiManager.CharacterListButton[i].SetActive(false);
        }

        if (selected.index == Global.pData.selected_champ)
            UIManager.uiManager.CharacterListButton[1].SetActive(true);
        else if (Global.pData.CheckOwnChampion(UIManager.nSelectChampion))
            UIManager.uiManager.CharacterListButton[0].SetActive(true);
        else
            UIManager.uiManager.CharacterListButton[2].SetActive(true);
    }
}

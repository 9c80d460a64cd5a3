/*
 * Holds references for a spell selection view; enabling it does nothing.
 */
using UnityEngine;

public class SelectSpell : MonoBehaviour
{
    public Transform[] Buttons;
    public GameObject SelectEffect;

    public UILabel Description;
    public UILabel SpellName;
    public UISprite SpellImage;

    private void OnEnable()
    {
    }
}

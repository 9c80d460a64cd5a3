/// <summary>
/// An owned item (PlayerData.Items_AD and the other lists: one per item of that type, level 0
/// while not yet unlocked) or an equip slot of a ChampionInfo. An equip slot holds the same
/// object as the owned list, so an upgrade shows on every champion wearing it. new Item() is an
/// empty slot.
/// </summary>
[System.Serializable]
public class Item
{
    /// <summary>
    /// 999 marks an empty slot.
    /// </summary>
    public int index = 999;
    public int type;
    public int level;
    public int currentCard;
}

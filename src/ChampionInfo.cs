/// <summary>
/// One owned champion's progress in the save (PlayerData.Champs): mastery level and EXP, the
/// opponent rating of farming mode, the six equip slots and the four skills' levels and cards.
/// </summary>
[System.Serializable]
public class ChampionInfo
{
    public int index;
    public int level;
    public int exp;
    public int farming_mmr;

    /// <summary>
    /// Six slots; index 999 marks an empty one. A filled slot is the owned Item itself.
    /// </summary>
    public Item[] equip;
    public int[] skill_levels;
    public int[] skill_Cards;

    public ChampionInfo(int index)
    {
        this.index = index;
        level = 1;
        exp = 0;
        // The same rule GameEngine uses after a farming win, without the random spread.
        farming_mmr = 1000 + level * 100;

        equip = new Item[6];
        for (int i = 0; i < equip.Length; i++)
            equip[i] = new Item();

        skill_levels = new int[] { 1, 1, 1, 1 };
        skill_Cards = new int[4];
    }

    //경험치 획득
    public void GetEXP(int amount)
    {
        exp += amount;
        int before = level;

        // What is left over after a level-up counts toward the next one.
        while (exp >= CheckNeedEXP())
        {
            exp -= CheckNeedEXP();
            level++;
        }

        // The champion that fights is a copy of the selected one, so it is made again.
        if (level > before && this == Global.MySelectedChampion)
            Global.SetMyChampion();
    }

    //다음 레벨까지 필요한 경험치
    public int CheckNeedEXP()
    {
        // 100 at level 1, 50 more each level; a match gives 30 or more.
        return 50 + level * 50;
    }

    //스킬 카드 획득
    public void GetCard(int skill, int amount)
    {
        skill_Cards[skill] += amount;
    }

    //스킬 강화에 필요한 카드 수
    public int CheckNeedSkillCards(int skill)
    {
        // 5 cards a level, twice as many for the ultimate (skill 3).
        int need = skill_levels[skill] * 5;
        if (skill == 3)
            need *= 2;
        return need;
    }

    //장착 아이템이 하나도 없는지
    public bool CheckEquipItem_AllEmpty()
    {
        for (int i = 0; i < equip.Length; i++)
        {
            if (equip[i].index != 999)
                return false;
        }
        return true;
    }
}

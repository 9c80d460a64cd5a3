using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One line of text from the data files under Resources/Data. Load reads "Data/&lt;name&gt;_ko" or
/// "Data/&lt;name&gt;_en": a header line, then one "index&lt;TAB&gt;text" a line, where "\n" in the
/// text is a line break. The list is indexed by that number, so Strings[1] is the line "1".
/// </summary>
public class StringData
{
    public string text;

    /// <summary>
    /// name is one of Strings, ChampName, BoxName, SkillName, RecommendGame, RecommendDescript;
    /// language 0 is Korean and 1 English. Numbers before the first line's (Strings starts at 1)
    /// give empty entries.
    /// </summary>
    public static List<StringData> Load(string name, int language)
    {
        List<StringData> list = new List<StringData>();
        string path = "Data/" + name + (language == 1 ? "_en" : "_ko");

        List<string[]> rows = ReadRows(path);
        for (int i = 0; i < rows.Count; i++)
        {
            int index = int.Parse(rows[i][0]);
            while (list.Count <= index)
            {
                StringData empty = new StringData();
                empty.text = string.Empty;
                list.Add(empty);
            }
            list[index].text = rows[i][1].Replace("\\n", "\n");
        }

        return list;
    }

    /// <summary>
    /// The rows of a tab separated text asset, without its header line and blank lines. The data
    /// loaders of Champion, Skill and ItemData read their tables through it.
    /// </summary>
    internal static List<string[]> ReadRows(string path)
    {
        List<string[]> rows = new List<string[]>();
        string[] lines = Resources.Load<TextAsset>(path).text.Split('\n');
        for (int i = 1; i < lines.Length; i++)
        {
            string line = lines[i].TrimEnd('\r');
            if (line.Length == 0)
                continue;
            rows.Add(line.Split('\t'));
        }

        return rows;
    }
}

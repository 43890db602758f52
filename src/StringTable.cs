using System;
using System.Collections.Generic;

/// <summary>
/// The program's texts by number. text stays null until LoadStrings has read them.
/// </summary>
static class StringTable
{
    public static string[] text;
    public static bool japanese;

    internal enum StringIndex
    {
        error,
        defense,
        defense2,
        fire,
        water,
        thunder,
        ice,
        dragon,
        not_reachable
    }

    /// <summary>
    /// After a header line, each line is "index,text". Numbers missing from the file stay null.
    /// </summary>
    static internal void LoadStrings(string filename)
    {
        List<String> loaded = new List<String>();
        string[] lines = System.IO.File.ReadAllLines(filename);

        for (int i = 1; i < lines.Length; ++i)
        {
            List<String> parts = new List<String>();
            Module1.Split(parts, lines[i], ',');

            int index = Convert.ToInt32(parts[0]);
            while (loaded.Count <= index)
                loaded.Add(null);
            loaded[index] = parts[1];
        }

        text = loaded.ToArray();
    }
}

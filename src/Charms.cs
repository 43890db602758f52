using System;
using System.Collections.Generic;
using System.IO;

class Charm
{
    public uint num_slots;
    public List<AbilityPair> abilities = new List<AbilityPair>();

    public Charm()
    {
    }

    public Charm(uint num_slots)
    {
        this.num_slots = num_slots;
    }
}

/// <summary>
/// The charm tables by charm type, as ReadCharmTable lays them out: rows of three entries,
/// ability static_index, min and max. Type 0 has none.
/// </summary>
static class StaticData
{
    public static byte[][] skill1_table;
    public static sbyte[][] skill2_table;

    /// <summary>
    /// Reads charmT_skill1.csv and charmT_skill2.csv for each type T, then fills each tree's
    /// max_vals1. The skills must be loaded first.
    /// </summary>
    static internal void LoadCharmTables(string folder)
    {
        skill1_table = new byte[CharmDatabase.NumCharmTypes][];
        skill2_table = new sbyte[CharmDatabase.NumCharmTypes][];

        for (uint t = 1; t < CharmDatabase.NumCharmTypes; ++t)
        {
            skill1_table[t] = Module1.ReadCharmTable(Path.Combine(folder, "charm" + t + "_skill1.csv"));
            skill2_table[t] = Module1.ReadSignedCharmTable(Path.Combine(folder, "charm" + t + "_skill2.csv"));

            for (int i = 0; i < skill1_table[t].Length; i += 3)
            {
                Ability ability = Ability.static_abilities[skill1_table[t][i]];
                if (ability.max_vals1 == null)
                    ability.max_vals1 = new int[CharmDatabase.NumCharmTypes];
                ability.max_vals1[t] = skill1_table[t][i + 2];
            }
        }

        foreach (Ability ability in Ability.static_abilities)
        {
            for (uint t = 1; ability.max_vals1 != null && t < CharmDatabase.NumCharmTypes; ++t)
                ability.max_vals1[t] = Math.Max(ability.max_vals1[t], ability.max_vals1[t - 1]);
        }
    }
}

class CharmLocationDatum
{
    /// <summary>
    /// For each of the 17 tables, one count per charm type from 1 to 6.
    /// </summary>
    public int[,] table = new int[17, 6];
    public string[] examples = new string[17];
    public string example;
}

static class CharmDatabase
{
    public const uint NumCharmTypes = 7;

    public static Dictionary<string, CharmLocationDatum> location_cache = new Dictionary<string, CharmLocationDatum>();

    /// <summary>
    /// Counts, for each table k from 1 to 17 and each charm type, the first states from 1 to 65362
    /// whose generation makes the charm; table k seeds the second stream with the first state
    /// stepped k times. The generation gives charms, not texts, so examples and example stay null.
    /// </summary>
    static internal CharmLocationDatum FindCharmLocations(Charm charm)
    {
        CharmLocationDatum datum = new CharmLocationDatum();

        for (int n = 1; n < Module1.rnd_modulus; ++n)
        {
            int r = n;
            for (int k = 0; k < 17; ++k)
            {
                r = Module1.rnd(r);
                for (uint t = 1; t < NumCharmTypes; ++t)
                {
                    if (Module1.CanGenerate2SkillCharm(t, n, r, charm))
                        ++datum.table[k, t - 1];
                }
            }
        }

        return datum;
    }
}

/*
 * Helpers for a charm and equipment planner: searching for two-skill charms that the random
 * sequence can produce, building candidate charm lists, reading charm tables from CSV files,
 * parsing user text, and filling WinForms context menus. Two-skill searches find each skill's row
 * in the per-type tables, then step seed values by the table row counts and pass the adjusted
 * state to a generation check. GetDoubleSkillCharms collects packed amount pairs from those
 * searches and keeps only charms not matched by one at least as strong in the same slot bucket.
 * The charm context menu first checks CharmDatabase.location_cache, and GetCharmLocationData fills
 * that cache, so a given charm string is parsed at most once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;

partial class Module1
{
    /// <summary>
    /// True only for a zero-slot charm with exactly two abilities that are rider at 10 and
    /// infection_res at 2, in either order.
    /// </summary>
    static unsafe internal bool IsRiderInfectionResCharm(Charm charm)
    {
        if (charm.num_slots == 0 &&
            charm.abilities.Count == 2 &&
            (
            (charm.abilities[0].amount == 10 && charm.abilities[0].ability == SpecificAbility.rider &&
            charm.abilities[1].amount == 2 && charm.abilities[1].ability == SpecificAbility.infection_res) ||
            (charm.abilities[1].amount == 10 && charm.abilities[1].ability == SpecificAbility.rider &&
            charm.abilities[0].amount == 2 && charm.abilities[0].ability == SpecificAbility.infection_res)))
        {
            return true;
        }
        return false;
    }

    static unsafe internal bool CanFind2SkillCharm(Charm charm)
    {
        int skill1, skill2, n1, m1;
        uint n_charm_type;
        uint first_charm_type;
        int n, m;

        if (charm.abilities.Count < 2)
            return false;

        // Three-slot charms skip charm type 1 and start the search at type 2. Every other slot
        // count starts at type 1.
        first_charm_type = (uint)(charm.num_slots == 3 ? 2 : 1);

        // Tables hold rows of three entries, and the first entry of each row is an ability's
        // static_index. A type whose tables lack either ability is skipped.
        for (n_charm_type = first_charm_type; n_charm_type < CharmDatabase.NumCharmTypes; ++n_charm_type)
        {
            for (skill1 = 0; skill1 < StaticData.skill1_table[n_charm_type].Length; skill1 += 3)
            {
                if (StaticData.skill1_table[n_charm_type][skill1] == charm.abilities[0].ability.static_index)
                    break;
            }
            
            if (skill1 >= StaticData.skill1_table[n_charm_type].Length)
                continue;

            for (skill2 = 0; skill2 < StaticData.skill2_table[n_charm_type].Length; skill2 += 3)
            {
                // Before the comparison, each skill2 entry is cast to byte so that it can be
                // compared with the unsigned static_index.
                if ((byte)StaticData.skill2_table[n_charm_type][skill2] == charm.abilities[1].ability.static_index)
                    break;
            }
            
            if (skill2 >= StaticData.skill2_table[n_charm_type].Length)
                continue;

            // Row counts of the two tables. Stepping n and m by these counts visits every state
            // below rnd_modulus that lands on the matching row.
            n1 = StaticData.skill1_table[n_charm_type].Length / 3;
            m1 = StaticData.skill2_table[n_charm_type].Length / 3;

            // Example: with 10 rows and the skill in row 4, n takes the values 4, 14, 24 and so
            // on. Each of these leaves remainder 4 when divided by n1.
            for (n = skill1 / 3; n < rnd_modulus; n += n1)
            {
                for (m = skill2 / 3; m < rnd_modulus; m += m1)
                {
                    // A state of 0 is replaced by m1, which maps to the same row (m1 % m1 == 0).
                    // The state then goes through reverse_rnd twice before the generation check.
                    int state = m == 0 ? m1 : m;
                    int reverse = Module1.reverse_rnd(Module1.reverse_rnd(state));

                    if (Module1.CanGenerate2SkillCharm(n_charm_type, n, reverse, charm))
                        return true;
                }
            }
        }          

        return false;
    }

    /// <summary>
    /// n0 and m0 are the row positions of the two skills, and num1 and num2 are the row counts.
    /// Results are gathered in charms, and the search for this type ends at the first
    /// TryTwoSkillCharm that returns true.
    /// </summary>
    static unsafe internal void FindTwoSkillCharms(List<UInt32>[] charms, int n0, int m0,
        int num1, int num2, uint t)
    {
        int n, m;

        for (n = n0; n < rnd_modulus; n += num1)
        {
            for (m = m0; m < rnd_modulus; m += num2)
            {
                int state = m == 0 ? num2 : m;
                state = Module1.reverse_rnd(Module1.reverse_rnd(state));

                if (Module1.TryTwoSkillCharm(t, n, state, charms))
                    return;
            }
        }
    }
    /// <summary>
    /// Types run from 1 to max_charm_type inclusive. For each type that has index1 in its skill1
    /// table and index2 in its skill2 table, the stepped search runs with that type's row positions
    /// and row counts.
    /// </summary>
    static unsafe internal void FindTwoSkillCharms(List<UInt32>[] charms, uint index1,
        uint index2, uint max_charm_type)
    {
        int skill1, skill2, num1, num2;
        uint t;

        for (t = 1; t <= max_charm_type; ++t)
        {
            for (skill1 = 0; skill1 < StaticData.skill1_table[t].Length; skill1 += 3)
            {
                if (StaticData.skill1_table[t][skill1] == index1)
                    break;
            }

            if (skill1 >= StaticData.skill1_table[t].Length)
                continue;

            for (skill2 = 0; skill2 < StaticData.skill2_table[t].Length; skill2 += 3)
            {
                if (StaticData.skill2_table[t][skill2] == (int)index2)
                    break;
            }

            if (skill2 >= StaticData.skill2_table[t].Length)
                continue;

            num1 = StaticData.skill1_table[t].Length / 3;
            num2 = StaticData.skill2_table[t].Length / 3;

            Module1.FindTwoSkillCharms(charms, skill1 / 3, skill2 / 3, num1, num2, t);
        }
    }

    /// <summary>
    /// A match needs both abilities in the same order, with each amount at least p1 and p2. An
    /// existing charm that equals or exceeds the candidate on both amounts stops it from being
    /// added.
    /// </summary>
    static unsafe internal bool ContainsBetterCharm(List<Charm> charms, int p1, int p2, Ability ab1, Ability ab2)
    {
        int i;

        for (i = 0; i < charms.Count; ++i)
        {
            if (charms[i].abilities[0].ability == ab1 &&
                charms[i].abilities[1].ability == ab2 &&
                charms[i].abilities[0].amount >= p1 &&
                charms[i].abilities[1].amount >= p2)
                return true;
        }

        return false;
    }
    /// <summary>
    /// Only the candidate's first ability is checked. It counts as covered if any probe carries
    /// that ability, in either of its first two positions, with an amount at least as large.
    /// </summary>
    static unsafe internal bool ContainsBetterCharm(List<Charm> charms, Charm charm)
    {
        foreach (Charm probe in charms)
        {
            if (probe.abilities[0].ability == charm.abilities[0].ability &&
                probe.abilities[0].amount >= charm.abilities[0].amount)
                return true;

            if (probe.abilities.Count == 2)
            {
                if (probe.abilities[1].ability == charm.abilities[0].ability &&
                    probe.abilities[1].amount >= charm.abilities[0].amount)
                    return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Replaces list with one merged set, grouped by slot count. Each original charm's num_slots
    /// must be at most end_index, because it is used to index the bucket array.
    /// </summary>
    static unsafe internal void GetDoubleSkillCharms(List<Charm> list, List<Skill> skills, uint max_charm_type)
    {
        uint i, m, j;
        List<Charm>[] charms = null;
        uint end_index;
        List<UInt32>[] charms2 = null;
        Ability ability1, ability2 = null;
        Charm c = null;

        // Example: max_charm_type 1 gives end_index 2, so there are buckets for 0, 1 and 2 slots.
        // Any larger type is capped at bucket 3.
        end_index = Math.Min(3u, max_charm_type + 1);

        charms = new List<Charm>[end_index + 1];
        for (j = 0; j <= end_index; ++j)
            charms[j] = new List<Charm>();

        // Pairs each skill with every earlier skill once. The skill with the higher index always
        // becomes the first ability.
        for (i = 1; i < skills.Count; ++i)
        {
            ability1 = skills[(int)i].ability;

            for (j = 0; j < i; ++j)
            {
                ability2 = skills[(int)j].ability;

                charms2 = new List<UInt32>[end_index + 1];
                for (m = 0; m <= end_index; ++m)
                    charms2[m] = new List<UInt32>();

                // Fresh per-pair buckets are filled with packed amount values, one list per slot
                // count.
                Module1.FindTwoSkillCharms(charms2, (uint)ability1.static_index, (uint)ability2.static_index, max_charm_type);

                for (m = 0; m <= end_index; ++m)
                {
                    for (int k2 = charms2[m].Count; k2-- > 0; )
                    {
                        // The high 16 bits hold the first ability's amount and the low 16 bits
                        // hold the second's. For example, 0x000A0003 gives p1 = 10 and p2 = 3.
                        int p1 = (int)(charms2[m][k2] >> 16);
                        int p2 = (int)(charms2[m][k2] & 0xFFFF);
                        if (!Module1.ContainsBetterCharm(charms[m], p1, p2, ability1, ability2))
                        {
                            c = new Charm(m);

                            c.abilities.Add(new AbilityPair(ability1, p1));
                            c.abilities.Add(new AbilityPair(ability2, p2));

                            charms[m].Add(c);
                        }
                    }
                }
            }
        }

        // The generated charms are placed first, so an original charm is kept only if nothing
        // already in its slot bucket covers its first ability.
        foreach (Charm original in list)
        {
            if (!Module1.ContainsBetterCharm(charms[original.num_slots], original))
                charms[original.num_slots].Add(original);
        }

        list.Clear();

        // Buckets are appended in order of ascending slot count.
        for (m = 0; m <= end_index; ++m)
            list.AddRange(charms[m]);
    }

    /// <summary>
    /// Appends one charm for each slot count from 1 to end_index, carrying the skill's maximum
    /// amount for max_charm_type. Skills with no max_vals1 table are ignored.
    /// </summary>
    static unsafe internal void GetSingleSkillCharms(List<Charm> list, List<Skill> skills, uint max_charm_type)
    {
        Charm c = null;
        uint i, end_index;

        end_index = Math.Min(3u, max_charm_type + 1);

        foreach (Skill skill in skills)
        {
            if (skill.ability.max_vals1 == null)
                continue;

            for (i = 1; i <= end_index; ++i)
            {
                c = new Charm();
                c.num_slots = i;
                c.abilities.Add(new AbilityPair(skill.ability, skill.ability.max_vals1[max_charm_type]));
                list.Add(c);
            }
        }
    }

    /// <summary>
    /// The first line is treated as a header and skipped. Each later line "ability,a,b" becomes
    /// three bytes: the ability's static_index, then a and b. The result therefore holds 3 × (line
    /// count − 1) bytes.
    /// </summary>
    static unsafe internal byte[] ReadCharmTable(string filename)
    {
        int j;
        byte[] ret = null;
        int i;
        string[] lines = null;
        string[] parts = null;
        Ability ab = null;

        lines = System.IO.File.ReadAllLines(filename);

        ret = new byte[((lines.Length) * 3) - 3];

        j = 0;
        for (i = 1; i < lines.Length; ++i)
        {
            parts = lines[i].Split(',');

            ab = Ability.FindCharmAbility(parts[0]);

            ret[j] = (byte)ab.static_index;
            ++j;
            ret[j] = (byte)Convert.ToInt16(parts[1]);
            ++j;
            ret[j] = (byte)Convert.ToInt16(parts[2]);
            ++j;
        }

        return ret;
    }
    /// <summary>
    /// Same layout as ReadCharmTable, but the values are stored as signed bytes, so negative
    /// numbers in the file keep their sign.
    /// </summary>
    static unsafe internal SByte[] ReadSignedCharmTable(string filename)
    {
        int j;
        SByte[] ret = null;
        int i;
        string[] lines = null;
        string[] parts = null;
        Ability ab = null;

        lines = System.IO.File.ReadAllLines(filename);

        ret = new SByte[((lines.Length) * 3) - 3];

        j = 0;
        for (i = 1; i < lines.Length; ++i)
        {
            parts = lines[i].Split(',');

            ab = Ability.FindCharmAbility(parts[0]);

            ret[j] = (SByte)ab.static_index;
            ++j;
            ret[j] = (SByte)Convert.ToInt16(parts[1]);
            ++j;
            ret[j] = (SByte)Convert.ToInt16(parts[2]);
            ++j;
        }

        return ret;
    }

    /// <summary>
    /// Gives a three-character tag for PingTypeID values 0 to 4. Any other value is outside the
    /// array and throws.
    /// </summary>
    unsafe static internal string GetPingTypeString(PingTypeID id)
    {
        string[] list = null;
        list = new string[5];
        list[0] = "Amr";
        list[1] = "Jew";
        list[2] = "Itm";
        list[3] = "Skl";
        list[4] = "???";

        return list[(int)id];
    }

    /// <summary>
    /// Adds amount × mult for each pair into _map, creating missing keys. For example, an existing
    /// 3 plus a pair amount of 2 with mult 2 gives 7, and a mult of −1 subtracts.
    /// </summary>
    static unsafe internal void AccumulateAbilities(List<AbilityPair> _list, Dictionary<Ability, int> _map,
        int mult)
    {
        foreach (AbilityPair p in _list)
        {
            if (_map.ContainsKey(p.ability))
                _map[p.ability] += p.amount * mult;
            else
                _map.Add(p.ability, p.amount * mult);
        }
    }

    /// <summary>
    /// Trims whitespace, then removes at most one leading and one trailing double quote. For
    /// example, `  "abc" ` becomes `abc`. The length checks handle a lone quote, which becomes
    /// empty.
    /// </summary>
    static unsafe internal String TrimWhitespace(String in_out)
    {
        if (in_out == "")
            return in_out;

        in_out = in_out.Trim();

        if (in_out.Length > 0 && in_out[0] == '"') in_out = in_out.Substring(1);
        if (in_out.Length > 0 && in_out[in_out.Length - 1] == '"') in_out = in_out.Substring(0, in_out.Length - 1);

        return in_out;
    }

    /// <summary>
    /// Splits on every occurrence of c, with no handling of quoted separators, and passes each
    /// piece through TrimWhitespace. The final piece is always appended, so an empty input adds one
    /// empty entry and adjacent separators add empty entries.
    /// </summary>
    static unsafe internal void Split(List<String> vec, String str, Char c)
    {
        str = str.Trim();

        Int32 pos = 0;
        for (Int32 i = 0; i < str.Length; ++i)
        {
            if (str[i] == c)
            {
                String substr = str.Substring(pos, i - pos);
                substr = TrimWhitespace(substr);
                vec.Add(substr);
                pos = i + 1;
            }
        }

        str = str.Substring(pos, str.Length - pos);
        str = TrimWhitespace(str);
        vec.Add(str);
    }

    static unsafe internal Boolean ContainsItem(List<String> vec, String item)
    {
        for (Int32 i = 0; i < vec.Count; ++i)
        {
            if (vec[i] == item)
                return true;
        }

        return false;
    }

    /// <summary>
    /// Example: "3!1" sets required to 3 and available to 1, and "5" sets required to 0 and
    /// available to 5. With "3!", only required is set, and available keeps its incoming value. The
    /// split uses the last '!'.
    /// </summary>
    static unsafe internal void ParseMaterialAmount(ref UInt32 available, ref UInt32 required, String input) //allows '3!1'
    {
        if (input.Length > 0 && input[0] == '"')
            input = TrimWhitespace(input);

        int n = input.LastIndexOf('!');

        if (n == -1)
        {
            required = 0;
            available = Convert.ToUInt32(input);
            return;
        }
        required = Convert.ToUInt32(input.Substring(0, n));

        if (n < (input.Length - 1))
            available = Convert.ToUInt32(input.Substring(n + 1));
    }

    static unsafe internal string GetSlotString(UInt32 slots)
    {
        // Any value of 3 or more shows as "OOO".
        return slots == 0 ? "---" : (slots == 1 ? "O--" : (slots == 2 ? "OO-" : "OOO"));
    }

    unsafe static internal UInt32 CountCharsInString(String str, Char c)
    {
        UInt32 count = 0;
        for (Int32 i = 0; i < str.Length; ++i)
        {
            if (str[i] == c)
                ++count;
        }

        return count;
    }

    /// <summary>
    /// Launches filename through the shell with path as the working directory, and does not wait
    /// for it to finish.
    /// </summary>
    unsafe static internal void ShellExecute(string path, string filename)
    {
        System.Diagnostics.ProcessStartInfo startinfo = null;
        startinfo = new System.Diagnostics.ProcessStartInfo(filename);
        startinfo.WorkingDirectory = path;
        startinfo.UseShellExecute = true;
        System.Diagnostics.Process.Start(startinfo);
    }

    /// <summary>
    /// Writes four consecutive entries starting at index i, so lines must have room up to i + 3.
    /// </summary>
    static unsafe internal void AppendDebugLines(string[] lines, uint i, PingTypeID type_id, uint id)
    {
        lines[i] = "[ASStoDex]";

        lines[i + 1] = "IsASStoDex=1";
        lines[i + 2] = "ASStoDex_Dex=" + Module1.GetPingTypeString(type_id);
        lines[i + 3] = "ASStoDex_ID=" + Convert.ToString(id);
    }

    unsafe static internal void CopyToClipboard(string data, IDInfo info)
    {
        System.Windows.Forms.Clipboard.SetText(data);
    }

    /// <summary>
    /// Copies the menu text after its first space, so "5 Attack" copies "Attack". If there is no
    /// space, IndexOf returns −1 and the whole text is copied.
    /// </summary>
    static unsafe internal void copy_clipboard(Object obj, EventArgs args)
    {
        var menu_item = (ToolStripMenuItem)(obj);

        int n = menu_item.Text.IndexOf(' ');
        string str = menu_item.Text.Substring(n + 1);

        CopyToClipboard(str, (IDInfo)(menu_item.Tag));
    }
    static unsafe internal void copy_clipboard_no_name(Object obj, EventArgs args)
    {
        var menu_item = (ToolStripMenuItem)(obj);
        CopyToClipboard(menu_item.Text, (IDInfo)(menu_item.Tag));
    }
    /// <summary>
    /// copy_whole_text chooses whether a click copies the full label or only the part after the
    /// first space. The IDInfo tag records the ping type and index with the item.
    /// </summary>
    static unsafe internal void AddPingContextItem(ToolStripItemCollection list,
        string name, bool copy_whole_text, PingTypeID type_id, uint index)
    {
        ToolStripMenuItem item = null;

        IDInfo info = null;

        if (copy_whole_text)
            item = new ToolStripMenuItem(name, null, copy_clipboard_no_name);
        else
            item = new ToolStripMenuItem(name, null, copy_clipboard);

        info = new IDInfo();
        info.type_id = type_id;
        info.index = index;

        item.Tag = info;
        list.Add(item);
    }

    /// <summary>
    /// A header item carries the ability's name, and below a separator there is one "key: skill
    /// name" item per entry. Entries with negative keys are coloured red.
    /// </summary>
    static unsafe internal void PopulateSkillContextMenuList(Ability ability, ToolStripItemCollection strip)
    {
        AddPingContextItem(strip, ability.name, true, PingTypeID.PingSkillID, ability.ping_index);
        strip.Add("-");

        Color negative = Color.Red;

        foreach (KeyValuePair<int, Skill> j in ability.skills)
        {
            AddPingContextItem(strip, (Convert.ToString(j.Key) + ": ") +
                j.Value.name, false, PingTypeID.PingSkillID,
                j.Value.ability.ping_index);

            if (j.Key >= 0)
                continue;
            strip[strip.Count - 1].ForeColor = negative;
        }
    }
    /// <summary>
    /// Abilities with amount 0, and torso_inc, get a plain copy item. Every other ability gets a
    /// ping item whose dropdown lists that ability's skills.
    /// </summary>
    static unsafe internal void PopulateAmrContextMenuList(ContextMenuStrip strip, List<AbilityPair> abilities)
    {
        foreach (AbilityPair pair in abilities)
        {
            if (pair.amount == 0 || pair.ability == SpecificAbility.torso_inc)
            {
                strip.Items.Add(pair.ability.name, null, copy_clipboard_no_name);
                continue;
            }

            AddPingContextItem(strip.Items , (Convert.ToString(pair.amount) + " ") + pair.ability.name, false,
                PingTypeID.PingSkillID, pair.ability.ping_index);

            var menu_item = (ToolStripMenuItem)(strip.Items[strip.Items.Count - 1]);
            Module1.PopulateSkillContextMenuList(pair.ability, menu_item.DropDownItems);
        }
    }
    static unsafe internal void PopulateSkillContextMenuList(ContextMenuStrip strip, Ability ability)
    {
        Module1.PopulateSkillContextMenuList(ability, strip.Items);
    }

    /// <summary>
    /// A separator is added first, so each call starts its own group of "amount x material" items.
    /// </summary>
    static unsafe internal void PopulateComponentContextMenuList(ContextMenuStrip strip, List<MaterialComponent> components)
    {
        strip.Items.Add("-");

        foreach (MaterialComponent component in components)
        {
            AddPingContextItem(strip.Items, (Convert.ToString(component.amount) + "x ") +
                component.material.name, false, PingTypeID.PingComponentID,
                component.material.ping_index);
        }
    }

    /// <summary>
    /// The extra name is added only when the interface is not already showing Japanese text.
    /// </summary>
    static unsafe internal void PopulateContextMenuJapaneseName(ContextMenuStrip strip, string name)
    {
        if (StringTable.japanese)
            return;
        strip.Items.Add(new ToolStripMenuItem(name, null, copy_clipboard_no_name));
    }
    /// <summary>
    /// Menu order: name, optional Japanese name, separator, slot string, separator, abilities, then
    /// components. A second component group is added only when components2 is not empty.
    /// </summary>
    static unsafe internal void PopulateDecorationContextMenuList(ContextMenuStrip strip, Decoration decoration)
    {
        AddPingContextItem(strip.Items, decoration.name, true, PingTypeID.PingDecorationID,
            decoration.ping_index);

        PopulateContextMenuJapaneseName(strip, decoration.jap_name);

        strip.Items.Add("-");
        strip.Items.Add(GetSlotString(decoration.slots_required));

        strip.Items.Add("-");

        Module1.PopulateAmrContextMenuList(strip, decoration.abilities);
        Module1.PopulateComponentContextMenuList(strip, decoration.components);

        if (decoration.components2.Count > 0)
            Module1.PopulateComponentContextMenuList(strip, decoration.components2);
    }

    static unsafe internal void PopulateArmorContextMenuList(ContextMenuStrip strip, Armor armor)
    {
        AddPingContextItem(strip.Items, armor.name, true, PingTypeID.PingArmorID,
            armor.ping_index);

        PopulateContextMenuJapaneseName(strip, armor.jap_name);

        strip.Items.Add("-");
        strip.Items.Add(GetSlotString(armor.num_slots));

        strip.Items.Add("-");
        // The defense2 template has %1 replaced by the base defence and %2 by the maximum defence.
        strip.Items.Add(StringTable.text[(int)StringTable.StringIndex.defense] + ": " +
            StringTable.text[(int)StringTable.StringIndex.defense2].Replace("%1", Convert.ToString(armor.defence))
            .Replace("%2", Convert.ToString(armor.max_defence)));
        strip.Items.Add(StringTable.text[(int)StringTable.StringIndex.fire] + ": " +
            Convert.ToString(armor.fire_res));
        strip.Items.Add(StringTable.text[(int)StringTable.StringIndex.water] + ": " +
            Convert.ToString(armor.water_res));
        strip.Items.Add(StringTable.text[(int)StringTable.StringIndex.thunder] + ": " +
            Convert.ToString(armor.thunder_res));
        strip.Items.Add(StringTable.text[(int)StringTable.StringIndex.ice] + ": " +
            Convert.ToString(armor.ice_res));
        strip.Items.Add(StringTable.text[(int)StringTable.StringIndex.dragon] + ": " +
            Convert.ToString(armor.dragon_res));

        strip.Items.Add("-");

        Module1.PopulateAmrContextMenuList(strip, armor.abilities);
        Module1.PopulateComponentContextMenuList(strip, armor.components);
    }

    /// <summary>
    /// Expects text such as "+10 Rider, +2 InfRes O--", ending in a space and three slot
    /// characters. The first amount's leading character is skipped, while the second amount is read
    /// with its sign. Text starting with 'O' is treated as a slot-only charm. The result is added
    /// to location_cache, and Dictionary.Add throws if the key is already present, so callers check
    /// the cache first.
    /// </summary>
    static unsafe internal CharmLocationDatum GetCharmLocationData(string charm)
    {
        int comma, space, space2;
        Ability ability = null;
        Charm c = null;
        Ability ability2 = null;
        uint amount1;
        CharmLocationDatum r = null;
        int amount2;

        uint num_slots = Module1.CountCharsInString(charm.Substring(charm.Length - 3, 3), 'O');

        amount1 = 0;
        amount2 = 0;

        if (charm[0] != 'O') //has a skill
        {
            comma = charm.IndexOf(',');

            if (comma == -1)
            {
                space = charm.IndexOf(' ');

                amount1 = Convert.ToUInt32(charm.Substring(1, space - 1));

                // The name ends four characters before the end, which drops the space and the slot
                // string. For "+5 Atk ---", this gives Substring(3, 3) = "Atk".
                ability = Ability.FindAbility(charm.Substring(space + 1, charm.Length - space - 5));
            }
            else
            {
                space = charm.IndexOf(' ');

                amount1 = Convert.ToUInt32(charm.Substring(1, space - 1));

                ability = Ability.FindAbility(charm.Substring(space + 1, comma - space - 1));

                space2 = charm.IndexOf(' ', comma + 2);

                amount2 = Convert.ToInt32(charm.Substring(comma + 2, space2 - comma - 2));

                ability2 = Ability.FindAbility(charm.Substring(space2 + 1, charm.Length - space2 - 5));
            }
        }

        c = new Charm(num_slots);

        if (ability != null)
            c.abilities.Add(new AbilityPair(ability, (int)amount1));
        if (ability2 != null)
            c.abilities.Add(new AbilityPair(ability2, amount2));

        r = CharmDatabase.FindCharmLocations(c);
        CharmDatabase.location_cache.Add(charm, r);

        return r;
    }

    static unsafe internal void PopulateCharmContextMenuList(ContextMenuStrip strip, string charm, uint table)
    {
        CharmLocationDatum data = null;

        if (CharmDatabase.location_cache.ContainsKey(charm))
        {
            data = CharmDatabase.location_cache[charm];
        }
        else
        {
            data = GetCharmLocationData(charm);
        }
        
        // The label is chosen in order: the general example, then the example for the chosen
        // table, then the raw charm text.
        if (data.example != null)
            strip.Items.Add(data.example);
        else if (table > 0 && table < 18
            && data.examples[(int)table - 1] != null)
            strip.Items.Add(data.examples[(int)table - 1]);
        else
            strip.Items.Add(charm);

        strip.Items.Add("-");

        // Tables 1 to 17 map to row table − 1, so table 3 reads row 2. Any other value, including
        // 0, lists every row that has a nonzero entry in any of its six columns.
        if (table > 0 && table < 18)
        {
            if (data.table[(int)table - 1, 0] > 0 ||
                data.table[(int)table - 1, 1] > 0 ||
                data.table[(int)table - 1, 2] > 0 ||
                    data.table[(int)table - 1, 3] > 0 ||
                    data.table[(int)table - 1, 4] > 0 ||
                    data.table[(int)table - 1, 5] > 0)
                strip.Items.Add(new Utility.ToolHost(table, data.table[(int)table - 1, 0], data.table[(int)table - 1, 1], data.table[(int)table - 1, 2],
                    data.table[(int)table - 1, 3], data.table[(int)table - 1, 4], data.table[(int)table - 1, 5]));
            else
                strip.Items.Add(StringTable.text[(int)StringTable.StringIndex.not_reachable]);
            
        }            
        else
        {
            for (int i = 0; i < data.table.GetLength(0); ++i)
            {
                if (data.table[i, 0] > 0 ||
                    data.table[i, 1] > 0 ||
                    data.table[i, 2] > 0 ||
                    data.table[i, 3] > 0 ||
                    data.table[i, 4] > 0 ||
                    data.table[i, 5] > 0)
                    strip.Items.Add(new Utility.ToolHost((uint)i + 1, data.table[i, 0], data.table[i, 1], data.table[i, 2],
                        data.table[i, 3],
                    data.table[i, 4], data.table[i, 5]));
            }
        }

        strip.Invalidate();
    }

    /// <summary>
    /// Removes every '&amp;', so "&amp;File" becomes "File".
    /// </summary>
    unsafe static internal string StripAmpersands(string input)
    {
        Int32 i;
        string output = "";
        i = 0;

        while (i < input.Length)
        {
            char c = input[i];
            if (c != '&')
                output = output + c;
            ++i;
        }

        return output;
    }

    /// <summary>
    /// Shows message only when val is false, and execution continues afterwards.
    /// </summary>
    static unsafe internal void myassert(Boolean val, String message)
    {
        if (val)
            return;

        MessageBox.Show(message);
    }

    /// <summary>
    /// Reads at most two characters, or three when there is a leading minus sign: "123" gives 12
    /// and "-123" gives −12. Only FormatException is caught, which shows the err message and leaves
    /// i unchanged.
    /// </summary>
    static unsafe internal Boolean ConvertInt(ref Int32 i, String str, StringTable.StringIndex err)
    {
        Int32 ret;
        Int32 limit;

        try
        {
            limit = (str.Length > 0 && str[0] == '-') ? 3 : 2;
            if (str.Length > limit)
                ret = Convert.ToInt32(str.Substring(0, limit));
            else
                ret = Convert.ToInt32(str);
        }
        catch (System.FormatException)
        {
            MessageBox.Show(StringTable.text[(int)err], StringTable.text[(int)StringTable.StringIndex.error],
                MessageBoxButtons.OK, MessageBoxIcon.Error);
            return false;
        }

        i = ret;
        return true;
    }
    /// <summary>
    /// Only FormatException is handled. Other exceptions from Convert.ToUInt32, such as
    /// OverflowException for a negative or too large value, propagate to the caller.
    /// </summary>
    static unsafe internal Boolean ConvertUInt(ref UInt32 i, String str, StringTable.StringIndex err)
    {
        UInt32 ret;
        try
        {
            ret = Convert.ToUInt32(str);
        }
        catch (System.FormatException)
        {
            MessageBox.Show(StringTable.text[(int)err], StringTable.text[(int)StringTable.StringIndex.error],
                MessageBoxButtons.OK, MessageBoxIcon.Error);
            return false;
        }

        i = ret;
        return true;
    }

    /// <summary>
    /// Must be paired with ResumeDrawing, because the control does not repaint until redraw is
    /// turned back on.
    /// </summary>
    static unsafe internal void SuspendDrawing(Control control)
    {
        SendMessage(control.Handle, 11, false, 0); // WM_SETREDRAW
    }
    static unsafe internal void ResumeDrawing(Control control)
    {
        SendMessage(control.Handle, 11, true, 0); // WM_SETREDRAW
        // Refresh forces a repaint of everything that changed while drawing was suspended.
        control.Refresh();
    }

    /// <summary>
    /// True when b has two abilities and either a has only one or a gives less of the second
    /// ability per slot. The cross-multiplication avoids division: with a at 2 over 2 slots and b
    /// at 3 over 1 slot, 2×1 = 2 &lt; 3×2 = 6, so the result is true.
    /// </summary>
    static unsafe internal bool NotWorse(Decoration a, Decoration b)
    {
        if ((b.abilities.Count == 2) && (a.abilities.Count == 1
            || ((uint)(a.abilities[1].amount * b.slots_required) < (uint)(b.abilities[1].amount * a.slots_required))))
            return true;
        return false;
    }
}

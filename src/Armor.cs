/*
 * Loads armor from a CSV file into five per-part lists and gives each armor its position in its
 * list as ping_index. Skill names are looked up among the trees that LoadSkills built, so
 * LoadSkills has to run first. Material objects are created the first time a name appears and are
 * then shared by every later armor that lists that name. AbilityPair and MaterialComponent pair a
 * tree or a material with an amount. ContainsAnyAbility checks an armor's trees against a list.
 */
using System;
using System.Collections.Generic;

class AbilityPair
{
    public Ability ability;
    public int amount;

    public AbilityPair(Ability ability, int amount)
    {
        this.ability = ability;
        this.amount = amount;
    }
}

class Material
{
    public string name;
    /// <summary>
    /// Numbers materials in order of first appearance within one LoadArmors call, starting at 0.
    /// </summary>
    public uint ping_index;
}

class MaterialComponent
{
    public uint amount;
    public Material material;
}

class Decoration
{
    public string name;
    public string jap_name;
    public uint ping_index;
    public uint slots_required;
    public List<AbilityPair> abilities = new List<AbilityPair>();
    public List<MaterialComponent> components = new List<MaterialComponent>();
    public List<MaterialComponent> components2 = new List<MaterialComponent>();
}

class Armor
{
    public string name;
    public string jap_name;
    /// <summary>
    /// Position within this armor's part list, so it counts separately for each of the five parts.
    /// </summary>
    public uint ping_index;
    public uint num_slots;
    public int defence;
    public int max_defence;
    public int fire_res;
    public int water_res;
    public int thunder_res;
    public int ice_res;
    public int dragon_res;
    public List<AbilityPair> abilities = new List<AbilityPair>();
    public List<MaterialComponent> components = new List<MaterialComponent>();

    /// <summary>
    /// Head, body, arms, waist and legs, in that order.
    /// </summary>
    public static List<Armor>[] static_armors;

    /// <summary>
    /// Returns true at the first of this armor's trees found in the list, and false when either the
    /// armor or the list has none. Ability does not override Equals, so Contains matches the same
    /// object, not the same name.
    /// </summary>
    internal bool ContainsAnyAbility(List<Ability> list)
    {
        foreach (AbilityPair pair in abilities)
        {
            if (list.Contains(pair.ability))
                return true;
        }

        return false;
    }

    /// <summary>
    /// After a header line, each line is "part,name,jap_name,slots,defence,max_defence,fire,water,
    /// thunder,ice,dragon,skills,materials", where skills and materials read like
    /// "Attack:2;Health:1". The skills must be loaded first.
    /// </summary>
    static internal void LoadArmors(string filename)
    {
        string[] part_names = { "head", "body", "arms", "waist", "legs" };
        Dictionary<string, Material> materials = new Dictionary<string, Material>();
        string[] lines = System.IO.File.ReadAllLines(filename);

        // Replaced on every call, so loading twice starts from empty lists instead of appending
        // duplicates.
        static_armors = new List<Armor>[part_names.Length];
        for (int i = 0; i < part_names.Length; ++i)
            static_armors[i] = new List<Armor>();

        // Starting at 1 skips the header line.
        for (int i = 1; i < lines.Length; ++i)
        {
            List<String> parts = new List<String>();
            Module1.Split(parts, lines[i], ',');

            Armor armor = new Armor();
            // An unknown part name makes IndexOf return -1, and indexing the array with -1 throws
            // IndexOutOfRangeException.
            List<Armor> list = static_armors[Array.IndexOf(part_names, parts[0])];
            // Read before the Add at the end of the loop, so the first head gets 0, the second
            // head 1, and so on.
            armor.ping_index = (uint)list.Count;
            armor.name = parts[1];
            armor.jap_name = parts[2];
            armor.num_slots = Convert.ToUInt32(parts[3]);
            armor.defence = Convert.ToInt32(parts[4]);
            armor.max_defence = Convert.ToInt32(parts[5]);
            armor.fire_res = Convert.ToInt32(parts[6]);
            armor.water_res = Convert.ToInt32(parts[7]);
            armor.thunder_res = Convert.ToInt32(parts[8]);
            armor.ice_res = Convert.ToInt32(parts[9]);
            armor.dragon_res = Convert.ToInt32(parts[10]);

            foreach (KeyValuePair<String, Int32> p in ReadAmounts(parts[11]))
                armor.abilities.Add(new AbilityPair(Ability.static_abilities.Find(a => a.name == p.Key), p.Value));

            foreach (KeyValuePair<String, Int32> p in ReadAmounts(parts[12]))
            {
                Material material;
                // For example, if the first armor lists "Iron Ore:2;Raw Hide:1", those materials
                // get 0 and 1, and a later Iron Ore reuses the same object.
                if (!materials.TryGetValue(p.Key, out material))
                {
                    material = new Material();
                    material.name = p.Key;
                    material.ping_index = (uint)materials.Count;
                    materials.Add(p.Key, material);
                }

                MaterialComponent component = new MaterialComponent();
                component.amount = (uint)p.Value;
                component.material = material;
                armor.components.Add(component);
            }

            list.Add(armor);
        }
    }

    /// <summary>
    /// Turns "Attack:2;Health:1" into (Attack, 2) and (Health, 1): the field is split at ';' and
    /// each entry at ':'. Convert.ToInt32 throws FormatException when an amount is not a number.
    /// </summary>
    static List<KeyValuePair<String, Int32>> ReadAmounts(string field)
    {
        List<String> entries = new List<String>();
        List<KeyValuePair<String, Int32>> ret = new List<KeyValuePair<String, Int32>>();

        Module1.Split(entries, field, ';');
        foreach (String entry in entries)
        {
            List<String> pair = new List<String>();
            Module1.Split(pair, entry, ':');
            ret.Add(new KeyValuePair<String, Int32>(pair[0], Convert.ToInt32(pair[1])));
        }

        return ret;
    }
}

using System;
using System.Collections.Generic;

class Skill
{
    public string name;
    public string description;
    public int points_required;
    public Ability ability;

    public static List<Skill> static_skills = new List<Skill>();

    static internal Skill FindSkill(string name)
    {
        foreach (Skill skill in static_skills)
        {
            if (skill.name == name)
                return skill;
        }

        return null;
    }

    /// <summary>
    /// After a header line, each line is "tree,points,skill,description". A tree is made where its
    /// name first appears. The line with 0 points is the torso-inc entry: a tree with no skills
    /// whose description is torso_inc_desc.
    /// </summary>
    static internal void LoadSkills(string filename)
    {
        string[] lines = System.IO.File.ReadAllLines(filename);

        static_skills = new List<Skill>();
        Ability.static_abilities = new List<Ability>();

        for (int i = 1; i < lines.Length; ++i)
        {
            List<String> parts = new List<String>();
            Module1.Split(parts, lines[i], ',');

            Ability ability = Ability.static_abilities.Find(a => a.name == parts[0]);
            if (ability == null)
            {
                ability = new Ability();
                ability.name = parts[0];
                ability.static_index = Ability.static_abilities.Count;
                ability.ping_index = (uint)ability.static_index;
                Ability.static_abilities.Add(ability);
            }

            int points = Convert.ToInt32(parts[1]);
            if (points == 0)
            {
                SpecificAbility.torso_inc = ability;
                SpecificAbility.torso_inc_desc = parts[3];
                continue;
            }

            Skill skill = new Skill();
            skill.name = parts[2];
            skill.description = parts[3];
            skill.points_required = points;
            skill.ability = ability;
            ability.skills.Add(points, skill);
            static_skills.Add(skill);
        }

        SpecificAbility.rider = Ability.FindAbility("Rider");
        SpecificAbility.infection_res = Ability.FindAbility("Infection Res");
    }
}

/// <summary>
/// A skill tree: its skills by the points they need, in ascending order.
/// </summary>
class Ability
{
    public string name;
    public int static_index;
    public uint ping_index;
    public SortedDictionary<int, Skill> skills = new SortedDictionary<int, Skill>();

    /// <summary>
    /// By charm type, the highest first-skill amount that the types up to it give; null when no
    /// charm table has this tree as a first skill.
    /// </summary>
    public int[] max_vals1;

    public static List<Ability> static_abilities = new List<Ability>();

    /// <summary>
    /// Positive points give the skill of the highest threshold they reach, negative points that
    /// of the lowest negative threshold they reach; otherwise null.
    /// </summary>
    internal Skill GetSkill(int points)
    {
        Skill ret = null;

        foreach (KeyValuePair<int, Skill> p in skills)
        {
            if (p.Key > 0 && p.Key <= points)
                ret = p.Value;
            else if (p.Key < 0 && p.Key >= points && ret == null)
                ret = p.Value;
        }

        return ret;
    }

    /// <summary>
    /// Never finds the torso-inc entry.
    /// </summary>
    static internal Ability FindAbility(string name)
    {
        foreach (Ability ability in static_abilities)
        {
            if (ability.name == name && ability != SpecificAbility.torso_inc)
                return ability;
        }

        return null;
    }

    /// <summary>
    /// For the raw pieces of a charm table line, which may hold spaces or quotes.
    /// </summary>
    static internal Ability FindCharmAbility(string name)
    {
        return FindAbility(Module1.TrimWhitespace(name));
    }
}

/// <summary>
/// Trees that the code treats apart, set when the skills load.
/// </summary>
static class SpecificAbility
{
    public static Ability torso_inc;
    public static string torso_inc_desc;
    public static Ability rider;
    public static Ability infection_res;
}

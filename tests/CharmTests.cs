/*
 * Tests the charm tables, the charm generation checks, the best-charm lists and the charm context
 * menu against the shipped Data files.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using MH4GASS;
using Xunit;

public class CharmTests
{
    public CharmTests()
    {
        // xUnit creates a new instance for each test, so the data is reloaded every time. This
        // also restores shared state that other tests change, such as StringTable.text.
        Program.LoadData();
    }

    static Charm MakeCharm(uint slots, params object[] skills)
    {
        Charm charm = new Charm(slots);
        // The skills come as alternating name and amount. FindAbility never returns the torso-inc
        // tree.
        for (int i = 0; i < skills.Length; i += 2)
            charm.abilities.Add(new AbilityPair(Ability.FindAbility((string)skills[i]), (int)skills[i + 1]));
        return charm;
    }

    static List<Skill> Skills(params string[] names)
    {
        return names.Select(Skill.FindSkill).ToList();
    }

    static IEnumerable<string> Describe(List<Charm> list)
    {
        return list.Select(c => c.num_slots + " " + string.Join(", ", c.abilities.Select(a => a.ability.name + " " + a.amount)));
    }

    static string[] MenuTexts(string charm, uint table)
    {
        ContextMenuStrip strip = new ContextMenuStrip();
        Module1.PopulateCharmContextMenuList(strip, charm, table);
        return strip.Items.Cast<ToolStripItem>().Select(i => i.Text).ToArray();
    }

    [Fact]
    public void TablesLoadWithEachTreesBestFirstAmount()
    {
        // Ten rows of three bytes each for charm type 1.
        Assert.Equal(10 * 3, StaticData.skill1_table[1].Length);
        Assert.Equal(-5, StaticData.skill2_table[6][1]);
        // A running maximum over the types: index 0 stays 0 because type 0 has no table, and the
        // values never drop.
        Assert.Equal(new[] { 0, 0, 0, 7, 8, 10, 10 }, SpecificAbility.rider.max_vals1);
        // Stays null because no table lists this tree as a first skill.
        Assert.Null(SpecificAbility.infection_res.max_vals1);
    }

    [Fact]
    public void GeneratedCharmsAreFoundAndOthersAreNot()
    {
        List<Charm> list = new List<Charm>();
        Module1.GetDoubleSkillCharms(list, Skills("Attack Up (S)", "Defence Up (S)"), 1);
        Assert.NotEmpty(list);
        Assert.All(list, c => Assert.True(Module1.CanFind2SkillCharm(c)));
        Assert.False(Module1.CanFind2SkillCharm(MakeCharm(0, "Rider", 10, "Infection Res", 3)));

        Assert.True(Module1.IsRiderInfectionResCharm(MakeCharm(0, "Infection Res", 2, "Rider", 10)));
        // Differs from the previous charm only in its slot count and its skill order.
        Assert.False(Module1.IsRiderInfectionResCharm(MakeCharm(1, "Rider", 10, "Infection Res", 2)));
    }

    [Fact]
    public void BestCharmListsKeepTheBestOfEachSlotCount()
    {
        List<Charm> list = new List<Charm>();
        Module1.GetSingleSkillCharms(list, Skills("Attack Up (S)", "Negate Virus"), 1);
        Assert.Equal(new[] { "1 Attack 4", "2 Attack 4" }, Describe(list));

        Module1.GetDoubleSkillCharms(list, Skills("Attack Up (S)", "Defence Up (S)"), 1);
        Assert.Subset(new HashSet<string>(Describe(list)), new HashSet<string> { "2 Defence 5, Attack 3", "1 Attack 4", "2 Attack 4" });
        // Type 1 gives at most 2 slots, so no listed charm may exceed that.
        Assert.DoesNotContain(list, c => c.num_slots > 2 || c.abilities.Count == 2 && (c.abilities[0].amount > 5 || c.abilities[1].amount > 3));
    }

    [Fact]
    public void CharmMenuShowsCountsForOneTableOrAll()
    {
        string charm = "+10 Rider, +2 Infection Res OO-";
        Assert.Equal(new[] { charm, "", "2:  0  0  0  0  6  6" }, MenuTexts(charm, 2));
        Assert.Equal(new[] { charm, "", "Not reachable in this table" }, MenuTexts(charm, 16));
        string[] all = MenuTexts(charm, 0);
        // Table 0 asks for every table: the charm line, a separator, then one count row per table.
        Assert.Equal(2 + 15, all.Length);
        Assert.Equal("15:  0  0  0  0  12  12", all[16]);
        Assert.Equal(new[] { "+10 Rider ---", "", "1:  0  0  0  0  10  8" }, MenuTexts("+10 Rider ---", 1));
        // A charm with slots but no skills gets no table rows.
        Assert.Equal(new[] { "OO-", "" }, MenuTexts("OO-", 0));
    }
}

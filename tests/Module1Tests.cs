/*
 * Tests the Module1 menu builders, the debug-line writer, ability sums, the decoration comparison,
 * and the text and number parsers on the loaded data.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using MH4GASS;
using Xunit;

public class Module1Tests
{
    public Module1Tests()
    {
        Program.LoadData();
    }

    static string[] Texts(ContextMenuStrip strip)
    {
        return strip.Items.Cast<ToolStripItem>().Select(i => i.Text).ToArray();
    }

    [Fact]
    public void SkillAndDecorationMenus()
    {
        ContextMenuStrip strip = new ContextMenuStrip();
        Module1.PopulateSkillContextMenuList(strip, Ability.FindAbility("Defence"));
        // Thresholds come in ascending order from the tree's SortedDictionary, so negative skills
        // come first.
        Assert.Equal(new[] { "Defence", "", "-15: Defence Down (M)", "-10: Defence Down (S)", "10: Defence Up (S)", "15: Defence Up (M)" },
            Texts(strip));
        // Item 3 is the -10 skill, shown in red; item 4 is the +10 skill, which is not red.
        Assert.Equal(Color.Red, strip.Items[3].ForeColor);
        Assert.NotEqual(Color.Red, strip.Items[4].ForeColor);

        Decoration decoration = new Decoration();
        decoration.name = "Attack Jewel";
        decoration.jap_name = "攻撃珠";
        decoration.slots_required = 2;
        decoration.abilities.Add(new AbilityPair(Ability.FindAbility("Attack"), 2));
        // An amount of 0 shows the tree name alone, with no number, as "Guard" below.
        decoration.abilities.Add(new AbilityPair(Ability.FindAbility("Guard"), 0));
        decoration.components.Add(new MaterialComponent { amount = 1, material = new Material { name = "Iron Ore" } });
        strip = new ContextMenuStrip();
        Module1.PopulateDecorationContextMenuList(strip, decoration);
        // The Japanese name appears as a second title line while japanese is false.
        Assert.Equal(new[] { "Attack Jewel", "攻撃珠", "", "OO-", "", "2 Attack", "Guard", "", "1x Iron Ore" }, Texts(strip));

        decoration.components2.Add(new MaterialComponent { amount = 3, material = new Material { name = "Raw Hide" } });
        // japanese is static and shared by every test, so it is reset right after the menu is
        // built. Serial test runs keep other tests from seeing it set.
        StringTable.japanese = true;
        strip = new ContextMenuStrip();
        Module1.PopulateDecorationContextMenuList(strip, decoration);
        StringTable.japanese = false;
        // With japanese set, the Japanese title line is gone and components2 follows after its own
        // separator.
        Assert.Equal(new[] { "Attack Jewel", "", "OO-", "", "2 Attack", "Guard", "", "1x Iron Ore", "", "3x Raw Hide" }, Texts(strip));
    }

    [Fact]
    public void DebugLinesAbilitySumsAndDecorationOrder()
    {
        string[] lines = new string[5];
        // Writing begins at index 1, so index 0 stays null.
        Module1.AppendDebugLines(lines, 1, PingTypeID.PingComponentID, 7);
        Assert.Equal(new[] { null, "[ASStoDex]", "IsASStoDex=1", "ASStoDex_Dex=Itm", "ASStoDex_ID=7" }, lines);
        Assert.Equal("Skl", Module1.GetPingTypeString(PingTypeID.PingSkillID));

        Dictionary<Ability, int> map = new Dictionary<Ability, int>();
        Armor helm = Armor.static_armors[0][0];
        // The factor scales each amount before it is added to the map, and the body armor's -1
        // factor subtracts.
        Module1.AccumulateAbilities(helm.abilities, map, 2);
        Module1.AccumulateAbilities(Armor.static_armors[1][0].abilities, map, -1);
        Assert.Equal(2, map[Ability.FindAbility("Attack")]);
        Assert.Equal(-1, map[Ability.FindAbility("Defence")]);

        Decoration one = new Decoration { slots_required = 1 };
        Decoration two = new Decoration { slots_required = 2 };
        one.abilities.Add(new AbilityPair(helm.abilities[0].ability, 1));
        two.abilities.AddRange(helm.abilities);
        // A one-slot jewel that has only the first of two's trees is expected not to be worse.
        // Adding the second tree flips the result, and then two counts as not worse than one.
        Assert.True(Module1.NotWorse(one, two));
        one.abilities.Add(new AbilityPair(helm.abilities[1].ability, 1));
        Assert.False(Module1.NotWorse(one, two));
        Assert.True(Module1.NotWorse(two, one));
    }

    [Fact]
    public void TextAndNumberHelpers()
    {
        List<String> pieces = new List<String>();
        Module1.Split(pieces, " a , \"b, c\" ,,d ", ',');
        // Spaces are trimmed, the quotes are dropped, the quoted text is still split at its comma,
        // and the empty piece between ",," is kept.
        Assert.Equal(new[] { "a", "b", "c", "", "d" }, pieces);
        Assert.Equal("x y", Module1.TrimWhitespace("  \"x y\" "));
        Assert.True(Module1.ContainsItem(pieces, "d"));
        Assert.False(Module1.ContainsItem(pieces, "e"));

        uint available = 9, required = 9;
        // "3!" sets only required; "4!1" in quotes sets required to 4 and available to 1; a plain
        // "5" sets available and clears required.
        Module1.ParseMaterialAmount(ref available, ref required, "3!");
        Assert.Equal(new uint[] { 9, 3 }, new[] { available, required });
        Module1.ParseMaterialAmount(ref available, ref required, "\"4!1\"");
        Assert.Equal(new uint[] { 1, 4 }, new[] { available, required });
        Module1.ParseMaterialAmount(ref available, ref required, "5");
        Assert.Equal(new uint[] { 5, 0 }, new[] { available, required });

        int i = 0;
        uint u = 0;
        // The expected results record that a three-digit input yields 12 and -12 in the signed
        // version but 123 in the unsigned one.
        Assert.True(Module1.ConvertInt(ref i, "123", StringTable.StringIndex.error));
        Assert.Equal(12, i);
        Assert.True(Module1.ConvertInt(ref i, "-123", StringTable.StringIndex.error));
        Assert.Equal(-12, i);
        Assert.True(Module1.ConvertUInt(ref u, "123", StringTable.StringIndex.error));
        Assert.Equal(123u, u);

        // Counts above 3 still show three filled slots.
        Assert.Equal(new[] { "---", "O--", "OO-", "OOO", "OOO" }, new uint[] { 0, 1, 2, 3, 4 }.Select(Module1.GetSlotString));
        Assert.Equal(2u, Module1.CountCharsInString("OO-", 'O'));
    }
}

/*
 * Tests the rank and village pickers and the SkillHelp window on the loaded data: which names the
 * list shows in skill mode and tree mode, the description lines and their colors, the selection
 * when modes switch, and the armor context menu opened from a description line.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using MH4GASS;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class SkillHelpTests
{
    public SkillHelpTests()
    {
        Program.LoadData();
    }

    static T Find<T>(Control form, string name) where T : Control
    {
        // Searches nested controls too; a missing name makes [0] throw IndexOutOfRangeException.
        return (T)form.Controls.Find(name, true)[0];
    }

    [Fact]
    public void PickersShowTheirLabelsOrPlainNumbers()
    {
        NumericUpDownHR hunter_rank = new NumericUpDownHR();
        NumericUpDownVE village_stars = new NumericUpDownVE();
        hunter_rank.Maximum = 12;
        hunter_rank.Value = 8;
        Assert.Equal("HR 8", hunter_rank.Text);
        hunter_rank.Value = 10;
        Assert.Equal("G Rank 2", hunter_rank.Text);
        hunter_rank.Value = 12;
        // A value at the picker's Maximum shows the any-rank label rather than a number.
        Assert.Equal("Any rank", hunter_rank.Text);
        village_stars.Value = 3;
        Assert.Equal("Village 3 Stars", village_stars.Text);

        // With no strings loaded, both pickers fall back to plain numbers. The next test's
        // constructor reloads the strings.
        StringTable.text = null;
        hunter_rank.Value = 9;
        village_stars.Value = 4;
        Assert.Equal("9", hunter_rank.Text);
        Assert.Equal("4", village_stars.Text);
    }

    [Fact]
    public void ListsPositiveSkillsByNameOrTheTrees()
    {
        using (SkillHelp help = new SkillHelp(0, true, true))
        {
            string[] names = Find<ListBox>(help, "listBox1").Items.Cast<string>().ToArray();
            // Skill mode lists only skills with positive points, sorted by name.
            Assert.Equal(Skill.static_skills.Where(s => s.points_required > 0).Select(s => s.name).OrderBy(n => n), names);
            Assert.Equal("Skill Help", help.Text);
        }
        using (SkillHelp help = new SkillHelp(0, false, false))
        {
            // Tree mode lists every tree in load order, torso-inc included.
            Assert.Equal(Ability.static_abilities.Select(a => a.name), Find<ListBox>(help, "listBox1").Items.Cast<string>());
        }
    }

    [Fact]
    public void SelectingASkillWritesItsTreeAndArmor()
    {
        // In skill mode, the first argument is the skill's index in Skill.static_skills.
        using (SkillHelp help = new SkillHelp(Skill.static_skills.IndexOf(Skill.FindSkill("Health +20")), true, false))
        {
            RichTextBox text = Find<RichTextBox>(help, "txtDescription");
            // The tree name comes first, then each skill with its signed threshold and description
            // in ascending order, then the armors that have the tree.
            Assert.Equal(new[] { "Health", "", "-10: Health -10.  Lowers maximum health by 10.",
                "+10: Health +20.  Raises maximum health by 20.", "", "Armor with this skill tree:", "Leather Helm", "" },
                text.Lines);
            text.Select(text.Text.IndexOf("-10"), 1);
            // Negative thresholds are colored red and positive ones black.
            Assert.Equal(Color.Red, text.SelectionColor);
            text.Select(text.Text.IndexOf("+10"), 1);
            Assert.Equal(Color.Black, text.SelectionColor);
        }
    }

    [Fact]
    public void SwitchingModesAndSelectInfoKeepTheTree()
    {
        using (SkillHelp help = new SkillHelp(Skill.static_skills.IndexOf(Skill.FindSkill("Defence Up (S)")), true, false))
        {
            ListBox list = Find<ListBox>(help, "listBox1");
            // Switching to tree mode selects the current skill's tree. Switching back is expected
            // to select "Defence Up (M)", not the skill the window opened with.
            help.SwitchModes(false);
            Assert.Equal("Defence", list.SelectedItem);
            help.SwitchModes(true);
            Assert.Equal("Defence Up (M)", list.SelectedItem);
            // With false, the index is a tree's static_index and the list selects that tree.
            help.SelectInfo(SpecificAbility.rider.static_index, false);
            Assert.Equal("Rider", list.SelectedItem);
        }
    }

    [Fact]
    public void TorsoIncShowsItsOwnDescriptionAndOnlyABadIndexSelectsNothing()
    {
        // In tree mode, the first argument is a tree's static_index.
        using (SkillHelp help = new SkillHelp(SpecificAbility.torso_inc.static_index, false, false))
        {
            // The torso-inc tree has no skills, so its description is torso_inc_desc followed by
            // the armor list.
            Assert.Equal(new[] { SpecificAbility.torso_inc_desc, "", "Armor with this skill tree:", "Bone Coil", "" },
                Find<RichTextBox>(help, "txtDescription").Lines);
        }
        using (SkillHelp help = new SkillHelp(99, true, false))
        {
            // An index outside the list leaves nothing selected.
            Assert.Equal(-1, Find<ListBox>(help, "listBox1").SelectedIndex);
        }
        using (SkillHelp help = new SkillHelp(Skill.static_skills.IndexOf(Skill.FindSkill("Fire Res +10")), true, false))
        {
            Assert.Equal("Fire Res +10", Find<ListBox>(help, "listBox1").SelectedItem);
        }
    }

    [Fact]
    public void RightClickOnAnArmorLineOpensItsMenuThatCopies()
    {
        using (SkillHelp help = new SkillHelp(Skill.static_skills.IndexOf(Skill.FindSkill("Health +20")), true, false))
        {
            // The window must be shown so the text box has a handle and GetPositionFromCharIndex
            // returns real coordinates.
            help.Show();
            RichTextBox text = Find<RichTextBox>(help, "txtDescription");
            Point p = text.GetPositionFromCharIndex(text.Text.IndexOf("Leather Helm"));
            // Moves the point a few pixels inside the first character of "Leather Helm" so it is
            // not on the character's edge.
            p.Offset(3, 3);
            // The cursor is placed where a right-click on the armor line would be before the menu
            // is opened.
            Cursor.Position = text.PointToScreen(p);
            text.ContextMenuStrip.Show(text, p);

            ToolStripItemCollection items = text.ContextMenuStrip.Items;
            Assert.Equal(new[] { "Leather Helm", "レザーヘルム", "", "O--", "", "Defence: 10 (max 40)", "Fire: 2", "Water: 0",
                "Thunder: 1", "Ice: 0", "Dragon: 0", "", "2 Attack", "1 Health", "", "2x Iron Ore", "1x Raw Hide" },
                items.Cast<ToolStripItem>().Select(i => i.Text));
            // Item 12, "2 Attack", carries a drop-down with the tree's skills; index 2 there is
            // the -10 skill, shown in red.
            ToolStripItemCollection tree = ((ToolStripMenuItem)items[12]).DropDownItems;
            Assert.Equal("-10: Attack Down (S)", tree[2].Text);
            Assert.Equal(Color.Red, tree[2].ForeColor);

            // Clicking a material row puts only the material's name on the clipboard, without its
            // amount.
            items[15].PerformClick();
            Assert.Equal("Iron Ore", Clipboard.GetText());
            text.ContextMenuStrip.Close();
        }
    }
}

/*
 * Holds a type tag and index that identify an item, comparers that sort skills and trees by name,
 * a menu row that shows one charm table's counts, and extension methods that forward to Module1
 * helpers.
 */
using System;
using System.Windows.Forms;

enum PingTypeID
{
    PingArmorID,
    PingDecorationID,
    PingComponentID,
    PingSkillID
}

class IDInfo
{
    public PingTypeID type_id;
    public uint index;
}

static class Utility
{
    static internal int CompareSkillNames(Skill a, Skill b)
    {
        // String.Compare is culture-sensitive, and a null name sorts before any other name.
        return String.Compare(a.name, b.name);
    }

    static internal int CompareAbilityNames(Ability a, Ability b)
    {
        return String.Compare(a.name, b.name);
    }

    /// <summary>
    /// A menu line that shows a charm table's number and its six counts, one per charm type.
    /// </summary>
    internal class ToolHost : ToolStripControlHost
    {
        public ToolHost(uint table, int count1, int count2, int count3, int count4, int count5, int count6)
            : base(new Label())
        {
            Control.AutoSize = true;
            // Joined with two spaces, so table 2 with counts 0,0,0,0,6,6 reads "2:  0  0  0  0  6
            // 6".
            Control.Text = String.Join("  ", table + ":", count1, count2, count3, count4, count5, count6);
        }
    }
}

static class Extensions
{
    static internal void SuspendDrawing(this Control control)
    {
        Module1.SuspendDrawing(control);
    }

    static internal void ResumeDrawing(this Control control)
    {
        Module1.ResumeDrawing(control);
    }

    static internal string StripAmpersands(this string input)
    {
        return Module1.StripAmpersands(input);
    }

    static internal void Build_ContextMenuStrip_Armor(this ContextMenuStrip strip, Armor armor)
    {
        Module1.PopulateArmorContextMenuList(strip, armor);
    }
}

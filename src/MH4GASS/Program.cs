/*
 * Loads all data, then builds the main window with a menu entry that opens the skill help and two
 * number pickers, one for rank (1 to 12) and one for village stars (1 to 6), and runs the form.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace MH4GASS
{
    static class Program
    {
        /// <summary>
        /// Windows Forms requires a single-threaded apartment for the clipboard and common dialogs.
        /// </summary>
        [STAThread]
        static void Main()
        {
            // Must come first, because the menu text below reads StringTable.text, which is null
            // until it is loaded.
            LoadData();

            Form form = new Form();
            MenuStrip menu = new MenuStrip();
            // Each click creates and shows a new window.
            menu.Items.Add(StringTable.text[20], null, (sender, e) => new SkillHelp(0, true, false).Show());

            NumericUpDownHR hunter_rank = new NumericUpDownHR();
            hunter_rank.Minimum = 1;
            hunter_rank.Maximum = 12;
            hunter_rank.Location = new Point(12, 40);

            NumericUpDownVE village_stars = new NumericUpDownVE();
            village_stars.Minimum = 1;
            village_stars.Maximum = 6;
            village_stars.Location = new Point(150, 40);

            form.Controls.Add(hunter_rank);
            form.Controls.Add(village_stars);
            form.Controls.Add(menu);
            form.MainMenuStrip = menu;
            Application.Run(form);
        }

        /// <summary>
        /// Loads the strings, the skill trees, the armor and the charm tables from the Data folder
        /// beside the exe.
        /// </summary>
        static internal void LoadData()
        {
            // Resolved from the exe's folder, not the working directory.
            string folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data");

            StringTable.LoadStrings(Path.Combine(folder, "strings.csv"));
            // Skills must load before the armor and charm tables, which look up trees by name or
            // index.
            Skill.LoadSkills(Path.Combine(folder, "skills.csv"));
            Armor.LoadArmors(Path.Combine(folder, "armor.csv"));
            StaticData.LoadCharmTables(folder);
        }
    }
}

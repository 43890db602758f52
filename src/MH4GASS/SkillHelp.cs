/*
 * Shows a help window that lists either skills or skill trees and describes the one picked.
 * Picking an entry writes the tree's point values with the skills they grant, then every armor
 * piece that has that tree, into a read-only rich text box. The radio buttons set the mode and
 * refill the list through RadioButtonChanged. The list then reselects the entry tied to
 * last_selected_ability, so a choice carries over between modes. The armor lines are recorded in
 * armors from armor_list_begin on, so a right-click on one can build an armor context menu.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace MH4GASS
{
	public class SkillHelp : Form
	{
		/// <summary>
		/// Set only in RadioButtonChanged; true while the list box shows skills rather than skill
		/// trees.
		/// </summary>
		private bool skill_mode;
		private bool alphabetic;
		/// <summary>
		/// Index in txtDescription.Lines of the first armor name; armors[k] belongs to line
		/// armor_list_begin + k. It is -1 while a description is being rebuilt.
		/// </summary>
		private int armor_list_begin;
		private readonly List<Armor> armors = new List<Armor>();
		private readonly List<Skill> skills = new List<Skill>();
		private readonly List<Ability> abilities = new List<Ability>();
		/// <summary>
		/// Shared by both modes so the selection follows when switching; skill mode stores the
		/// chosen skill's tree.
		/// </summary>
		private Ability last_selected_ability;
		private ListBox listBox1;
		private GroupBox grpSkills;
		private GroupBox grpDescription;
		private GroupBox grpShow;
		private RichTextBox txtDescription;
		private RadioButton rdoSkills;
		private RadioButton rdoAbilities;
		private IContainer components;
		private ContextMenuStrip cmsDescription;

		public SkillHelp(int static_index, bool skill_based, bool alphabetic)
		{
			InitializeComponent();

			txtDescription.Text = StringTable.text[126];
			rdoSkills.Text = StringTable.text[70];
			Point p = rdoAbilities.Location;
			// Places rdoAbilities 19 pixels past the right edge of rdoSkills, because the
			// translated label can change its width. The group box is then widened to fit both.
			rdoAbilities.Location = new Point(rdoSkills.Location.X + 19 + rdoSkills.Width, p.Y);
			rdoAbilities.Text = StringTable.text[127];
			grpShow.Size = new Size(rdoAbilities.Location.X + 22 + rdoAbilities.Width, grpShow.Size.Height);
			grpShow.Text = StringTable.text[125];
			grpSkills.Text = StringTable.text[70];
			grpSkills.Size = new Size(grpShow.Size.Width, grpSkills.Size.Height);
			grpDescription.Text = StringTable.text[126];
			grpDescription.Location = new Point(grpShow.Location.X + 6 + grpShow.Size.Width, grpDescription.Location.Y);
			// The description box takes the rest of the form width, less a 28-pixel margin.
			grpDescription.Size = new Size(Width - grpDescription.Location.X - 28, grpDescription.Size.Height);
			Text = StringTable.text[20].StripAmpersands();

			this.alphabetic = alphabetic;
			foreach (Skill s in Skill.static_skills)
			{
				// Skills with points_required of zero or less are left out, so selecting one of
				// them finds no list position.
				if (s.points_required > 0) skills.Add(s);
			}
			if (alphabetic) skills.Sort(Utility.CompareSkillNames);
			last_selected_ability = null;
			abilities.AddRange(Ability.static_abilities);
			if (alphabetic) abilities.Sort(Utility.CompareAbilityNames);

			// Fills the list box through the radio button's CheckedChanged handler, so this must
			// run before any selection is made.
			SwitchModes(skill_based);
			// Checks the index against the static list of the chosen mode before SelectInfo
			// indexes into it.
			if (static_index < 0 || static_index >= (skill_mode ? Skill.static_skills.Count : Ability.static_abilities.Count)) return;
			SelectInfo(static_index, skill_mode);
		}

		public void SelectInfo(int static_index, bool new_mode)
		{
			if (new_mode != skill_mode) SwitchModes(new_mode);
			// Turns the static index into a position in the local, possibly sorted, list; IndexOf
			// gives -1 when the item is absent, which clears the selection.
			if (skill_mode) listBox1.SelectedIndex = skills.IndexOf(Skill.static_skills[static_index]);
			else listBox1.SelectedIndex = abilities.IndexOf(Ability.static_abilities[static_index]);
		}

		public void SwitchModes(bool use_skills)
		{
			// Setting Checked raises CheckedChanged, which rebuilds the list; this does nothing if
			// that button is already checked.
			if (use_skills) rdoSkills.Checked = true;
			else rdoAbilities.Checked = true;
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			try {
				if(disposing) {
					if(components != null) components.Dispose();
				}
			
			} finally {
				base.Dispose(disposing);
			}
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.listBox1 = new System.Windows.Forms.ListBox();
			this.grpSkills = new System.Windows.Forms.GroupBox();
			this.grpDescription = new System.Windows.Forms.GroupBox();
			this.txtDescription = new System.Windows.Forms.RichTextBox();
			this.cmsDescription = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.grpShow = new System.Windows.Forms.GroupBox();
			this.rdoSkills = new System.Windows.Forms.RadioButton();
			this.rdoAbilities = new System.Windows.Forms.RadioButton();
			this.grpSkills.SuspendLayout();
			this.grpDescription.SuspendLayout();
			this.grpShow.SuspendLayout();
			this.SuspendLayout();
			// 
			// listBox1
			// 
			this.listBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
| System.Windows.Forms.AnchorStyles.Left) 
| System.Windows.Forms.AnchorStyles.Right)));
			this.listBox1.FormattingEnabled = true;
			this.listBox1.Location = new System.Drawing.Point(6, 19);
			this.listBox1.Name = "listBox1";
			this.listBox1.Size = new System.Drawing.Size(158, 342);
			this.listBox1.TabIndex = 0;
			this.listBox1.SelectedIndexChanged += new System.EventHandler(this.listBox1_SelectedIndexChanged);
			// 
			// grpSkills
			// 
			this.grpSkills.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
| System.Windows.Forms.AnchorStyles.Left)));
			this.grpSkills.Controls.Add(this.listBox1);
			this.grpSkills.Location = new System.Drawing.Point(12, 65);
			this.grpSkills.Name = "grpSkills";
			this.grpSkills.Size = new System.Drawing.Size(170, 380);
			this.grpSkills.TabIndex = 1;
			this.grpSkills.TabStop = false;
			this.grpSkills.Text = "Skills";
			// 
			// grpDescription
			// 
			this.grpDescription.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
| System.Windows.Forms.AnchorStyles.Left) 
| System.Windows.Forms.AnchorStyles.Right)));
			this.grpDescription.Controls.Add(this.txtDescription);
			this.grpDescription.Location = new System.Drawing.Point(188, 12);
			this.grpDescription.Name = "grpDescription";
			this.grpDescription.Size = new System.Drawing.Size(720, 433);
			this.grpDescription.TabIndex = 2;
			this.grpDescription.TabStop = false;
			this.grpDescription.Text = "Description";
			// 
			// txtDescription
			// 
			this.txtDescription.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
| System.Windows.Forms.AnchorStyles.Left) 
| System.Windows.Forms.AnchorStyles.Right)));
			this.txtDescription.ContextMenuStrip = this.cmsDescription;
			this.txtDescription.Location = new System.Drawing.Point(6, 19);
			this.txtDescription.Name = "txtDescription";
			this.txtDescription.ReadOnly = true;
			this.txtDescription.Size = new System.Drawing.Size(708, 408);
			this.txtDescription.TabIndex = 0;
			this.txtDescription.Text = "";
			this.txtDescription.WordWrap = false;
			// 
			// cmsDescription
			// 
			this.cmsDescription.Name = "cmsDescription";
			this.cmsDescription.Size = new System.Drawing.Size(61, 4);
			this.cmsDescription.Opening += new System.ComponentModel.CancelEventHandler(this.cmsDescription_Opening);
			this.cmsDescription.Closing += new System.Windows.Forms.ToolStripDropDownClosingEventHandler(this.cmsDescription_Closing);
			// 
			// grpShow
			// 
			this.grpShow.Controls.Add(this.rdoSkills);
			this.grpShow.Controls.Add(this.rdoAbilities);
			this.grpShow.Location = new System.Drawing.Point(12, 12);
			this.grpShow.Name = "grpShow";
			this.grpShow.Size = new System.Drawing.Size(170, 47);
			this.grpShow.TabIndex = 3;
			this.grpShow.TabStop = false;
			this.grpShow.Text = "Show";
			// 
			// rdoSkills
			// 
			this.rdoSkills.AutoSize = true;
			this.rdoSkills.Location = new System.Drawing.Point(6, 19);
			this.rdoSkills.Name = "rdoSkills";
			this.rdoSkills.Size = new System.Drawing.Size(49, 17);
			this.rdoSkills.TabIndex = 0;
			this.rdoSkills.TabStop = true;
			this.rdoSkills.Text = "Skills";
			this.rdoSkills.UseVisualStyleBackColor = true;
			this.rdoSkills.CheckedChanged += new System.EventHandler(this.RadioButtonChanged);
			// 
			// rdoAbilities
			// 
			this.rdoAbilities.AutoSize = true;
			this.rdoAbilities.Location = new System.Drawing.Point(74, 19);
			this.rdoAbilities.Name = "rdoAbilities";
			this.rdoAbilities.Size = new System.Drawing.Size(74, 17);
			this.rdoAbilities.TabIndex = 1;
			this.rdoAbilities.TabStop = true;
			this.rdoAbilities.Text = "Skill Trees";
			this.rdoAbilities.UseVisualStyleBackColor = true;
			this.rdoAbilities.CheckedChanged += new System.EventHandler(this.RadioButtonChanged);
			// 
			// SkillHelp
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(920, 453);
			this.Controls.Add(this.grpShow);
			this.Controls.Add(this.grpDescription);
			this.Controls.Add(this.grpSkills);
			this.Name = "SkillHelp";
			this.Text = "Skill Help";
			this.grpSkills.ResumeLayout(false);
			this.grpDescription.ResumeLayout(false);
			this.grpShow.ResumeLayout(false);
			this.grpShow.PerformLayout();
			this.ResumeLayout(false);

		}
		#endregion

		private void SelectInfoInternal(string name)
		{
			Skill skill = null;
			Ability a = null;
			List<Ability> selected_abilities = null;
			Armor armor = null;
			if (skill_mode) {
				skill = Skill.FindSkill(name);
				if (skill == null) return;
				last_selected_ability = skill.ability;
			}
			else {
				a = Ability.FindAbility(name);
				if (a == null) {
					// FindAbility does not return torso_inc, so its name is matched directly.
					if (name == SpecificAbility.torso_inc.name) a = SpecificAbility.torso_inc;
					else return;
				}
				last_selected_ability = a;
			}
			armors.Clear();
			armor_list_begin = -1;
			txtDescription.SuspendDrawing();
			txtDescription.Text = last_selected_ability.name;
			txtDescription.AppendText(Environment.NewLine);
			txtDescription.AppendText(Environment.NewLine);
			if (last_selected_ability == SpecificAbility.torso_inc) {
				// Assigning Text replaces the name heading already written with the fixed
				// torso_inc description.
				txtDescription.Text = SpecificAbility.torso_inc_desc;
				txtDescription.AppendText(Environment.NewLine);
			}
			else {
				foreach (KeyValuePair<int, Skill> j in last_selected_ability.skills) {
					// Colors each entry by its point value. A value of 10 becomes "+10: name.
					// description" in black; -10 becomes "-10: ..." in red.
					int start = txtDescription.TextLength;
					if (j.Key > 0) txtDescription.AppendText("+");
					txtDescription.AppendText(j.Key + ": ");
					txtDescription.AppendText(j.Value.name);
					txtDescription.AppendText(".  " + j.Value.description);
					txtDescription.AppendText(Environment.NewLine);
					txtDescription.SelectionStart = start;
					txtDescription.SelectionLength = txtDescription.TextLength - start;
					txtDescription.SelectionColor = (j.Key >= 0) ? Color.Black : Color.Red;
				}
			}
			txtDescription.AppendText(Environment.NewLine);
			txtDescription.AppendText(StringTable.text[128]);
			txtDescription.AppendText(Environment.NewLine);
			// The text ends with a newline, so the last line is empty, and that is where the first
			// armor name goes. With 6 lines, the index is 5.
			armor_list_begin = txtDescription.Lines.Length - 1;
			selected_abilities = new List<Ability>();
			selected_abilities.Add(last_selected_ability);
			// Scans the five armor lists in Armor.static_armors in order; armors keeps that same
			// order.
			for (int i = 0; i < 5; i++) {
				for (int j = 0; j < Armor.static_armors[i].Count; j++) {
					armor = Armor.static_armors[i][j];
					if (armor.ContainsAnyAbility(selected_abilities)) {
						txtDescription.AppendText(armor.name);
						txtDescription.AppendText(Environment.NewLine);
						armors.Add(armor);
					}
				}
			}
			// Selects all the text to set one font, then collapses the selection so nothing stays
			// highlighted.
			txtDescription.Select(0, 0);
			txtDescription.SelectionStart = 0;
			txtDescription.SelectionLength = txtDescription.Text.Length;
			txtDescription.SelectionFont = new Font("Microsoft Sans Serif", txtDescription.Font.Size);
			txtDescription.SelectionLength = 0;
			txtDescription.ResumeDrawing();
		}

		private void listBox1_SelectedIndexChanged(object sender, EventArgs e)
		{
			// The index is -1 after the list is cleared or when IndexOf found nothing.
			if (listBox1.SelectedIndex < 0) txtDescription.Clear();
			else SelectInfoInternal(listBox1.Items[listBox1.SelectedIndex].ToString());
		}

		private void RadioButtonChanged(object sender, EventArgs e)
		{
			Skill skill = null;
			skill_mode = (sender == rdoSkills);
			listBox1.BeginUpdate();
			listBox1.Items.Clear();
			if (skill_mode) {
				for (int i = 0; i < skills.Count; ++i) listBox1.Items.Add(skills[i].name);
				if (last_selected_ability != null) {
					// Reselects the skill that GetSkill(100) returns for the stored tree, or
					// clears the selection if it returns none.
					skill = last_selected_ability.GetSkill(100);
					if (skill != null) listBox1.SelectedIndex = skills.IndexOf(skill);
					else listBox1.SelectedIndex = -1;
				}
			}
			else {
				for (int i = 0; i < abilities.Count; ++i) listBox1.Items.Add(abilities[i].name);
				if (last_selected_ability != null) listBox1.SelectedIndex = abilities.IndexOf(last_selected_ability);
			}
			listBox1.EndUpdate();
		}

		private void cmsDescription_Opening(object sender, CancelEventArgs e)
		{
			int i;
			Armor armor = null;
			string str = null;

			cmsDescription.Items.Clear();
			// The menu is cancelled unless the click lands on an armor line.
			e.Cancel = true;
			Point position = MousePosition;
			position = txtDescription.PointToClient(position);
			i = txtDescription.GetCharIndexFromPosition(position);
			i = txtDescription.GetLineFromCharIndex(i);
			// A click below the last line can give a line index past the end.
			if (i >= txtDescription.Lines.Length) return;
			str = txtDescription.Lines[i];
			if (str == "") return;

			// Maps the clicked line to its armor; lines before armor_list_begin or past the armors
			// are ignored.
			if (i >= armor_list_begin && i - armor_list_begin < armors.Count) {
				armor = armors[i - armor_list_begin];
				cmsDescription.Build_ContextMenuStrip_Armor(armor);
				e.Cancel = false;
			}

		}

		private void cmsDescription_Closing(object sender, ToolStripDropDownClosingEventArgs e)
		{
		}

	}
}

using System;
using System.Windows.Forms;

namespace MH4GASS
{
    /// <summary>
    /// This is a class for a Hunter Rank version of the NumericUpDown.
    /// </summary>
    public class NumericUpDownHR : NumericUpDown
    {
	/// <summary>
	/// Default constructor.
	/// </summary>
        public NumericUpDownHR()
            : base()
        {
        }

	/// <summary>
	/// Overrides the default text that the numeric updown uses.
	/// </summary>
        protected override void UpdateEditText()
        {
            // Values up to 8 are shown with the first rank label, 9 to 11 with the second label
            // counted from 1 (10 shows 2), and 12 or more with a fixed label.
            int max_hunter_rank = 8;
            // Before the string table is loaded, the plain number is shown.
            if (StringTable.text == null)
            {
                Text = Value.ToString();
            }
            else if ((int)Value <= max_hunter_rank)
            {
                Text = StringTable.text[130].Replace("%1", Value.ToString() );
            }
            else if ((int)Value < 12)
            {
                Text = StringTable.text[131].Replace("%1", (Value - max_hunter_rank).ToString() );
            }
            else Text = StringTable.text[132];
        }
    }
}

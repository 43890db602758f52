using System;
using System.Windows.Forms;

namespace MH4GASS
{
    /// <summary>
    /// This is a class for a Village Star-type NumericUpDown.
    /// </summary>
    public class NumericUpDownVE : NumericUpDown
    {
	/// <summary>
	/// Default constructor.
	/// </summary>
        public NumericUpDownVE()
            : base()
        {
        }

	/// <summary>
	/// Overrides the default text that the numeric updown uses.
	/// </summary>
        protected override void UpdateEditText()
        {
            // Before the string table is loaded, the plain number is shown; after that, %1 in the
            // label is replaced by the value.
            if (StringTable.text == null)
            {
                Text = Value.ToString();
            }
            else
            {
                Text = StringTable.text[129].Replace("%1", Value.ToString());
            }
        }
    }
}

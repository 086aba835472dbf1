using System;
using System.Windows.Forms;

namespace Meldanix.Web.ManagementConsole
{
    /// <summary>
    /// An item of a settings combo box: a displayed name standing for a value.
    /// </summary>
    public abstract class ComboBoxOptionBase
    {
        /// <summary>
        /// The option's value as text, as the configuration stores it.
        /// </summary>
        protected abstract string ValueText { get; }

        /// <summary>
        /// Selects the option of the combo box whose value is the given text. Returns false, and
        /// leaves the selection as it is, when no option has that value.
        /// </summary>
        public static bool SelectComboBoxItem(ComboBox comboBox, string value)
        {
            foreach (object item in comboBox.Items)
            {
                ComboBoxOptionBase option = item as ComboBoxOptionBase;
                if (option != null && string.Equals(option.ValueText, value, StringComparison.Ordinal))
                {
                    comboBox.SelectedItem = item;
                    return true;
                }
            }
            return false;
        }
    }
}

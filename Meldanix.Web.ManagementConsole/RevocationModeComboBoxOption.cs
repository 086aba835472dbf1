using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;

namespace Meldanix.Web.ManagementConsole
{
    /// <summary>
    /// An option of the identity provider population's combo box for a
    /// <see cref="X509RevocationMode"/>, named after its value (as the configuration stores it).
    /// </summary>
    public class RevocationModeComboBoxOption : ComboBoxOption<X509RevocationMode>
    {
        public RevocationModeComboBoxOption( string name, X509RevocationMode value )
        {
            Name = name;
            Value = value;
        }

        /// <summary>
        /// Appends the options to cb.Items and selects the first. Online is added first, the mode a new population uses.
        /// </summary>
        public static void GenerateComboBoxOptions( ComboBox cb )
        {
            cb.Items.Add(new RevocationModeComboBoxOption(X509RevocationMode.Online.ToString(), X509RevocationMode.Online));
            cb.Items.Add(new RevocationModeComboBoxOption(X509RevocationMode.Offline.ToString(), X509RevocationMode.Offline));
            cb.Items.Add(new RevocationModeComboBoxOption(X509RevocationMode.NoCheck.ToString(), X509RevocationMode.NoCheck));
            cb.SelectedIndex = 0;
        }
    }
}

using System.Windows.Forms;

namespace Meldanix.Web.ManagementConsole
{
    /// <summary>
    /// An option of the identity provider population's combo box for a
    /// <see cref="Identity_Provider.IdpUserPopulation.DirectoryServiceAttributeType"/>, named after its value (as the configuration stores it).
    /// </summary>
    public class DirectoryServiceComboBoxOption : ComboBoxOption<Identity_Provider.IdpUserPopulation.DirectoryServiceAttributeType>
    {
        public DirectoryServiceComboBoxOption( string name, Identity_Provider.IdpUserPopulation.DirectoryServiceAttributeType value )
        {
            Name = name;
            Value = value;
        }

        /// <summary>
        /// Appends the options to cb.Items and selects the first. SAMAccountName is added first, the attribute a new population uses.
        /// </summary>
        public static void GenerateComboBoxOptions( ComboBox cb )
        {
            cb.Items.Add(new DirectoryServiceComboBoxOption(Identity_Provider.IdpUserPopulation.DirectoryServiceAttributeType.SAMAccountName.ToString(), Identity_Provider.IdpUserPopulation.DirectoryServiceAttributeType.SAMAccountName));
            cb.Items.Add(new DirectoryServiceComboBoxOption(Identity_Provider.IdpUserPopulation.DirectoryServiceAttributeType.UserPrincipalName.ToString(), Identity_Provider.IdpUserPopulation.DirectoryServiceAttributeType.UserPrincipalName));
            cb.SelectedIndex = 0;
        }
    }
}

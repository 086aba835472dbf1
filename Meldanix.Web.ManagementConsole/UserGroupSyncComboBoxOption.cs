using System.Windows.Forms;

namespace Meldanix.Web.ManagementConsole
{
    /// <summary>
    /// An option of the identity provider population's combo box for a
    /// <see cref="Identity_Provider.IdpUserPopulation.UserGroupSyncMethodType"/>, named after its value (as the configuration stores it).
    /// </summary>
    public class UserGroupSyncComboBoxOption : ComboBoxOption<Identity_Provider.IdpUserPopulation.UserGroupSyncMethodType>
    {
        public UserGroupSyncComboBoxOption( string name, Identity_Provider.IdpUserPopulation.UserGroupSyncMethodType value )
        {
            Name = name;
            Value = value;
        }

        /// <summary>
        /// Appends the options to cb.Items and selects the first. None is added first, so a new population syncs no user groups until a directory service is chosen, as IdpUserPopulation's default.
        /// </summary>
        public static void GenerateComboBoxOptions( ComboBox cb )
        {
            cb.Items.Add(new UserGroupSyncComboBoxOption(Identity_Provider.IdpUserPopulation.UserGroupSyncMethodType.None.ToString(), Identity_Provider.IdpUserPopulation.UserGroupSyncMethodType.None));
            cb.Items.Add(new UserGroupSyncComboBoxOption(Identity_Provider.IdpUserPopulation.UserGroupSyncMethodType.ConfiguredDirectoryService.ToString(), Identity_Provider.IdpUserPopulation.UserGroupSyncMethodType.ConfiguredDirectoryService));
            cb.SelectedIndex = 0;
        }
    }
}

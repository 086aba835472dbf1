using System.Windows.Forms;

namespace Meldanix.Web.ManagementConsole
{
    /// <summary>
    /// One entry of the <see cref="Undo"/> stack: the control whose web config key was changed,
    /// the tab page it stands on, and the key's value before the change.
    /// </summary>
    public class ModifiedKey
    {
        public Control LastKeyModified { get; set; }

        public TabPage LastKeyTabPage { get; set; }

        public string LastKeyOldVal { get; set; }
    }
}

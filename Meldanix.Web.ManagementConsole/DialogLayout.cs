using System.Windows.Forms;

namespace Meldanix.Web.ManagementConsole
{
    /// <summary>
    /// Places a labelled control on one row of the console's code-built dialogs.
    /// </summary>
    internal static class DialogLayout
    {
        public static void AddRow(Form form, string label, Control control, int top)
        {
            var lbl = new Label { Text = label, AutoSize = false };
            lbl.SetBounds(12, top + 3, 104, 20);
            control.SetBounds(120, top, form.ClientSize.Width - 132, 20);
            form.Controls.Add(lbl);
            form.Controls.Add(control);
        }
    }
}

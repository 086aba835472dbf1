using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Configuration;

namespace Meldanix.Web.ManagementConsole
{
    internal static class Utility
    {
        /// <summary>
        /// Generic confirmation that the user wants to save changes
        /// </summary>
        /// <param name="form">owning form</param>
        /// <param name="fileName">file that will be modified/saved</param>
        /// <returns>True when the user wants to save, False when they do not</returns>
        internal static bool ConfirmSave(Form form, string fileName)
        {
            // The session warning is appended after a blank line so it reads as a separate
            // paragraph below the file name.
            StringBuilder sb = new StringBuilder();
            sb.AppendLine(Localize.GetString("STR_RC_CONFIRM_CHANGES_IN", fileName));
            sb.AppendLine();
            
            sb.AppendLine(Localize.GetString("STR_RC_MODIFYING_WEBCONFIG_USERS_LOSE_SESSION"));
            
            const MessageBoxIcon messageBoxIcon = MessageBoxIcon.Warning;

            // Confirm that the configuration will be over written.
            var caption = Localize.GetString("STR_RC_CONFIRM");
            var result = MessageBox.Show(form, sb.ToString(), caption,
                                      MessageBoxButtons.YesNo,
                                      messageBoxIcon);

            return result == DialogResult.Yes;
        }

        /// <summary>
        /// Asks the user what to do with unsaved changes
        /// </summary>
        /// <param name="form">owning form</param>
        /// <param name="message">message shown to the user</param>
        /// <returns>The button the user chose (Yes, No or Cancel)</returns>
        internal static DialogResult ConfirmUnsavedChanges(Form form, string message)
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine(message);
            sb.AppendLine();

            sb.AppendLine(Localize.GetString("STR_RC_MODIFYING_WEBCONFIG_USERS_LOSE_SESSION"));

            const MessageBoxIcon messageBoxIcon = MessageBoxIcon.Warning;

            // Confirm if user wants to close the application 
            var caption = Localize.GetString("STR_RC_UNSAVED_CHANGES");
            var result = MessageBox.Show(form, sb.ToString(), caption,
                                      MessageBoxButtons.YesNoCancel,
                                      messageBoxIcon);
            

            return result;
        }

        /// <summary>
        /// Only one leading slash is removed; "//a" becomes "/a".
        /// </summary>
        internal static string RemoveLeadingSlash(string name)
        {
            if (name.StartsWith("/",StringComparison.Ordinal))
            {
                name = name.Remove(0, 1);
            }
            return name;
        }

        /// <summary>
        /// Adds a slash only when none is present, so calling it twice gives the same result as
        /// calling it once.
        /// </summary>
        internal static string PrependSlash(string name)
        {
            if (!name.StartsWith("/", StringComparison.Ordinal))
            {
                name = "/" + name;
            }
            return name;
        }


        internal static string GenerateDialogFileTypeFilter()
        {
            string filetypeFilter = string.Empty;
            try
            {
                // A missing key yields null, which skips this check; the Split below then throws
                // and the catch supplies the default filter.
                string fileTypes = ConfigurationManager.AppSettings.Get("ValidConfigFileTypes");
                if (fileTypes == string.Empty)
                    throw new Exception("No file types were found");

                // Extensions are listed without dots or spaces, e.g. "config,xml" becomes
                // "*.config;*.xml"; a space after a comma would stay in the pattern.
                string[] ext = fileTypes.Split(',');
                for (int i = 0; i < ext.Length; i++ )
                {
                    ext[i] = "*." + ext[i];
                }

                string filter = string.Join(";", ext);
                // The description and the pattern are separated by '|', and the pattern appears
                // twice: once in the visible label, once as the actual filter.
                filetypeFilter = string.Format("{0} ({1})|{1}", Localize.GetString("STR_RC_CONFIG_FILES"),filter);

            }
            catch (Exception)
            {
                // Any failure, including an empty or missing setting, falls back to xml and config
                // files so the dialog always gets a usable filter.
                filetypeFilter = string.Format("{0}(*.xml;*.config)|*.xml;*.config", Localize.GetString("STR_RC_CONFIG_FILES"));
            }

            return filetypeFilter;
        }
    }
}

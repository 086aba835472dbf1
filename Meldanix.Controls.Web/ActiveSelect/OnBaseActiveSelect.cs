using System;
using System.Configuration;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Meldanix.Applications.Web;

namespace Meldanix.Controls.Web.ActiveSelect
{
    /// <summary>
    /// OnBaseActiveSelect is a ActiveSelect control derivative that resolves its server
    /// resources through the web client's path configuration.
    /// </summary>
    public class OnBaseActiveSelect : ActiveSelect
    {

        /// <summary>
        /// Initializes a new instance of the <see cref="OnBaseActiveSelect"/> class.
        /// </summary>
        public OnBaseActiveSelect()
        {
            // The virtual root is taken from the dmsVirtualRoot app setting.
            VirtualRoot = ConfigurationManager.AppSettings["dmsVirtualRoot"];
        }


        /// <summary>
        /// Assembles the server path for a resource based on the configuration.
        ///
        /// </summary>
        /// <param name="path">The resource to get the fully qualified path for.</param>
        /// <param name="isExternalScript">Determines if the script comes from Web Resources</param>
        /// <returns>
        /// The fully qualified path to the server resource specified by path.
        /// </returns>
        protected override string GetServerPath(string path, bool isExternalScript = false)
        {

            string serverPath = null;

            // Script paths are resolved through the script lookup; all other resources use the
            // plain path lookup.
            if (path.EndsWith(".js"))
            {
                serverPath = WebPath.GetScript(path, isExternalScript);
            }
            else
            {
                serverPath = WebPath.Get(path);
            }
            return serverPath;
        }
    }
}

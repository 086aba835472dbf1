/*
 * A TableLayoutPanel with double buffering switched on at construction to reduce flicker when it
 * repaints.
 */
using System.Windows.Forms;

namespace Meldanix.Web.ManagementConsole.Logging
{
    public class BufferedTableLayout : TableLayoutPanel
    {
        public BufferedTableLayout()
            : base()
        {
            this.DoubleBuffered = true;
        }
    }
}

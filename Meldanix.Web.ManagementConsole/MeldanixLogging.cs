/*
 * Two plain structs pairing a name with a WinForms button and status label. One is for an event
 * log with its source. The other is for a performance counter with its counter names, help text
 * and counter type.
 */
using System.Collections;
using System.Diagnostics;
using System.Windows.Forms;
using Meldanix.Logging;
using Meldanix.Types;

namespace Meldanix.Web.ManagementConsole
{
    //Structure used for Performance  and Event Log Components
    public struct MeldanixEventLog
    {
        public string name;
        public string source;
        public Button logButton;
        public Label statusLabel;
    }

    public struct MeldanixPerfCounters
    {
        public string name;
        public Button counterButton;
        public Label statusLabel;
        public ArrayList counterNames;
        public string counterHelp;
        public PerformanceCounterType counterType;
    }
}

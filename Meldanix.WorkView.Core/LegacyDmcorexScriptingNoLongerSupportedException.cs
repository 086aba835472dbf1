using System;

namespace Meldanix.WorkView.Core {
    /// <summary>
    /// Thrown when an action is configured to run a legacy (vb) script, which is no longer
    /// supported.
    /// </summary>
    [Serializable]
    public class LegacyDmcorexScriptingNoLongerSupportedException : Exception {
        public LegacyDmcorexScriptingNoLongerSupportedException(string message)
            : base(message) {
        }
    }
}

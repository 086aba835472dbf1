namespace Meldanix.Unity.Common.Workview
{
    /// <summary>
    /// Constants used in <see cref="Meldanix.Unity.Common.Executor.WorkViewExecutor"/>
    /// </summary>
    public sealed class Constants
    {
        /// <summary>
        /// Constants used in Script result dictionary returned on RPC calls from <see cref="Meldanix.Unity.Common.Executor.WorkViewExecutor"/>
        /// </summary>
        public sealed class ScriptResult
        {
            /// <summary>
            /// Key string constant used to pass back to the Work View Client whether the script
            /// result returned back CancelAction = true/false. Identified as "CancelAction".
            /// </summary>
            public const string CANCELACTION = "CancelAction";

            /// <summary>
            /// Key string constant used to pass back to the Work View Client the script result's
            /// ReturnMessage = "some message". Identified as "ReturnMessage".
            /// </summary>
            public const string RETURNMESSAGE = "ReturnMessage";
        }
    }
}

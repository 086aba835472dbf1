namespace Meldanix.Core.UnityAPI
{
    /// <summary>
    /// Arguments used to execute an OnBase Unity Client Event Script
    /// </summary>
    public class UnityClientEventArguments
    {
        /// <summary>
        /// Both values are fixed at construction and exposed read-only.
        /// </summary>
        private readonly long _scriptedOperationID;
        private readonly UnityScriptArguments _scriptArguments;

        /// <summary>
        /// The scripted operation ID (DataPortID in scripteddataports for the AWSLaunchExtenor or AWSLaunchUnityForm script).
        /// </summary>
        public long ScriptedOperationID => _scriptedOperationID;

        /// <summary>
        /// The arguments that are specific to the scripted operation being executed.
        /// </summary>
        public UnityScriptArguments ScriptArguments => _scriptArguments;

        /// <summary>
        /// Creates the arguments for a scripted operation.
        /// </summary>
        /// <param name="scriptedOperationID">The scripted operation ID.</param>
        /// <param name="scriptArguments">The arguments specific to the scripted operation.</param>
        public UnityClientEventArguments(long scriptedOperationID, UnityScriptArguments scriptArguments)
        {
            _scriptedOperationID = scriptedOperationID;
            // Script arguments are stored as given, including null.
            _scriptArguments = scriptArguments;
        }
    }
}

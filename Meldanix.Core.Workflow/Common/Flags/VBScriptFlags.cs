using System;

namespace Meldanix.Core.Workflow.Common.Flags
{
    /// <summary>
    /// The bits of a script's flags field (VBSCRIPTTABLE.FLAGS) that the configuration repository
    /// reads; ExecuteInCore at the place the core script keeps it (Meldanix.Core.VBScript.ScriptFlags).
    /// </summary>
    [Flags]
    public enum VBScriptFlags : long
    {
        /// <summary>The script runs in the server module.</summary>
        ExecuteInCore = 0x40,
        /// <summary>A business rule engine script, not a workflow script; no code or data gives its bit.</summary>
        IsBusinessRuleEngineScript = 1L << 32,
    }
}

/*
 * Holds static strings naming one assembly, a type in it, a loader method and a submission method;
 * nothing here loads or calls them.
 */
using System.Runtime;

namespace Meldanix.Core
{
    public sealed class HISOnRampConstants
    {
        public HISOnRampConstants()
        { }

        public static readonly string HISOnRampAssembly = "Meldanix.Integrations.EISWorkflowMessaging.dll";
        public static readonly string HISOnRampClass = "Meldanix.Integrations.EISWorkflowMessaging.EISMessageItemHandler";
        public static readonly string HISOnRampClassLoader = "GetMessageItemHandler";
        public static readonly string HISOnRampMethod = "SubmitMessageToExternalAutofillOnRamp";
    }
}

/*
 * Holds static strings naming one assembly file, one fully qualified type and three methods;
 * nothing here loads or calls them.
 */
using System.Runtime;

namespace Meldanix.Core
{
    public sealed class EISExternalDataHandlerNames
    {
        /// <summary>
        /// Every member is static, so an instance made here carries no state.
        /// </summary>
        public EISExternalDataHandlerNames()
        { }

        public static readonly string EISAssembly = "Meldanix.Integrations.Server.dll";
        public static readonly string EISAssemblyHandler = "Meldanix.Integrations.Server.EISExternalDataHandler";
        public static readonly string GetWorkViewExternalClassFilterResults = "GetWorkViewExternalClassFilterResults"; 
        public static readonly string GetExternalAutoFillResults = "GetExternalAutoFillResults";
        public static readonly string GetExternalDataSetResults = "GetExternalDataSetResults";
    }
}

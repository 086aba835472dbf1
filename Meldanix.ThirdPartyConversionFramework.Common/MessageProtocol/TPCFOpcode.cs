/*
 * Message operation codes numbered in declaration order from NOP at zero, so inserting or
 * reordering members renumbers every later code.
 */
namespace Meldanix.ThirdPartyConversionFramework.Common.MessageProtocol
{
    public enum TPCFOpcode
    {
        NOP,

        InitializeSubprocess,

        CreateSubworker,

        RetrieveFile,

        ConvertDocument,

        /// <summary>
        /// From here on, each code corresponds by name to an IAppServerCallbacks method.
        /// </summary>
        GetFileAccessPluginInfo,

        GetConversionPluginInfo,

        GetKeywords,

        GetOnBaseFileExtensionMap,

        GetNotes,

        GetTempFile,

        LogConversionHistory,

        WriteDiagnosticLog,

        ManageTempFile
    }
}

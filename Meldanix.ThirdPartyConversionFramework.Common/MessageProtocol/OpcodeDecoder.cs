/*
 * Holds the lookup from each protocol opcode to its parameters type and its result type, stored as
 * a (parameters, result) tuple. A receiver can use the opcode carried in a message to find which
 * classes belong to it. The pairs mirror the Opcode overrides declared by those classes, so adding
 * a command means adding both classes and an entry here.
 */
using Meldanix.ConversionFrameworkPluginInterface;
using System;
using System.Collections.Generic;

namespace Meldanix.ThirdPartyConversionFramework.Common.MessageProtocol
{
    /// <summary>
    /// Item1 of each tuple is the TPCFParameters subclass and Item2 is the CommandResult subclass.
    /// The field is static and is built once, when the class is first used. Using the indexer with
    /// an opcode that has no entry throws KeyNotFoundException, so callers that may see other
    /// opcodes should use TryGetValue.
    /// </summary>
    public static class OpcodeDecoder
    {
        /// <summary>
        /// Mapping of TPCF opcodes to command parameter and command result types used in
        /// <see cref="TPCFMessage"/>s.
        /// </summary>
        public readonly static Dictionary<TPCFOpcode, (Type, Type)> OpcodeMapping =
            new Dictionary<TPCFOpcode, (Type, Type)>()
            {
                { TPCFOpcode.NOP, (typeof(NOPParameters), typeof(NOPResult)) },
                { TPCFOpcode.InitializeSubprocess,
                    (typeof(InitializeSubprocessParameters), typeof(InitializeSubprocessResults)) },
                { TPCFOpcode.CreateSubworker,
                    (typeof(CreateSubworkerParameters), typeof(CreateSubworkerResult)) },
                { TPCFOpcode.RetrieveFile,
                    (typeof(RetrieveFileParameters), typeof(RetrieveFileResult)) },
                { TPCFOpcode.ConvertDocument,
                    (typeof(ConvertDocumentParameters), typeof(ConvertDocumentResult)) },
                { TPCFOpcode.GetFileAccessPluginInfo,
                    (typeof(GetFileAccessPluginInfoParameters), typeof(GetFileAccessPluginInfoResults)) },
                { TPCFOpcode.GetConversionPluginInfo,
                    (typeof(GetConversionPluginInfoParameters), typeof(GetConversionPluginInfoResults)) },
                { TPCFOpcode.GetKeywords,
                    (typeof(GetKeywordsParameters), typeof(GetKeywordsResults)) },
                { TPCFOpcode.GetOnBaseFileExtensionMap,
                    (typeof(GetOnBaseFileExtensionMapParameters), typeof(GetOnBaseFileExtensionMapResults)) },
                { TPCFOpcode.GetTempFile,
                    (typeof(GetTempFileParameters), typeof(GetTempFileResults)) },
                { TPCFOpcode.GetNotes,
                    (typeof(GetNotesParameters), typeof(GetNotesResults)) },
                { TPCFOpcode.LogConversionHistory,
                    (typeof(LogConversionHistoryParameters), typeof(LogConversionHistoryResult)) },
                { TPCFOpcode.WriteDiagnosticLog,
                    (typeof(WriteDiagnosticLogParameters), typeof(WriteDiagnosticLogResult)) },
            };
    }
}

/*
 * Defines the result payload returned for each command of the worker message protocol. Each
 * concrete result reports a fixed opcode through the abstract Opcode property, and OpcodeDecoder
 * pairs that opcode with a matching parameters type. Several results carry no data and only
 * confirm that the command completed. A result travels inside a TPCFActionResult, and the caller
 * casts it back to the type it expects.
 */
using Meldanix.ConversionFrameworkPluginInterface;
using System;
using System.Collections.Generic;

namespace Meldanix.ThirdPartyConversionFramework.Common.MessageProtocol
{
    [Serializable]
    public abstract class CommandResult
    {
        /// <summary>
        /// Computed from the class rather than stored, so every instance of a given result class
        /// reports the same opcode.
        /// </summary>
        public abstract TPCFOpcode Opcode { get; }
    }

    [Serializable]
    public class NOPResult : CommandResult
    {
        public override TPCFOpcode Opcode => TPCFOpcode.NOP;
    }

    [Serializable]
    public class CreateSubworkerResult : CommandResult
    {
        public override TPCFOpcode Opcode => TPCFOpcode.CreateSubworker;

        /// <summary>
        /// Unique identifier to identify the subworker
        /// Used for all inter-subworker communication
        /// </summary>
        public string SubworkerID { get; set; }
    }

    [Serializable]
    public class GetFileAccessPluginInfoResults : CommandResult
    {
        public override TPCFOpcode Opcode => TPCFOpcode.GetFileAccessPluginInfo;

        public DataObjects.FileAccessPluginRecord PluginRecord { get; set; }
        public List<DataObjects.PluginParam> PluginParams { get; set; }
    }

    [Serializable]
    public class GetConversionPluginInfoResults : CommandResult
    {
        public override TPCFOpcode Opcode => TPCFOpcode.GetConversionPluginInfo;

        public DataObjects.ConversionPluginRecord PluginRecord { get; set; }
        public List<DataObjects.PluginParam> PluginParams { get; set; }
    }

    [Serializable]
    public class InitializeSubprocessResults : CommandResult
    {
        public override TPCFOpcode Opcode => TPCFOpcode.InitializeSubprocess;
    }

    [Serializable]
    public class GetKeywordsResults : CommandResult
    {
        public override TPCFOpcode Opcode => TPCFOpcode.GetKeywords;

        public List<string> Keywords { get; set; }
    }

    [Serializable]
    public class GetOnBaseFileExtensionMapResults : CommandResult
    {
        public override TPCFOpcode Opcode => TPCFOpcode.GetOnBaseFileExtensionMap;

        public Dictionary<string, Int64> OnBaseFileExtensions { get; set; }
    }

    [Serializable]
    public class GetNotesResults : CommandResult
    {
        public override TPCFOpcode Opcode => TPCFOpcode.GetNotes;

        public List<NoteData> NoteData { get; set; }
    }

    [Serializable]
    public class GetTempFileResults : CommandResult
    {
        public override TPCFOpcode Opcode => TPCFOpcode.GetTempFile;

        /// <summary>
        /// Carries a FileContent, which serializes a path and flags rather than the file's bytes,
        /// so the receiver opens the file through that path.
        /// </summary>
        public Content.FileContent TempFile { get; set; }
    }

    [Serializable]
    public class ManageTempFileResult : CommandResult
    {
        public override TPCFOpcode Opcode => TPCFOpcode.ManageTempFile;
    }

    [Serializable]
    public class RetrieveFileResult : CommandResult
    {
        public override TPCFOpcode Opcode => TPCFOpcode.RetrieveFile;

        /// <summary>
        /// Declared as the interface, so the object placed here has to be of a type the message
        /// serializer knows, such as SourceData from this assembly.
        /// </summary>
        public ISourceData SourceData { get; set; }
    }

    [Serializable]
    public class ConvertDocumentResult : CommandResult
    {
        public override TPCFOpcode Opcode => TPCFOpcode.ConvertDocument;

        public ConversionResult ConversionResult { get; set; }

        /// <summary>
        /// This is the only result type here that takes its payload in the constructor; it has no
        /// parameterless constructor.
        /// </summary>
        public ConvertDocumentResult(ConversionResult conversionResult)
        {
            this.ConversionResult = conversionResult;
        }
    }

    [Serializable]
    public class LogConversionHistoryResult : CommandResult
    {
        public override TPCFOpcode Opcode => TPCFOpcode.LogConversionHistory;
    }

    [Serializable]
    public class WriteDiagnosticLogResult : CommandResult
    {
        public override TPCFOpcode Opcode => TPCFOpcode.WriteDiagnosticLog;
    }
}

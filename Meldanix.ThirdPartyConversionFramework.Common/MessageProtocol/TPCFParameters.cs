/*
 * Defines the request payload for each command of the worker message protocol. Every concrete
 * class fixes its opcode through the abstract Opcode property, and TPCFAction copies that opcode
 * from the parameters it wraps, so an action's opcode always matches its payload. Each class is
 * paired with a result class in OpcodeDecoder, and SendReceiveMessage sends one of these objects
 * and casts the reply.
 */
using System;

namespace Meldanix.ThirdPartyConversionFramework.Common.MessageProtocol
{
    [Serializable]
    public abstract class TPCFParameters
    {
        /// <summary>
        /// Read-only and tied to the class, so a parameters object cannot be sent with an opcode
        /// that differs from its type.
        /// </summary>
        public abstract TPCFOpcode Opcode { get; }
    }

    [Serializable]
    public class NOPParameters : TPCFParameters
    {
        public override TPCFOpcode Opcode => TPCFOpcode.NOP;
    }

    [Serializable]
    public class InitializeSubprocessParameters : TPCFParameters
    {
        public override TPCFOpcode Opcode => TPCFOpcode.InitializeSubprocess;

        public string SubprocessDataSourceName { get; set; }
    }

    [Serializable]
    public class GetFileAccessPluginInfoParameters : TPCFParameters
    {
        public override TPCFOpcode Opcode => TPCFOpcode.GetFileAccessPluginInfo;

        /// <summary>
        /// The disk group number is the only input; the reply carries a file access plugin record
        /// and its list of parameters.
        /// </summary>
        public long ConversionDiskGroupNum { get; set; }
    }

    [Serializable]
    public class GetConversionPluginInfoParameters : TPCFParameters
    {
        public override TPCFOpcode Opcode => TPCFOpcode.GetConversionPluginInfo;

        public long ConversionDiskGroupNum { get; set; }
    }

    [Serializable]
    public class CreateSubworkerParameters : TPCFParameters
    {
        public override TPCFOpcode Opcode => TPCFOpcode.CreateSubworker;

        public string ServerCallbackConnectionID { get; set; }
    }

    [Serializable]
    public class GetKeywordsParameters : TPCFParameters
    {
        public override TPCFOpcode Opcode => TPCFOpcode.GetKeywords;

        public long DocumentID { get; set; }
        public long KeywordID { get; set; }
    }

    [Serializable]
    public class GetOnBaseFileExtensionMapParameters : TPCFParameters
    {
        public override TPCFOpcode Opcode => TPCFOpcode.GetOnBaseFileExtensionMap;
    }

    [Serializable]
    public class GetNotesParameters : TPCFParameters
    {
        public override TPCFOpcode Opcode => TPCFOpcode.GetNotes;

        public long DocumentID { get; set; }
    }

    [Serializable]
    public class GetTempFileParameters : TPCFParameters
    {
        public override TPCFOpcode Opcode => TPCFOpcode.GetTempFile;

        /// <summary>
        /// The requested extension; the reply is a GetTempFileResults whose FileContent holds a
        /// path.
        /// </summary>
        public string FileExtension { get; set; }
    }

    [Serializable]
    public class ManageTempFileParameters : TPCFParameters
    {
        public override TPCFOpcode Opcode => TPCFOpcode.ManageTempFile;

        public string FilePath { get; set; }
    }

    [Serializable]
    public class RetrieveFileParameters : TPCFParameters
    {
        public override TPCFOpcode Opcode => TPCFOpcode.RetrieveFile;

        /// <summary>
        /// A file is identified by disk group, document and file identifier together; the reply
        /// carries its content as ISourceData.
        /// </summary>
        public long ConversionDiskGroupNum { get; set; }
        public long DocumentID { get; set; }
        public string FileIdentifier { get; set; }
    }

    [Serializable]
    public class ConvertDocumentParameters : TPCFParameters
    {
        public override TPCFOpcode Opcode => TPCFOpcode.ConvertDocument;

        /// <summary>
        /// Typed as the concrete snapshot class, which the restricted serializer includes among its
        /// known types; a non-generic interface-typed property would be skipped there.
        /// </summary>
        public DataObjects.TPCFDocumentToConvertBase DocumentToConvert { get; set; }
    }

    [Serializable]
    public class LogConversionHistoryParameters : TPCFParameters
    {
        public override TPCFOpcode Opcode => TPCFOpcode.LogConversionHistory;

        public long DiskGroupNum { get; set; }
        public long ItemNum { get; set; }
        public long Action { get; set; }
        public long ExtraInfo { get; set; }
        public string Message { get; set; }
    }

    [Serializable]
    public class WriteDiagnosticLogParameters : TPCFParameters
    {
        public override TPCFOpcode Opcode => TPCFOpcode.WriteDiagnosticLog;

        public string Message { get; set; }
        /// <summary>
        /// Uses the shared log level enum; the matching result carries no data.
        /// </summary>
        public Interfaces.TPCFLogLevel Level { get; set; }
    }
}

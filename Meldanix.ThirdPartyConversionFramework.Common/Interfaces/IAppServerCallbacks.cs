/*
 * Declares the calls that code can make back to the application server: keyword, note and file
 * extension lookups, temporary file handling, plugin lookup by conversion disk group, and history
 * and diagnostic logging.
 */
using Meldanix.ConversionFrameworkPluginInterface;
using Meldanix.ThirdPartyConversionFramework.Common.Content;
using System.Collections.Generic;

namespace Meldanix.ThirdPartyConversionFramework.Common.Interfaces
{
    public interface IAppServerCallbacks
    {
        List<string> GetKeywords(long documentID, long keywordID);

        Dictionary<string, long> GetOnBaseFileExtensionMap();

        List<INoteData> GetNotes(long documentId);

        FileContent GetTempFile(string extension);

        void ManageTempFile(string filepath);

        ( IConversionPluginRecord PluginRecord, List<IPluginParam> PluginParams) GetFileAccessPluginInfo(long conversionDiskGroupNum);

        (IConversionPluginRecord PluginRecord, List<IPluginParam> PluginParams) GetConversionPluginInfo(long conversionDiskGroupNum);

        /// <summary>
        /// Takes the same five values, in the same order, as ITPCFDataAccess.InsertHistoryLogEntry.
        /// </summary>
        void LogToConversionHistory(long diskGroupNum, long itemNum, long action, long extraInfo, string message);

        void WriteDiagnosticLog(TPCFLogLevel logLevel, string message);
    }
}

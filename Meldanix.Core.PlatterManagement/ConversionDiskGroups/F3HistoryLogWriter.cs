/*
 * Formats conversion events as history-log entries and writes each through a new document logger
 * from the factory. Each public method picks an action, a number for the extra-info slot and a
 * message, then passes them to the private WriteHistoryLogEntry, which builds the tracking info
 * from the disk group and item number.
 */
using System.IO;
using System.Reflection;

using Meldanix.Common.Core.Model.PlatterManagement;
using Meldanix.PlatterManagement.F3;

namespace Meldanix.Core.PlatterManagement.ConversionDiskGroups
{
    internal class F3HistoryLogWriter
    {
        private IF3Context _conversionContext;
        private IF3LoggerFactory _f3LoggerFactory;

        internal F3HistoryLogWriter(IF3Context conversionContext, IF3LoggerFactory f3LoggerFactory)
        {
            _conversionContext = conversionContext;
            _f3LoggerFactory = f3LoggerFactory;
        }

        internal virtual void WriteHistoryLogEntry_Error(long conversionDiskGroup, long documentID, string message)
        {
            // Errors carry no extra number, so 0 is passed.
            WriteHistoryLogEntry(conversionDiskGroup, documentID, ConversionHistoryAction.Error, 0, message);
        }

        internal void WriteHistoryLogEntry_PerformedConversion(ThirdPartyConversionFramework.Common.Interfaces.IConversionPluginRecord plugin, long documentID)
        {
            // Only the file name is kept, e.g. C:\plugins\conv.dll gives conv.dll.
            var pluginFileName = Path.GetFileName(plugin.PluginFilePath);
            // This is the executing assembly's version, not the plugin's; the plugin's own version
            // appears in parentheses.
            var version = Assembly.GetExecutingAssembly().GetName().Version.ToString();
            // The plugin number fills the extra-info slot, and the plugin's own disk group is
            // logged rather than a caller-supplied one.
            WriteHistoryLogEntry(plugin.DiskGroupNum, documentID, ConversionHistoryAction.PerformedConversion, plugin.PluginNum, $"{documentID} converted by plugin {pluginFileName} ({plugin.Version}) in OnBase {version}");
        }

        internal void WriteHistoryLogEntry_PerformedConversion(long conversionDiskGroup, long documentID)
        {
            var version = Assembly.GetExecutingAssembly().GetName().Version.ToString();
            // Without a plugin the extra-info slot is 0.
            WriteHistoryLogEntry(conversionDiskGroup, documentID, ConversionHistoryAction.PerformedConversion, 0, $"{documentID} converted without plugin in OnBase {version}");
        }

        internal void WriteHistoryLogEntry_StoredRevision(long conversionDiskGroup, long destinationDiskGroup, long documentId, long revisionId, long renditionId)
        {
            // Revision entries store the revision id as extra info; the message text matches the
            // one the rendition method writes.
            WriteHistoryLogEntry(conversionDiskGroup, documentId, ConversionHistoryAction.StoredRevision, revisionId, $"Stored revision {revisionId} rendition {renditionId} for document {documentId} into disk group {destinationDiskGroup}");
        }

        internal void WriteHistoryLogEntry_StoredRendition(long conversionDiskGroup, long destinationDiskGroup, long documentId, long revisionId, long renditionId)
        {
            // Differs from the revision entry only in its action and in storing the rendition id
            // as extra info.
            WriteHistoryLogEntry(conversionDiskGroup, documentId, ConversionHistoryAction.StoredOverwriteRendition, renditionId, $"Stored revision {revisionId} rendition {renditionId} for document {documentId} into disk group {destinationDiskGroup}");
        }

        internal void WriteHistoryLogEntry_CreatedAuxiliaryDocument(long conversionDiskGroup, long parentDocumentId, long auxiliaryDocumentId)
        {
            // The entry is logged against the parent document, with the new auxiliary document's
            // id as extra info.
            WriteHistoryLogEntry(conversionDiskGroup, parentDocumentId, ConversionHistoryAction.CreatedAuxiliaryDocument, auxiliaryDocumentId, $"Created auxiliary document {auxiliaryDocumentId} from document {parentDocumentId}");
        }

        private void WriteHistoryLogEntry(long diskGroupNum, long itemNum, ConversionHistoryAction action, long extraInfo, string message)
        {
            var documentInfo = new DocumentTrackingInfo(diskGroupNum, itemNum);
            _f3LoggerFactory.GetDocumentLogger(documentInfo, _conversionContext).WriteHistoryLogEntry(diskGroupNum, itemNum, action, extraInfo, message);
        }
    }
}

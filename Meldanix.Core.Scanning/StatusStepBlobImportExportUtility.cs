/*
 * Moves a status step's settings blob between databases during export and import. On export,
 * `GetExportMappingForIDsInBlobs` loads the step's settings and lists an `ObjectIdentifier`
 * (table, key column, ID) for every database object the settings refer to. On import,
 * `UpdateStatusStepBlobWithImportIDs` decodes the Base64 blob, deserializes it, and replaces each
 * of those same references with the ID the import mapping assigns. It then writes the settings
 * back as Base64. The two methods walk the settings in the same order and under the same
 * conditions, so any reference added to one must be added to the other or it will not be remapped.
 */
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.Core.ChangeControl;
using Meldanix.Common.Core.ChangeControl.Engine;
using Meldanix.Core.Scanning.Data;
using Meldanix.Data;
using Meldanix.Logging;
using FenteLor;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml;
using System.Xml.Serialization;
using Meldanix.Common.Capture.XMLImport;


namespace Meldanix.Core.Scanning
{
    /// <summary>
    /// Utility that helps with the import/export of StatusSteps.
    /// </summary>
    public class StatusStepBlobImportExportUtility
    {
        /// <summary>
        /// Gets the export IDs for import mapping list.
        /// Please note that all object IDs should have a row ID associated with their export ID. Ex. statusstep object id -> 54751, but also List<58754, 71157, 68, 9506> associated with the status step id
        /// </summary>
        /// <param name="context">The database context.</param>
        /// <param name="step">The status step.</param>
        /// <returns>System.Collections.Generic.List&lt;Meldanix.Common.Core.ChangeControl.ObjectIdentifier&gt;.</returns>
        public static List<ObjectIdentifier> GetExportMappingForIDsInBlobs(DatabaseContext context, statusstep step)
        {
            // Entries are added in the order of the checks below and are never de-duplicated. For
            // example, a document type used both as the pre-index type and in a keyword process
            // appears twice.
            var exportIDs = new List<ObjectIdentifier>();

            #region Pull All IDs From Blob
            // The settings come from the blob number stored on the step row, read through the
            // context's data source.
            var settings = StatusStepDataAccess.GetSettings(context.DataSourceName, step.obblobnum);

            //Check Setting - Pre Index Document Type ID
            if (settings.MiscSettings.ContainsKey("PreIndexDocumentTypeID"))
            {
                // `MiscSettings` values are stored as objects; `ToString` gives the ID text the
                // identifier needs.
                string preIndexDocumentTypeID = settings.MiscSettings["PreIndexDocumentTypeID"].ToString();
                exportIDs.Add(new ObjectIdentifier(doctype.TableName, "itemtypenum", preIndexDocumentTypeID));
            }

            //Check Setting - Barcode Process ID
            if (settings.MiscSettings.ContainsKey("BarCodeProcessID"))
            {
                string barCodeProcessID = settings.MiscSettings["BarCodeProcessID"].ToString();
                exportIDs.Add(new ObjectIdentifier(scanfiledesc.TableName, "scanfilenum", barCodeProcessID));
            }

            //Check Setting - Scan Queue ID
            if (settings.MiscSettings.ContainsKey("ScanQueueID"))
            {
                string scanQueueID = settings.MiscSettings["ScanQueueID"].ToString();
                exportIDs.Add(new ObjectIdentifier(scanqueue.TableName, "queuenum", scanQueueID));
            }

            //Check Setting - Status Step ID
            if (settings.MiscSettings.ContainsKey("StatusStepID"))
            {
                string statusStepID = settings.MiscSettings["StatusStepID"].ToString();
                exportIDs.Add(new ObjectIdentifier(statusstep.TableName, "statusstepnum", statusStepID));

            }

            if (settings.MiscSettings.ContainsKey("AdvCapTemplateGroupIDs"))
            {
                var advCapGroupIDs = settings.MiscSettings["AdvCapTemplateGroupIDs"].ToString();
                // The comma-separated list is split with empty entries dropped, so "12,,15,"
                // yields two IDs, "12" and "15", each listed against the OCR form group table.
                List<string> templateGroupIDsList = advCapGroupIDs.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).ToList();
                foreach (string templateGroupId in templateGroupIDsList)
                {
                    exportIDs.Add(new ObjectIdentifier(zoneocrformgroup.TableName, "zoneocrformgrpnum", templateGroupId));
                }
            }

            // Only the first keyword processor configuration is examined; any later ones are not
            // listed.
            var kpConfig = settings.Configurations.FirstOrDefault(match => match is KeywordProcessorConfiguration);
            if (kpConfig != null)
            {
                // Each keyword process adds two identifiers: its document type and its keyword
                // type.
                foreach (var kp in ((KeywordProcessorConfiguration)kpConfig).KeywordProcesses)
                {
                    exportIDs.Add(new ObjectIdentifier(doctype.TableName, "itemtypenum", kp.DocumentTypeID));
                    exportIDs.Add(new ObjectIdentifier(keytypetable.TableName, "keytypenum", kp.KeywordTypeID));
                }
            }

            // Unlike the keyword processor, every XML import configuration is walked.
            var xmlConfigurations = settings.Configurations.OfType<ImportXMLConfiguration>().ToReadOnlyCollection();
            foreach (var config in xmlConfigurations)
            {
                foreach (XMLClassificationMapping mapping in config.DocumentTypeXMLClassifications)
                {
                    var indexMappings = mapping.IndexMappings;

                    // A classification's `UniqueID` is listed as a document type only when the
                    // classification names an OnBase document type.
                    if (StringUtils.IsNotNullOrEmpty(mapping.OnBaseDocumentTypeName))
                    {
                        exportIDs.Add(new ObjectIdentifier(doctype.TableName, "itemtypenum", mapping.UniqueID));
                    }

                    // `OfType` skips index entries that are not `XMLMapping`, and each kept entry
                    // counts only if it names a keyword type.
                    foreach (XMLMapping child in indexMappings.OfType<XMLMapping>())
                    {
                        if (StringUtils.IsNotNullOrEmpty(child.OnBaseKeywordTypeName))
                        {
                            exportIDs.Add(new ObjectIdentifier(keytypetable.TableName, "keytypenum", child.UniqueID));
                        }
                    }

                    foreach (XMLClassificationMapping groupMapping in mapping.GroupMappings.OfType<XMLClassificationMapping>())
                    {
                        // A group mapping counts only when it names a keyword group. When it does,
                        // all of its index mappings are listed as keyword types without any name
                        // check.
                        if (StringUtils.IsNotNullOrEmpty(groupMapping.OnBaseKeywordGroupName))
                        {
                            exportIDs.Add(new ObjectIdentifier(keywordset.TableName, "keysettablenum", groupMapping.UniqueID));

                            foreach (XMLMapping indexMapping in groupMapping.IndexMappings)
                            {
                                exportIDs.Add(new ObjectIdentifier(keytypetable.TableName, "keytypenum", indexMapping.UniqueID));
                            }
                        }
                    }
                }
            }
            #endregion Pull All IDs From Blob

            return exportIDs;
        }

        /// <summary>
        /// Updates the status step blob with import identifiers.
        /// </summary>
        /// <param name="mapping">The mapping.</param>
        /// <param name="blobstring">The blobstring.</param>
        /// <returns>System.String.</returns>
        public static string UpdateStatusStepBlobWithImportIDs(ImportItemMapping mapping, string blobstring)
        {
            // This serializer is replaced before writing, once the runtime type of the loaded
            // settings is known.
            DataContractSerializer serializer = new DataContractSerializer(typeof(BatchDocumentStepSettings));
            BatchDocumentStepSettings settings = new BatchDocumentStepSettings();

            //Transform blob characters to serialize with DataContractSerializer.
            string importTransformedBlobString = string.Empty;

            #region Deserialized the Updated Settings String into Object
            // `GetStream` Base64-decodes the whole string. Text that is not valid Base64 throws
            // here, and nothing in this method catches it.
            using (Stream blobStream = GetStream(blobstring))
            {
                // A blob that decodes to zero bytes yields null instead of a new blob, so callers
                // must handle a null result.
                if (blobStream.Length <= 0)
                {
                    DiagnosticsLogger.WriteWarning("Status Step blob from import is empty or missing; step settings may be lost.");
                    return null;
                }

                try
                {
                    // The first attempt reads the DataContract format, which is the same format
                    // this method writes at the end.
                    settings = (BatchDocumentStepSettings)serializer.ReadObject(blobStream);
                }
                catch (SerializationException)
                {
                    DiagnosticsLogger.WriteWarning("Failed to deserialize BatchDocumentStep.Settings using DataContractSerializer; falling back on XmlSerializer.");

                    // DataContractSerializer has issues with older formats. Resort to legacy XML serializer for compatibility.
                    blobStream.Position = 0;
                    XmlSerializer xmlSerializer = new XmlSerializer(typeof(BatchDocumentStepSettings));
                    // DTDs are ignored and no resolver is set, so the reader fetches nothing
                    // outside the blob. Errors from this fallback are not caught and propagate to
                    // the caller.
                    var xReader = XmlReader.Create(blobStream,
                        new XmlReaderSettings { XmlResolver = null, DtdProcessing = DtdProcessing.Ignore });
                    settings = (BatchDocumentStepSettings)xmlSerializer.Deserialize(xReader);
                }
            }
            #endregion Deserialized the Updated Settings String into Object

            #region Update All Blob Components to New Import ID
            //Check Setting - Pre Index Document Type ID
            if (settings.MiscSettings.ContainsKey("PreIndexDocumentTypeID"))
            {
                // The stored value is converted to a 64-bit number before lookup; a non-numeric
                // value throws.
                var exportedID = Convert.ToInt64(settings.MiscSettings["PreIndexDocumentTypeID"]);
                // The exported ID is overwritten in place with whatever ID the mapping gives for
                // that table.
                settings.MiscSettings["PreIndexDocumentTypeID"] = mapping.GetImportingId(doctype.TableName, exportedID);
            }

            //Check Setting - Barcode Process ID
            if (settings.MiscSettings.ContainsKey("BarCodeProcessID"))
            {
                var exportedID = Convert.ToInt64(settings.MiscSettings["BarCodeProcessID"]);
                settings.MiscSettings["BarCodeProcessID"] = mapping.GetImportingId(scanfiledesc.TableName, exportedID);
            }

            //Check Setting - Scan Queue ID
            if (settings.MiscSettings.ContainsKey("ScanQueueID"))
            {
                var exportedID = Convert.ToInt64(settings.MiscSettings["ScanQueueID"]);
                settings.MiscSettings["ScanQueueID"] = mapping.GetImportingId(scanqueue.TableName, exportedID);
            }

            //Check Setting - Status Step ID
            if (settings.MiscSettings.ContainsKey("StatusStepID"))
            {
                var exportedID = Convert.ToInt64(settings.MiscSettings["StatusStepID"]);
                settings.MiscSettings["StatusStepID"] = mapping.GetImportingId(statusstep.TableName, exportedID);

            }

            //Check Setting - Advanced Capture Template Group ID
            if (settings.MiscSettings.ContainsKey("AdvCapTemplateGroupIDs"))
            {
                var advCapGroupIDs = settings.MiscSettings["AdvCapTemplateGroupIDs"].ToString();
                List<string> templateGroupIDsList = advCapGroupIDs.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).ToList();
                List<string> importingAdvCapTemplateIDs = new List<string>();
                foreach (string templateGroupId in templateGroupIDsList)
                {
                    // Each listed ID is parsed and mapped on its own. The results are rejoined
                    // with commas, so "12,,15" comes back as two mapped IDs with the empty entry
                    // gone.
                    importingAdvCapTemplateIDs.Add(mapping.GetImportingId(zoneocrformgroup.TableName, Convert.ToInt64(templateGroupId)).ToString());
                }
                settings.MiscSettings["AdvCapTemplateGroupIDs"] = string.Join(",", importingAdvCapTemplateIDs);
            }

            // As in the export walk, only the first keyword processor configuration is remapped.
            var kpConfig = settings.Configurations.FirstOrDefault(match => match is KeywordProcessorConfiguration);
            if (kpConfig != null)
            {
                foreach (var kp in ((KeywordProcessorConfiguration)kpConfig).KeywordProcesses)
                {
                    // Both IDs are changed on the objects held inside `settings`, so the
                    // serialization below carries the new values.
                    kp.DocumentTypeID = mapping.GetImportingId(doctype.TableName, kp.DocumentTypeID);
                    kp.KeywordTypeID = mapping.GetImportingId(keytypetable.TableName, kp.KeywordTypeID);
                }
            }

            var xmlConfigurations = settings.Configurations.OfType<ImportXMLConfiguration>().ToReadOnlyCollection();
            foreach (var config in xmlConfigurations)
            {
                foreach (XMLClassificationMapping mapping_ in config.DocumentTypeXMLClassifications)
                {
                    var indexMappings = mapping_.IndexMappings;
                    var groupMappings = mapping_.GroupMappings;

                    // These conditions match the export walk, so exactly the IDs listed there are
                    // remapped here.
                    if (StringUtils.IsNotNullOrEmpty(mapping_.OnBaseDocumentTypeName))
                    {
                        mapping_.UniqueID = mapping.GetImportingId(doctype.TableName, mapping_.UniqueID);
                    }

                    // Null index or group lists are skipped instead of being iterated.
                    if (indexMappings != null)
                    {
                        foreach (XMLMapping child in indexMappings.OfType<XMLMapping>())
                        {
                            if (StringUtils.IsNotNullOrEmpty(child.OnBaseKeywordTypeName))
                            {
                                child.UniqueID = mapping.GetImportingId(keytypetable.TableName, child.UniqueID);
                            }
                        }
                    }

                    if (groupMappings != null)
                    {
                        foreach (XMLClassificationMapping groupMapping in groupMappings.OfType<XMLClassificationMapping>())
                        {
                            if (StringUtils.IsNotNullOrEmpty(groupMapping.OnBaseKeywordGroupName))
                            {
                                groupMapping.UniqueID = mapping.GetImportingId(keywordset.TableName, groupMapping.UniqueID);

                                // As on export, every index mapping under a named keyword group is
                                // remapped with no name check.
                                foreach (XMLMapping indexMapping in groupMapping.IndexMappings)
                                {
                                    indexMapping.UniqueID = mapping.GetImportingId(keytypetable.TableName, indexMapping.UniqueID);
                                }
                            }
                        }
                    }
                }
            }
            #endregion Update All Blob Components to New Import ID

            #region Serialize Back into String

            using (var ms = new MemoryStream())
            {
                // Built from the runtime type, so a derived settings object is written as itself
                // rather than as the base type.
                serializer = new DataContractSerializer(settings.GetType());
                // The output is always DataContract XML, even when the input was read by the
                // legacy `XmlSerializer`, so old-format blobs come back converted.
                serializer.WriteObject(ms, settings);
                ms.Position = 0;
                // Base64 encoding keeps the result in the same form as the incoming blob string.
                importTransformedBlobString = StringUtils.ConvertToBase64String(ms.ToArray());
            }
            #endregion Serialize Back into String

            return importTransformedBlobString;
        }

        /// <summary>
        /// Decodes the Base64 text into a new stream and rewinds it so reads start at the first
        /// byte. The caller owns the stream and disposes it with its `using` block.
        /// </summary>
        private static PagedMemoryStream GetStream(string blobstring)
        {
            var result = new PagedMemoryStream();
            byte[] blobarray = Convert.FromBase64String(blobstring);
            result.Write(blobarray, 0, blobarray.Length);
            result.Seek(0, SeekOrigin.Begin);
            return result;
        }
    }
}

using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.Core.ChangeControl;
using Meldanix.Common.Core.ChangeControl.Engine;
using Meldanix.Data;
using Meldanix.Core.Scanning.Data;
using Meldanix.Logging;
using FenteLor;
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Xml;
using System.Xml.Serialization;

namespace Meldanix.Core.Scanning
{
    /// <summary>
    /// Keeps the status step ID stored in a timer action's settings in line with the target system
    /// during export and import.
    /// </summary>
    public class TimerActionBlobImportExportUtility
    {
        /// <summary>
        /// Gets the export IDs for import mapping list.
        /// Please note that all object IDs should have a row ID associated with their export ID. Ex. statusstep object id -> 54751, but also List<58754, 71157, 68, 9506> associated with the status step id
        /// </summary>
        /// <param name="context">The database context.</param>
        /// <param name="action">The timer action.</param>
        /// <returns>System.Collections.Generic.List&lt;Meldanix.Common.Core.ChangeControl.ObjectIdentifier&gt;.</returns>
        public static List<ObjectIdentifier> GetExportMappingForIDsInBlobs(DatabaseContext context, sptimeraction action)
        {
            // The data access object is created for this context, so the settings are read from
            // the same data source as the action.
            var timerActionDataAccess = TimerActionDataAccessRegistry.Instance.GetService().Create(context);

            var exportIDs = new List<ObjectIdentifier>();

            #region Pull All IDs From Blob
            var settings = timerActionDataAccess.GetTimerActionSettings(action.obblobnum);

            //Check Setting - Status Step ID
            if (settings.Settings.ContainsKey("TargetStepID"))
            {
                string statusStepId = settings.Settings["TargetStepID"].ToString();
                exportIDs.Add(new ObjectIdentifier(statusstep.TableName, "statusstepnum", statusStepId));
            }
            #endregion Pull All IDs From Blob

            return exportIDs;
        }

        /// <summary>
        /// Updates the timer action blob with import identifiers.
        /// </summary>
        /// <param name="mapping">The mapping.</param>
        /// <param name="blobstring">The blobstring.</param>
        /// <returns>System.String.</returns>
        public static string UpdateTimerActionBlobWithImportIDs(ImportItemMapping mapping, string blobstring)
        {
            var serializer = new DataContractSerializer(typeof(TimerActionSettings));
            var settings = new TimerActionSettings();

            //Transform blob characters to serialize with DataContractSerializer.
            string importTransformedBlobString = string.Empty;

            #region Deserialized the Updated Settings String into Object

            using (Stream blobStream = GetStream(blobstring))
            {
                // Returns null for an empty blob, the same as the status step utility.
                if (blobStream.Length <= 0)
                {
                    DiagnosticsLogger.WriteWarning("Timer Action blob from import is empty or missing; timer action settings may be lost.");
                    return null;
                }

                try
                {
                    settings = (TimerActionSettings)serializer.ReadObject(blobStream);
                }
                catch (SerializationException)
                {
                    DiagnosticsLogger.WriteWarning("Failed to deserialize TimerActionSettings using DataContractSerializer; falling back on XmlSerializer.");

                    // DataContractSerializer has issues with older formats. Resort to legacy XML serializer for compatibility.
                    blobStream.Position = 0;
                    XmlSerializer xmlSerializer = new XmlSerializer(typeof(TimerActionSettings));
                    // DTDs are ignored and no resolver is set for imported XML.
                    var xReader = XmlReader.Create(blobStream, new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore, XmlResolver = null });
                    settings = (TimerActionSettings)xmlSerializer.Deserialize(xReader);
                }
            }
            #endregion Deserialized the Updated Settings String into Object

            #region Update All Blob Components to New Import ID
            //Check Setting - Status Step ID
            if (settings.Settings.ContainsKey("TargetStepID"))
            {
                // Throws when the stored value is not numeric; the value is then overwritten with
                // the mapped ID.
                var exportedID = Convert.ToInt64(settings.Settings["TargetStepID"]);
                settings.Settings["TargetStepID"] = mapping.GetImportingId(statusstep.TableName, exportedID);
            }
            #endregion Update All Blob Components to New Import ID

            #region Serialize Back into String

            using (var ms = new MemoryStream())
            {
                // Output is always DataContract XML, so a legacy-format blob comes back in the
                // newer format.
                serializer = new DataContractSerializer(settings.GetType());
                serializer.WriteObject(ms, settings);
                ms.Position = 0;
                importTransformedBlobString = StringUtils.ConvertToBase64String(ms.ToArray());
            }
            #endregion Serialize Back into String

            return importTransformedBlobString;
        }

        private static PagedMemoryStream GetStream(string blobstring)
        {
            var result = new PagedMemoryStream();
            // Throws when the text is not valid Base64.
            byte[] blobarray = Convert.FromBase64String(blobstring);
            result.Write(blobarray, 0, blobarray.Length);
            result.Seek(0, SeekOrigin.Begin);
            return result;
        }
    }
}

/*
 * Reports each barcode field that uses a script as a location nested inside its barcode
 * definition, so the caller sees both the definition and the field within it. Fields are loaded
 * through a virtual data-access method and turned into locations one at a time as the caller
 * enumerates.
 */
using System.Collections.Generic;

using Meldanix.Unity.Common.ScriptLookup;

namespace Meldanix.Core.Unity.Configuration.ScriptLookup.Strategies
{
    internal class BarcodeScriptStrategy : ScriptLookupStrategy
    {
        public BarcodeScriptStrategy(Session session) : base(session)
        { }

        public override IEnumerable<ScriptLocation> GetScriptLocations(long scriptID)
        {
            IList<Meldanix.Core.Batch.ScanBarCodeField> barcodeFields = GetBarcodeFields(scriptID);
            foreach (Meldanix.Core.Batch.ScanBarCodeField field in barcodeFields)
            {
                yield return GetScriptLocation(field);
            }
        }

        protected virtual IList<Meldanix.Core.Batch.ScanBarCodeField> GetBarcodeFields(long scriptID)
        {
            var dataAccess = new Meldanix.Core.Unity.Data.ScriptLookupDataAccess(Session.DataSourceName);
            return dataAccess.GetBarcodeFieldsUsingScript(scriptID);
        }

        /// <summary>
        /// Builds the inner field location from the field's ID and DataMatch text, then wraps it in
        /// the definition page of the field's ScanBarCodeProcess; field 5 of process 2 named
        /// Invoices becomes page 2 "Invoices" containing field 5.
        /// </summary>
        private Meldanix.Unity.Common.ScriptLookup.ScriptLocation GetScriptLocation(Meldanix.Core.Batch.ScanBarCodeField field)
        {
            Meldanix.Unity.Common.ScriptLookup.ScriptLocation fieldLocation;
            fieldLocation = new Meldanix.Unity.Common.ScriptLookup.ScriptLocation(LocationType.ScanBarCodeDefinitionPage_Field, field.ID, field.DataMatch);
            return new Meldanix.Unity.Common.ScriptLookup.ScriptLocation(LocationType.ScanBarCodeDefinitionPage, field.ScanBarCodeProcess.ID, field.ScanBarCodeProcess.Name, fieldLocation);
        }
    }
}

/*
 * Wraps one external-system name/value row from the schema layer and exposes its system number,
 * name and value as properties that read and write that row directly, so edits land on the same
 * row object passed to the constructor. The static methods are the lookup entry points: each
 * builds a fresh ExternalSystemValuesDataAccess on the caller's session and returns whatever it
 * yields. Three of them fix the name to one of the private setting constants, so callers can fetch
 * those settings without knowing the key strings.
 */
using Schema = FenteLor;
using Meldanix.Types;
using Meldanix.Data;
using Meldanix.Common;
using Meldanix.Core.ReportCapture.Handlers.RCDataAccessBase;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.ReportCapture.Handlers
{
    public class ExternalSystemValues
    {
        /// <summary>
        /// Setting names used as the lookup key for GetExternalSystemKeywordName; changing a string
        /// changes which stored row the matching getter finds.
        /// </summary>
        private const string REPORT_CAPTURE_DEFAULT_ONBASE_DOCTYPE_SETTING = "RCUnmappedDocumentType";
        private const string REPORT_CAPTURE_DEFAULT_ONBASE_AUTOFILLKEYWORDSET_SETTING = "RCAutoFillKeywordSetOn";
        private const string REPORT_CAPTURE_DEFAULT_ONBASE_EXTERNALFORMNAME_KEYWORD_SETTING = "RCUnmappedFormNameKeyword";

        private readonly Schema.extsystemvalues _extSysValues;

        public ExternalSystemValues(Schema.extsystemvalues extSystemValues)
        {
            // Rejecting null here lets every property dereference the wrapped row without its own
            // check.
            Guard.VerifyArgumentNotNull(extSystemValues, "extSystemValues");
            _extSysValues = extSystemValues;
        }

        public long ExternalSystemID
        {
            get { return _extSysValues.extsystemnum; }
            set { _extSysValues.extsystemnum = value; }
        }

        public string Name
        {
            get { return _extSysValues.extsysvalname; }
            set { _extSysValues.extsysvalname = value; }
        }

        public string Value
        {
            get { return _extSysValues.extsysvalvalue; }
            set { _extSysValues.extsysvalvalue = value; }
        }

        /// <summary>
        /// General form of the three fixed-name getters below: any name can be looked up for the
        /// given external system.
        /// </summary>
        public static ExternalSystemValues GetExternalSystemValue(Session session, ExternalSystem externalSystem,
                                                                   string name)
        {
            var dataAccess = new ExternalSystemValuesDataAccess(session);
            return dataAccess.GetExternalSystemKeywordName(externalSystem, name);
        }

        public static ExternalSystemValues GetExternalSystemUnMappedRCDocTypeName(Session session, ExternalSystem externalSystem)
        {
            var dataAccess = new ExternalSystemValuesDataAccess(session);
            return dataAccess.GetExternalSystemKeywordName(externalSystem, REPORT_CAPTURE_DEFAULT_ONBASE_DOCTYPE_SETTING);
        }

        public static ExternalSystemValuesList GetExternalSystemValues(Session session, ExternalSystem externalSystem)
        {
            var dataAccess = new ExternalSystemValuesDataAccess(session);
            return dataAccess.GetExternalSystemValues(externalSystem);
        }

        public static ExternalSystemValues GetExternalSystemAutoFillKeywordSetting(Session session, ExternalSystem externalSystem)
        {
            var dataAccess = new ExternalSystemValuesDataAccess(session);
            return dataAccess.GetExternalSystemKeywordName(externalSystem, REPORT_CAPTURE_DEFAULT_ONBASE_AUTOFILLKEYWORDSET_SETTING);
        }

        public static ExternalSystemValues GetExternalSystemFormKeywordName(Session session, ExternalSystem externalSystem)
        {
            var dataAccess = new ExternalSystemValuesDataAccess(session);
            return dataAccess.GetExternalSystemKeywordName(externalSystem, REPORT_CAPTURE_DEFAULT_ONBASE_EXTERNALFORMNAME_KEYWORD_SETTING);
        }

        /// <summary>
        /// Unlike the other lookups, this one keys on the external system's numeric ID and a value
        /// rather than on an ExternalSystem object and a name.
        /// </summary>
        public static ExternalSystemValues GetExternalSystemValueName(Session session, long externalSystemID, string value)
        {
            var dataAccess = new ExternalSystemValuesDataAccess(session);
            return dataAccess.GetExternalSystemValueName(externalSystemID, value);
        }
    }
}

/*
 * Reads and writes name/value pairs stored per external system in the extsystemvalues table. A
 * lookup matches the system number together with either the entry's name or its value, or matches
 * the system number alone to return the whole list. SetExternalSystemKeywordName works as an
 * upsert: it first runs an UPDATE keyed on system and name, and inserts a new row only when
 * nothing was updated. Each call uses a static query object whose Value placeholders are filled,
 * in order, by the arguments passed to Execute.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using FenteLor;

namespace Meldanix.Core.MedicalRecords.Data
{
    internal class ExternalSystemValuesDataAccess : MRMDataAccessBaseSessionAware
    {
        #region Constructors

        public ExternalSystemValuesDataAccess(
            Session session)
            : base(session)
        {
        }

        #endregion

        #region External Method Resource Methods
        internal ExternalSystemValues GetExternalSystemKeywordName(ExternalSystem externalSystem, string externalSystemName)
        {
            // Arguments follow the placeholder order: the system ID for EXTSYSTEMNUM, then the
            // name for EXTSYSVALNAME.
            return _getExternalSystemKeywordName.ExecuteAs<ExternalSystemValues>(
                NewDataOperation(),
                externalSystem.ID,
                externalSystemName);
        }

        internal ExternalSystemValues GetExternalSystemValueName(long externalSystemID, string value)
        {
            // Reverse lookup: matches the stored value (EXTSYSVALVALUE) instead of the name.
            return _getExternalSystemValueName.ExecuteAs<ExternalSystemValues>(
                NewDataOperation(),
                externalSystemID,
                value);
        }

        internal ExternalSystemValuesList GetExternalSystemValues(ExternalSystem externalSystem)
        {
            // Rejects null before externalSystem.ID is read for the query parameter.
            if (externalSystem == null)
            {
                throw new System.ArgumentNullException(nameof(externalSystem));
            }

            return _getExternalSystemKeywords.ExecuteListAs<ExternalSystemValuesList>(
                NewDataOperation(),
                externalSystem.ID);
        }

        internal long SetExternalSystemKeywordName(ExternalSystem externalSystem, string externalSystemName, string value)
        {
            // The new value is passed first because the Set placeholder comes before the two Where
            // placeholders.
            long rowsAffected = _setExternalSystemKeywordName.Execute(NewDataOperation(),
                value,
                externalSystem.ID,
                externalSystemName);

            // Zero rows means no pair exists yet for this system and name. For example, if system
            // 5 has no name X, the update returns 0, the insert succeeds and the method returns 1.
            if (rowsAffected == 0)
            {
                var keyword = new extsystemvalues();
                keyword.extsystemnum = externalSystem.ID;
                keyword.extsysvalname = externalSystemName;
                keyword.extsysvalvalue = value;

                // The insert's bool result is mapped to 1 or 0 so that the return value keeps its
                // rows-affected meaning.
                rowsAffected = NewDataOperation().Insert<extsystemvalues>(keyword) ? 1 : 0;
            }

            return rowsAffected;
        }
        #endregion

        #region Query Objects

        static private IQuery _getExternalSystemKeywordName =
            Select.From<extsystemvalues>()
            .Where.Column(extsystemvalues.Columns.EXTSYSTEMNUM).Equals.Value
            .And.Column(extsystemvalues.Columns.EXTSYSVALNAME).Equals.Value
            .EndQuery;

        static private IQuery _getExternalSystemKeywords =
            Select.From<extsystemvalues>()
            .Where.Column(extsystemvalues.Columns.EXTSYSTEMNUM).Equals.Value
            .EndQuery;

        static private IQuery _getExternalSystemValueName =
            Select.From<extsystemvalues>()
            .Where.Column(extsystemvalues.Columns.EXTSYSTEMNUM).Equals.Value
            .And.Column(extsystemvalues.Columns.EXTSYSVALVALUE).Equals.Value
            .EndQuery;

        private static readonly IModifierQuery<extsystemvalues> _setExternalSystemKeywordName =
            Meldanix.Data.Update<extsystemvalues>.Set
                .Column(extsystemvalues.Columns.EXTSYSVALVALUE).Equals.Value
            .Where
                .Column(extsystemvalues.Columns.EXTSYSTEMNUM).Equals.Value
                .And.Column(extsystemvalues.Columns.EXTSYSVALNAME).Equals.Value
            .EndQuery;

        #endregion
    }
}

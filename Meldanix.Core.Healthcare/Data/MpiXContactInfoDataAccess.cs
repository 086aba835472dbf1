/*
 * Reads contact details for one patient index ID. It keeps only rows whose STATUS equals
 * ContactInfoStatus.Active and orders them by STARTDATE descending, so the most recently started
 * entry comes first.
 */
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using FenteLor;

namespace Meldanix.Core.Healthcare.Data
{
    internal class MpiXContactInfoDataAccess : DataAccessBase
    {
        private static IQuery _getContactInfo = Select.From<mpixcontactinfo>().Where
            .Column(mpixcontactinfo.Columns.MPINUM).Equals.Value.And
            .Column(mpixcontactinfo.Columns.STATUS)
            .Equals
            .ConstantValue(ContactInfoStatus.Active)
            .OrderDescendingBy.Column(mpixcontactinfo.Columns.STARTDATE).EndQuery;

        public MpiXContactInfoDataAccess(string datasourceName)
            : base(datasourceName) { }

        internal MpiXContactInfoList GetContactInfo(long mpiID)
        {
            return _getContactInfo.ExecuteListAs<MpiXContactInfoList>(NewDataOperation(), mpiID);
        }

        /// <summary>
        /// These numeric values match the stored STATUS codes, and the query compares against
        /// Active, which is 0.
        /// </summary>
        public enum ContactInfoStatus
        {
            Active = 0,
            Inactive = 1
        }
    }
}

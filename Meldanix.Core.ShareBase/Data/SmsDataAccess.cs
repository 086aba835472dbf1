/*
 * Reads SMS profiles from the session's data source using one prebuilt static query keyed on the
 * profile number.
 */
using System.Linq;
using Meldanix.Data;
using FenteLor;
using Meldanix.Data.StaticQuery;
using Meldanix.Common;
using Meldanix.Core.SMS;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.ShareBase.Data
{
    public class SmsDataAccess
    {
        private ISession _session;

        public SmsDataAccess(ISession session)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            _session = session;
        }

        #region Public Methods

        public SmsProfile GetSmsProfile(long id)
        {
            // Ids of zero or below are rejected before any query runs.
            Guard.VerifyArgumentGreaterThanZero(id, "id");
            // Each call creates a new DatabaseContext, and the id fills the query's single value
            // slot. FirstOrDefault yields null when no row matches.
            return new DatabaseContext(_session.DataSourceName).Execute(_getSmsProfile, id)
                .Select(ado =>
                {
                    var sms = ado.GetDataObject<smsprofile>();
                    return new SmsProfile(sms.smsprofilenum, sms.profilename, sms.smsacctnum, sms.fromphonenumber, sms.tmburl);
                })
                .FirstOrDefault();
        }
        #endregion Public Methods

        #region Queries

        /// <summary>
        /// Built once and shared by all instances; the Value slot is filled at execution time.
        /// </summary>
        private static readonly IQuery _getSmsProfile = Select.From<smsprofile>()
            .Where.Column(smsprofile.Columns.SMSPROFILENUM).Equals.Value
        .EndQuery;

        #endregion Queries
    }
}

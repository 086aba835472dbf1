/*
 * Writes global setting values and form revision comments to the database, and builds change
 * events that record those writes. UpdateSettings writes each setting through the caller's
 * context. It then reads the affected rows back by id and queues one MODIFIED item per row on the
 * supplied event. AddCommentToFormRevision uses the class's own context and writes a comment only
 * when the revision has none.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common.Core;
using Meldanix.Common.Core.ChangeControl;
using Meldanix.Common.Core.UnityForms;
using Meldanix.Common.Forms;
using Meldanix.Configuration.ChangeRecorder;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using FenteLor;
using Meldanix.Types;
using MeldanixConvert = Meldanix.Common.Utility.Convert;

namespace Meldanix.Core.Forms.Data
{
    public partial class UnityFormDataAccess : DataAccessBase, IUnityFormDataAccess
    {
        /// <summary>
        /// Updates the settings table with the data specified at the supplied ufsettingid.
        /// </summary>
        /// <param name="settings">The settings to update.</param>
        /// <param name="context">Database context to use.</param>
        public void UpdateSettings(IEnumerable<GlobalSettingData> settings, DatabaseContext context, Meldanix.Configuration.ChangeRecorder.ChangeEvent eventObject)
        {
            foreach (var data in settings)
            {
                // Each value is stored as its ToString() text and matched to its row by the
                // setting id.
                var value = data.Value.ToString();

                context.Execute(UpdateSettingsQuery, value, data.Setting);
            }

            // The settings sequence is enumerated a second time here, so it must yield the same
            // items again. Reading back after all updates means the queued items describe the rows
            // as written.
            context.Execute(SelectSpecificGlobalSettingsQuery,
                    new InClauseList(settings.Select(x => (long)x.Setting)))
                .Select(y => y.GetDataObject<ufsettings>()).SafeForEach(z =>
                {
                    eventObject.QueueChangeForTracking(new ChangeEventItem(
                        ChangeType.MODIFIED, 
                        MeldanixConvert.ConvertToStringInvariantCulture((GlobalSetting) z.ufsettingid),
                        ufsettings.TableName, 
                        z.ufsettingnum,
                        MigrationItemType.UF2_0_GLOBAL_SETTINGS_BASE));
                });
        }

        public void AddCommentToFormRevision(long formnum, long formrevnum, string comment)
        {
            // Single() throws unless exactly one revision matches both formnum and formrevnum.
            var dataObject = _databaseContext.Execute(GetSpecificRevisionQuery, formnum, formrevnum).Single().GetDataObject<ufformrev>();

            // A null or empty existing comment counts as no comment and gets overwritten; any
            // other text stops the write.
            if (dataObject.ufcomment.IsNotNullOrEmpty())
            {
                throw new FormRevisionCommentExistsException(
                    $"Failed to add a comment to the form with ID: {formnum} and Revision Number {formrevnum} because it already has a comment.");
            }

            _databaseContext.Execute(UpdateSpecificRevisionCommentQuery, comment, formnum, formrevnum);
        }

        public static ChangeEvent QuickRetrieveChangeEvent(IUser user, string dataSourceName)
        {
            // The event time comes from the named data source rather than the local clock.
            return new ChangeEvent(user, "", DataSource.GetDataSourceTime(dataSourceName),
                ChangeEventSource.DL);
        }
    }
}

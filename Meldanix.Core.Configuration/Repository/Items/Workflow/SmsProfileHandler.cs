/*
 * Exposes SMS profiles to the configuration repository for export, validation, permission checks
 * and saving. Serialize copies each filtered row unchanged into the export list, keyed by profile
 * number. Validate blocks duplicate names only on insert. ValidateLicensesAndPrivileges depends on
 * the SMS product license, not on a workflow permission. ExecuteCommand sets the profile number
 * through the save context before it inserts, updates or deletes the row.
 */
using Meldanix.Common.Core;
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Common.Core.Repository;
using Meldanix.Configuration.Repository;
using Meldanix.Core.Configuration.Repository.Data;
using Meldanix.Core.Configuration.Repository.Exceptions;
using Meldanix.Core.License;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using FenteLor;
using System;
using System.Threading;

namespace Meldanix.Core.Configuration.Repository.Items.Workflow
{
    /// <summary>
    /// The SMS profile repository type handler.
    /// </summary>    
    [RepositoryItemAttribute(
        RepositoryItemTypeGroup.General,
        RepositoryItemType.SMS_PROFILE,
        typeof(smsprofile),
        "smsprofilenum",
        "profilename")]
    [RepositoryCommandAttribute(RepositoryCommandType.INSERT)]
    [RepositoryCommandAttribute(RepositoryCommandType.DELETE)]
    [RepositoryCommandAttribute(RepositoryCommandType.UPDATE)]
    internal class SmsProfileHandler : WFRepositoryItemBase
    {
        /// <inheritdoc />
        public SmsProfileHandler(RepositoryItemAttribute attrib) : base(attrib) { }

        /// <summary>
        /// Builds one repository entry per SMS profile row that matches the context's filter, and
        /// fails the whole call if any row fails.
        /// </summary>
        public override RepositoryItemDataList Serialize(
            Session session,
            RepositoryDataAccess dataAccess,
            SerializationContext context)
        {
            RepositoryItemDataList list = new RepositoryItemDataList(ItemType);
            WhereClause filter = BuildInitialSerializeWhereClause(context);
            foreach (var item in dataAccess.LoadAll2<smsprofile>(filter))
            {
                try
                {
                    // Unlike the ShareBase handler, the clone is exported as is, with no field
                    // decrypted or changed.
                    var cloneItem = (smsprofile)item.Clone();

                    // Entries are keyed by the profile number, the same key column named in the
                    // class attribute.
                    var data = new ServerRepositoryItemData(item.smsprofilenum);
                    data.AddDataObject(cloneItem, "");
                    list.AddItem(data);
                }
                catch (Exception ex)
                {
                    // Logs the failing profile's number and then rethrows, so serialization stops
                    // at the first bad row.
                    ConfigurationLog.Write("An error occurred while serializing " + ItemType + " with ID: " + Convert.ToInt64(item.smsprofilenum));
                    ConfigurationLog.Write(ex);
                    throw;
                }
            }
            return list;
        }

        /// <inheritdoc />
        public override CommandValidationError Validate(
            RepositoryItemType commandItemType,
            RepositoryCommandType command,
            SaveContext context,
            RepositoryCommandData commandData)
        {

            // Only INSERT checks for a duplicate name; UPDATE and DELETE return null, meaning no
            // error.
            if (command == RepositoryCommandType.INSERT)
            {
                if (IsUniqueNameViolation<smsprofile>(context, commandData, out var innerExResult))
                {
                    return innerExResult;
                }
            }

            // No validation is required for DELETE and UPDATE
            return null;
        }

        public override bool ValidateLicensesAndPrivileges(
            Session session,
            RepositoryCommandType commandType,
            RepositoryCommandData commandData,
            bool throwException)
        {
            // Permission comes from whether the SMS product is licensed for the session's data
            // source.
            var lm = LicenseManager.GetLicenseManager(session.DataSourceName);
            var isValid = lm.IsProductLicensed(ProductType.ONBASE_SMS);

            // When throwException is false, the caller gets false instead of an exception.
            if (!isValid && throwException)
            {
                throw new NotEnoughPermissionException();
            }

            return isValid;
        }

        /// <inheritdoc />
        public override ExecuteCommandResults ExecuteCommand(
            RepositoryItemType commandItemType,
            RepositoryCommandType command,
            SaveContext context,
            ServerRepositoryCommandData commandData,
            CancellationToken cancellation,
            IProgress<RepositoryProgressInfo> progress)
        {
            ExecuteCommandResults toReturn = ExecuteCommandResults.None;

            var dataAccess = context.GetDataAccess<RepositoryDataAccess>();
            smsprofile dataObject = commandData.GetDataObject<smsprofile>();
  
            if (dataObject != null)
            {
                // The current number is passed to the context, and its result replaces the stored
                // number before the write.
                dataObject.smsprofilenum = context.AllocateIDIfRequired(RepositoryItemType.SMS_PROFILE, 0, dataObject.smsprofilenum);
            }

            // Commands other than these three leave the database untouched and still return None.
            switch (command)
            {
                case RepositoryCommandType.INSERT:
                    dataAccess.Insert(dataObject);
                    break;
                case RepositoryCommandType.UPDATE:
                    dataAccess.Update(dataObject);
                    break;
                case RepositoryCommandType.DELETE:
                    dataAccess.Delete(dataObject);
                    break;
            }
            return toReturn;

        }
    }
}

/*
 * Manages on-ramp options rows as repository items. Serialize turns each matching row into one
 * item keyed by its own number. ExecuteCommand first resolves every ID field through the save
 * context: the row's own number, the licence level, the default message item type and the linked
 * operation number. Only then does it insert, update or delete through the gateway data access.
 * Afterwards it clears the data source's DestinationInformation cache when an operation is linked.
 * The licence check passes when either the gateway or the integration server licence is present.
 */
using System;
using System.Threading;
using Meldanix.Configuration.Repository;
using Meldanix.Core.Configuration.Repository.Data;
using FenteLor;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Types;
using Meldanix.Data.Legacy;
using Meldanix.Common.Core.Repository;

namespace Meldanix.Core.Configuration.Repository.Items.EISGateway
{
    /// <summary>
    /// The key column named here, eisonrampoptnsnum, is the number Serialize uses as each item's
    /// ID. The three listed commands are exactly the cases ExecuteCommand's switch handles.
    /// </summary>
    [RepositoryItem(RepositoryItemTypeGroup.ServerConfiguration, RepositoryItemType.EISGWOnRampOptions, typeof(eisgwonrampoptions), "eisonrampoptnsnum")]
    [RepositoryCommand(RepositoryCommandType.CreateEISGWOnRampOptions)]
    [RepositoryCommand(RepositoryCommandType.UpdateEISGWOnRampOptions)]
    [RepositoryCommand(RepositoryCommandType.DeleteEISGWOnRampOptions)]
    class EISGWOnRampOptionsHandler : EISGWRepositoryItemBase
    {
        public EISGWOnRampOptionsHandler(RepositoryItemAttribute attrib) : base(attrib) { }

        /// <summary>
        /// Each item carries only its options row. A failure is logged with the item ID and
        /// rethrown, so one bad row fails the whole serialization.
        /// </summary>
        public override RepositoryItemDataList Serialize(Session session, RepositoryDataAccess dataAccess, Repository.SerializationContext context)
        {
            var retval = new RepositoryItemDataList(ItemType);
            // The base class builds the row filter from the serialization context, and every row
            // it matches becomes one item.
            var getAllWC = BuildInitialSerializeWhereClause(context);

            foreach (var item in dataAccess.LoadAll2<eisgwonrampoptions>(getAllWC))
            {
                try
                {
                    var ri = new ServerRepositoryItemData(item.eisonrampoptnsnum);
                    ri.AddDataObject(item);
                    retval.AddItem(ri);
                }
                catch (Exception ex)
                {
                    ConfigurationLog.Write($"An error occured while serializing {ItemType} with ID: {item.eisonrampoptnsnum}");
                    ConfigurationLog.Write(ex);
                    // A bare throw keeps the original stack trace after the two log lines are
                    // written.
                    throw;
                }
            }

            return retval;
        }

        public override bool ValidateLicensesAndPrivileges(Session session, RepositoryCommandType commandType, RepositoryCommandData commandData,
                                   bool throwException)
        {
            // retval starts true and is only ANDed with licensed, so the method returns licensed.
            // With throwException false, a missing licence gives false instead of an exception.
            bool retval = true;
            // The || short-circuits, so the integration server licence is checked only when the
            // gateway licence is absent. Either licence alone returns true.
            bool licensed = WorkflowServerUtils.IsEISGatewayLicensed(session.DataSourceName) ||
                WorkflowServerUtils.IsEnterpriseIntegrationServerLicensed(session.DataSourceName);

            if ((!licensed) && throwException)
            {
                throw new Exception("Web Service Publishing or Enterprise Integration Server license is required for this operation.");
            }
            retval &= licensed;
            return retval;
        }

        /// <summary>
        /// IDs are mapped before the switch, so a delete also resolves any client-side IDs it
        /// carries.
        /// </summary>
        public override ExecuteCommandResults ExecuteCommand(RepositoryItemType commandItemType, RepositoryCommandType command,
                                       SaveContext context, ServerRepositoryCommandData commandData, CancellationToken cancellation,
                                       IProgress<RepositoryProgressInfo> progress)
        {
            EISGWRepositoryDataAccess dataAccess = context.GetDataAccess<EISGWRepositoryDataAccess>();
            var genBOOWOReplacement = commandData.GetDataObject<eisgwonrampoptions>();
            // Each reference field is passed with the item type it refers to. So the licence level
            // and message item type numbers are resolved under their own types, not under the
            // options type.
            genBOOWOReplacement.eisonrampoptnsnum = context.AllocateIDIfRequired(RepositoryItemType.EISGWOnRampOptions, 0, genBOOWOReplacement.eisonrampoptnsnum);
            genBOOWOReplacement.lcnum = context.AllocateIDIfRequired(RepositoryItemType.LicenseLevel, 0, genBOOWOReplacement.lcnum);
            genBOOWOReplacement.defaultmsgitemtypenum = context.AllocateIDIfRequired(RepositoryItemType.MSGItemType, 0, genBOOWOReplacement.defaultmsgitemtypenum);
            // Both objectid and objecttype must be positive for the operation number to be
            // resolved as a business-object operation; otherwise it is treated as a web operation
            // ID.
            if (genBOOWOReplacement.objectid > 0 && genBOOWOReplacement.objecttype > 0)
            {
                genBOOWOReplacement.eisgwoperationnum = context.AllocateIDIfRequired(RepositoryItemType.EISGWBOObjOp, 0, genBOOWOReplacement.eisgwoperationnum);

            }
            else
            {
                genBOOWOReplacement.eisgwoperationnum = context.AllocateIDIfRequired(RepositoryItemType.EISGWWebOperation, 0, genBOOWOReplacement.eisgwoperationnum);
            }

            // A command outside these three cases writes nothing, although the IDs above are
            // already resolved and the cache below may still be cleared.
            switch (command)
            {
                case RepositoryCommandType.CreateEISGWOnRampOptions:
                {
                    // Because the IDs were resolved before this point, the inserted row carries
                    // the resolved numbers in every reference field.
                    dataAccess.CreateGISGWDatabaseObject(genBOOWOReplacement);
                    this.LogRepositoryItemChange(context, genBOOWOReplacement.eisonrampoptnsnum, ExecuteCommandResults.None, RepositoryItemChangeType.Created);
                    break;
                }
                case RepositoryCommandType.UpdateEISGWOnRampOptions:
                {
                    dataAccess.Update(genBOOWOReplacement);
                    this.LogRepositoryItemChange(context, genBOOWOReplacement.eisonrampoptnsnum, ExecuteCommandResults.None, RepositoryItemChangeType.Modified);
                    break;
                }
                case RepositoryCommandType.DeleteEISGWOnRampOptions:
                {
                    // The timestamp is removed first; only delete records no change log entry
                    // here.
                    dataAccess.DeleteRepositoryItemTimestamp(RepositoryItemType.EISGWOnRampOptions, genBOOWOReplacement.eisonrampoptnsnum);
                    // The row is deleted using the number resolved above, after its timestamp
                    // entry is gone.
                    dataAccess.Delete(genBOOWOReplacement);
                    break;
                }
            }
            // If eisgwoperationnum is changed DestinationInformation Cache needs to be reset
            if (genBOOWOReplacement.eisgwoperationnum != 0)
                Globals.GetCache(context.Session.DataSourceName).RemoveItem(CacheKey.DestinationInformation);

            // The cache is cleared whenever the operation number is nonzero, delete included.
            // Every command returns None.
            return ExecuteCommandResults.None;
        }
    }//class
}

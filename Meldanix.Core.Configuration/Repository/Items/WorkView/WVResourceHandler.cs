using System.Collections.Generic;
using System.Threading;
using Meldanix.Common;
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.WorkView;
using Meldanix.Configuration.Repository;
using Meldanix.Core.Configuration.Repository.Data;
using Meldanix.Core.Configuration.Repository.Items;
using Meldanix.Core.Configuration.Repository.Items.WorkView.Utilities;
using Meldanix.Core.Configuration.Repository.Items.WorkView.WVDataBaseValidation;
using Meldanix.Core.Scheduler;
using Meldanix.Data.DynamicQuery;
using Meldanix.Data.StaticQuery;
using FenteLor;
using Meldanix.WorkView;

namespace Meldanix.Core.Configuration.Repository.Items.WorkView
{
    /// <summary>
    /// Represents a forms/sql resource
    /// </summary>
    [RepositoryItemAttribute(RepositoryItemTypeGroup.WorkView, RepositoryItemType.WVResource, typeof(WVResourceData))]
    internal class WVResourceHandler : WVRepositoryItemBase
    {
        /// <summary>
        /// Creates a new work view resource repository item handler.
        /// </summary>
        /// <param name="attrib">The attributes used to initialize this item handler. These attributes come from the <see cref="RepositoryItemAttribute"/>.</param>
        public WVResourceHandler(RepositoryItemAttribute attrib) : base(attrib) { }

        /// <summary>
        /// Gets the list of resources to be serialized. See <see cref="Meldanix.Core.Configuration.Repository.Items.RepositoryItemHandlerMethods.Serialize"/>
        /// for more details
        /// </summary>
        /// <param name="session">the session to use to talk to WorkView</param>
        /// <param name="dataAccess">the repository data access object</param>
        /// <param name="context">the serialization context object that contains a list of all items in the repository being serialized, etc.</param>
        /// <returns>the list of serialized resources</returns>
        public override RepositoryItemDataList Serialize(Session session,
            RepositoryDataAccess dataAccess, SerializationContext context)
        {
            WVRepositoryDataAccess wvDataAccess = context.GetDataAccess<WVRepositoryDataAccess>();
            RepositoryItemDataList retVal = new RepositoryItemDataList(RepositoryItemType.WVResource);
            foreach (AggregateDataObject item in wvDataAccess.GetResourceSerializerData())
            {
                rmresource res = item.GetDataObject<rmresource>(null);
                ServerRepositoryItemData ser = new ServerRepositoryItemData();
                ser.AddObject(new WVResourceData()
                {
                    ID = res.resourceid,
                    Name = res.resourcename,
                    ResourceContentType = res.rmresourcecontenttype,
                    ResourceFileName = res.resourcefilename,
                    ResourceData = null, //We don't want to serialize the resource data so that the size of the configuration file doesn't explode
                    IsResourceDataInitialized = false, //This causes the resource data to not be serialized even if a non-null value is passed in.
                    Flags = res.flags,
                    LastModified = res.lastmodified
                });
                retVal.AddItem(ser);
            }
            return retVal;
        }

        /// <summary>
        /// Performs the specified configuration command for a given resource handled by this item handler.
        /// </summary>
        public override ExecuteCommandResults ExecuteCommand(RepositoryItemType commandItemType,
            RepositoryCommandType command, SaveContext context, ServerRepositoryCommandData commandData,
            CancellationToken cancellation, System.IProgress<RepositoryProgressInfo> progress = null)
        {
            ExecuteCommandResults retVal = ExecuteCommandResults.None;
            WVRepositoryDataAccess wvDataAccess = context.GetDataAccess<WVRepositoryDataAccess>();

            rmresource res = null;
            WVResourceData resData = commandData.GetObject<WVResourceData>();

            if (resData != null)
            {
                res = new rmresource();
                // An "ID" property on the command takes precedence over the ID inside the data
                // object. Either way it is mapped through AllocateIDIfRequired.
                res.resourceid = context.AllocateIDIfRequired(RepositoryItemType.WVResource, 0,
                        commandData.GetProperty("ID", resData.ID));
                res.rmresourcecontenttype = resData.ResourceContentType;
                res.resourcefilename = resData.ResourceFileName;
                res.resourcename = resData.Name;
                res.flags = resData.Flags;
                res.lastmodified = resData.LastModified;
                // Serialized resources carry no data (see Serialize). When data is not
                // initialized, the stored bytes are reloaded so that a save does not blank them.
                if (resData.IsResourceDataInitialized)
                {
                    res.resourcedata = resData.ResourceData;
                }
                else
                {
                    //Init the resource data from the db
                    rmresource dbRes = wvDataAccess.GetWVConfigurationObjectByID<rmresource>((string)rmresource.Columns.RESOURCEID, res.resourceid);
                    res.resourcedata = dbRes != null ? dbRes.resourcedata : null;
                }
            }
            else
            {
                res = wvDataAccess.GetWVConfigurationObjectByID<rmresource>((string)rmresource.Columns.RESOURCEID,
                        commandData.GetProperty("ID", (long)0));
            }
            switch (command)
            {
                case RepositoryCommandType.Create:
                    // IDs embedded in rule JSON must be remapped before the row is written.
                    // Otherwise the stored rules would reference IDs from the source system.
                    AllocateIDsInJSONIfCARSResource(res, context);
                    wvDataAccess.CreateWVConfigurationObject(res);

                    break;
                case RepositoryCommandType.Save:
                    AllocateIDsInJSONIfCARSResource(res, context);

                    wvDataAccess.UpdateWVConfigurationObject(res, null, null);
                    break;
                case RepositoryCommandType.Delete:
                    List<WVWhereClause> whereClause = new List<WVWhereClause>();
                    whereClause.Add(new WVWhereClause(rmresourcexresource.Columns.RESOURCEID, res.resourceid));
                    // Rows in rmresourcexresource that point at this resource are deleted before
                    // the resource itself.
                    foreach (rmresourcexresource xres in wvDataAccess.GetWVConfigurationObjects<rmresourcexresource>(whereClause))
                    {
                        wvDataAccess.DeleteWVConfigurationObject<rmresourcexresource>(rmresourcexresource.Columns.RESXRESOURCEID, xres.resxresourceid);
                    }

                    wvDataAccess.DeleteWVConfigurationObject(res);
                    break;
            }
            return retVal;
        }

        /// <summary>
        /// validates the specified configuration command.
        /// </summary>
        public override CommandValidationError Validate(RepositoryItemType commandItemType,
            RepositoryCommandType command, SaveContext context, RepositoryCommandData commandData)
        {
            WVRepositoryDataAccess wvDataAccess = context.GetDataAccess<WVRepositoryDataAccess>();
            var resData = commandData.GetDataObject<rmresource>("");
            long resourceId = 0;
            if (resData != null)
            {
                resourceId = resData.resourceid;
                // The ID is taken from the raw rmresource data, without AllocateIDIfRequired
                // mapping. The application-lock check therefore sees the incoming ID.
                return ApplicationLockValidation.ValidateResource(wvDataAccess, resourceId);
            }
            // Commands with no rmresource data, such as a delete by ID only, skip the lock check.
            return null;
        }

        /// <summary>
        /// If this is a CARS resource, then loop through the JSON and allocate IDs embedded in the rule JSON.
        /// </summary>
        /// <param name="dbObject">The entity to check resource data out of.</param>
        /// <param name="context">The pertinent SaveContext that is used for the save operation.</param>
        private void AllocateIDsInJSONIfCARSResource(rmresource dbObject, SaveContext context)
        {
            // Only non-empty data with the CARS flag set is rewritten. Other resources are stored
            // exactly as given.
            if (!string.IsNullOrEmpty(dbObject.resourcedata) && FlagUtility.IsFlagSet(dbObject.flags, ResourceOption.CARSResourceFlag))
            {
                dbObject.resourcedata = WVRuleBuilderIDManipulator.ChangeWVIDsFromRuleBuilderConfig(dbObject.resourcedata,
                    (args) => context.AllocateIDIfRequired(args.WVObjectType.GetRepoItemTypeForObjectType(), 0, args.OldValue));
            }
        }
    }
}

/*
 * Serializes, creates, updates and deletes WorkView global style rows (rmglobalstyles). Serialize
 * returns every row through SerializeAllRows, while ExecuteCommand resolves the style's id through
 * the SaveContext and then creates, updates or deletes according to the command.
 */
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Common.Core.Repository;
using Meldanix.Configuration.Repository;
using Meldanix.Core.Configuration.Repository.Data;
using FenteLor;
using System;
using System.Linq;
using System.Threading;

namespace Meldanix.Core.Configuration.Repository.Items.WorkView
{
    internal class WVGlobalStyleHandler : WVRepositoryItemBase
    {
        public WVGlobalStyleHandler(RepositoryItemAttribute attrib) : base(attrib)
        {
        }

        public override RepositoryItemDataList Serialize(Meldanix.Core.Session session, RepositoryDataAccess dataAccess,
                                                         Meldanix.Core.Configuration.Repository.SerializationContext
                                                         context)
        {
            return SerializeAllRows<rmglobalstyles>(session, dataAccess, context);
        }

        public override ExecuteCommandResults ExecuteCommand(RepositoryItemType commandItemType,
                                                             RepositoryCommandType command,
                                                             SaveContext context,
                                                             ServerRepositoryCommandData commandData,
                                                             CancellationToken cancellation,
                                                             IProgress<RepositoryProgressInfo> progress)
        {
            var dataAccess = context.GetDataAccess<WVRepositoryDataAccess>();

            var styleObj = commandData.GetDataObject<rmglobalstyles>();
            // The id sent with the style is replaced by the one AllocateIDIfRequired returns for
            // WVGlobalStyle, so the create or update below writes that id.
            if (styleObj != null)
            {
                long id = context.AllocateIDIfRequired(RepositoryItemType.WVGlobalStyle, 0, styleObj.globalstyleid);
                styleObj.globalstyleid = id;
            }
            
            // Cancellation is checked once, after the id is settled and before any write.
            cancellation.ThrowIfCancellationRequested();

            // Any command other than the three cases leaves the store untouched; every path
            // returns ExecuteCommandResults.None.
            switch (command)
            {
                case RepositoryCommandType.SaveNewItem:
                    {
                        dataAccess.CreateWVConfigurationObject(styleObj);
                        break;
                    }
                case RepositoryCommandType.SaveItem:
                    {
                        dataAccess.UpdateWVConfigurationObject(styleObj);
                        break;
                    }
                case RepositoryCommandType.DeleteItem:
                    {
                        var column = rmglobalstyles.Columns.GLOBALSTYLEID;
                        // A delete takes its id from the ID property, defaulting to 0, and
                        // resolves it through the same allocation call rather than from the style
                        // object.
                        long val = context.AllocateIDIfRequired(RepositoryItemType.WVGlobalStyle, 0, commandData.GetProperty("ID", 0L));
                        dataAccess.DeleteWVConfigurationObjectByIDList<rmglobalstyles>(column, val.AsEnumerable());
                        break;
                    }
            }

            return ExecuteCommandResults.None;
        }
    }
}

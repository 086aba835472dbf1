using System.Threading;
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Common.Core.Repository;
using Meldanix.Configuration.Repository;
using Meldanix.Core.Configuration.Repository.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;

namespace Meldanix.Core.Configuration.Repository.Items.WorkView
{
    /// <summary>
    /// Repository item handler for managing sequences.
    /// </summary>
    [RepositoryItemAttribute(RepositoryItemTypeGroup.WorkView, RepositoryItemType.WVSequence, typeof(rmsequences), "sequenceid", "keyname")]
    internal class WVSequenceHandler : WVRepositoryItemBase
    {
        /// <summary>
        /// Creates a new work view sequence repository item handler.
        /// </summary>
        /// <param name="attrib">The attributes used to initialize this item handler. These 
        /// attributes come from the <see cref="RepositoryItemAttribute"/>.</param>
        public WVSequenceHandler(RepositoryItemAttribute attrib) : base(attrib) { }

        /// <summary>
        /// Serializes the sequence data. See 
        /// <see cref="Meldanix.Core.Configuration.Repository.Items.RepositoryItemHandlerMethods.Serialize"/>
        /// for more details on implementing this method.
        /// </summary>
        public override RepositoryItemDataList Serialize(Session session,
            RepositoryDataAccess dataAccess, SerializationContext context)
        {
            // Every rmsequences row is serialized. The attribute names sequenceid and keyname as
            // the ID and name columns.
            return SerializeAllRows<rmsequences>(session, dataAccess, context);
        }

        /// <summary>
        /// Executes a command on a WorkView sequence.
        /// </summary>
        public override ExecuteCommandResults ExecuteCommand(RepositoryItemType commandItemType,
            RepositoryCommandType command, SaveContext context, ServerRepositoryCommandData commandData,
            CancellationToken cancellation, System.IProgress<RepositoryProgressInfo> progress = null)
        {
            WVRepositoryDataAccess wvDataAccess = context.GetDataAccess<WVRepositoryDataAccess>();

            rmsequences sequence = commandData.GetDataObject<rmsequences>("");
            if (sequence != null)
            {
                // The ID inside the data object is mapped so that Create and Save write to the
                // allocated target ID.
                sequence.sequenceid = context.AllocateIDIfRequired(RepositoryItemType.WVSequence, 0, sequence.sequenceid);
            }
            switch (command)
            {
                // If the command carries no rmsequences data, sequence is null here for Create and
                // Save.
                case RepositoryCommandType.Create:
                    wvDataAccess.CreateWVConfigurationObject(sequence);
                    break;
                case RepositoryCommandType.Save:
                    wvDataAccess.UpdateWVConfigurationObject(sequence, null, null);
                    break;
                case RepositoryCommandType.Delete:
                    // Delete reads the ID from the "ID" property rather than from the data object,
                    // so it works when no data object is sent.
                    long seqId = context.AllocateIDIfRequired(RepositoryItemType.WVSequence, 0,
                        commandData.GetProperty("ID", (long)0));
                    wvDataAccess.DeleteWVConfigurationObjectByIDList<rmsequences>(rmsequences.Columns.SEQUENCEID, seqId.AsEnumerable());
                    break;
            }
            return ExecuteCommandResults.None;
        }
    }
}

using System.Linq;
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Common.Core.Repository;
using Meldanix.Configuration.Repository;
using Meldanix.Core.Configuration.Repository.Data;
using Meldanix.Core.Configuration.Repository.Items;
using Meldanix.Core.Configuration.Repository.Items.WorkView.WVDataBaseValidation;
using Meldanix.Core.Scheduler;
using Meldanix.Data.DynamicQuery;
using Meldanix.Data.StaticQuery;
using FenteLor;

namespace Meldanix.Core.Configuration.Repository.Items.WorkView
{
    /// <summary>
    /// Repository item handler for managing screen actions.
    /// </summary>
    [RepositoryItemAttribute(RepositoryItemTypeGroup.WorkView, RepositoryItemType.WVScreenAction, typeof(WVScreenActionData))]
    internal class WVScreenActionHandler : WVRepositoryItemBase
    {
        /// <summary>
        /// Creates a new work view screen action repository item handler.
        /// </summary>
        /// <param name="attrib">The attributes used to initialize this item handler. These attributes come from the <see cref="RepositoryItemAttribute"/>.</param>
        public WVScreenActionHandler(RepositoryItemAttribute attrib) : base(attrib) { }

        /// <summary>
        /// Serializes the screen action data. See <see cref="Meldanix.Core.Configuration.Repository.Items.RepositoryItemHandlerMethods.Serialize"/>
        /// for more details on implementing this method.
        /// </summary>
        public override RepositoryItemDataList Serialize(Session session,
            RepositoryDataAccess dataAccess, SerializationContext context)
        {
            WVRepositoryDataAccess wvDataAccess = context.GetDataAccess<WVRepositoryDataAccess>();
            RepositoryItemDataList retVal = new RepositoryItemDataList(RepositoryItemType.WVScreenAction);
            // The data access fills retVal directly, so the handler adds nothing itself.
            wvDataAccess.GetScreenActionSerializerData(retVal);
            return retVal;
        }

        /// <summary>
        /// validates the specified configuration command.
        /// </summary>
        public override CommandValidationError Validate(RepositoryItemType commandItemType,
            RepositoryCommandType command, SaveContext context, RepositoryCommandData commandData)
        {
            WVRepositoryDataAccess wvDataAccess = context.GetDataAccess<WVRepositoryDataAccess>();
            // The lock is checked against the screen that owns the action, not the action itself.
            var resData = commandData.GetDataObject<rmscreenaction>("");
            long screenID = 0;
            if (resData != null)
            {
                screenID = resData.screenid;
                // The screen ID comes from the raw incoming data, without AllocateIDIfRequired
                // mapping.
                return ApplicationLockValidation.ValidateScreen(wvDataAccess, screenID);
            }
            // Commands with no rmscreenaction data skip the lock check.
            return null;
        }
    }
}

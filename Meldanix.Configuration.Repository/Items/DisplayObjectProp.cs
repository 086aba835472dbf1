/*
 * Wraps one rmdisplayobjprops row and exposes its columns as typed values, either by casting the
 * context type number to ContextType or by pairing a raw ID with a repository item type to build
 * an ItemID.
 */
#pragma warning disable 1591
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using FenteLor;
using Meldanix.WorkView;


namespace Meldanix.Configuration.Repository.Items
{
    public class DisplayObjectProp
    {
        private rmdisplayobjprops rmdisplayobjprops;

        public DisplayObjectProp(rmdisplayobjprops displayobjprops)
        {
            rmdisplayobjprops = displayobjprops;
        }

        public long Id => rmdisplayobjprops.displayobjpropid;

        public ContextType ContextType =>(ContextType) rmdisplayobjprops.contexttype ;

        /// <summary>
        /// Uses the Screen item type, the same as ScreenID, so the two differ only in which column
        /// supplies the number.
        /// </summary>
        public ItemID ContextID => new ItemID (RepositoryItemType.Screen, rmdisplayobjprops.contextid) ;

        public ItemID ClassID => new ItemID(RepositoryItemType.ClassType, rmdisplayobjprops.classid);

        public ItemID ScreenID => new ItemID(RepositoryItemType.Screen, rmdisplayobjprops.screenid);
    }
}
#pragma warning restore 1591

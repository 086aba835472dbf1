using Meldanix.Core.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.Legacy.Extensions;
using FenteLor;

namespace Meldanix.Core
{
    /// <summary>
    /// Represents a UserXScanQueueXScanItemTypeUF.
    /// </summary>
    public class UFKeywordPosition : DataObjectContainer<userxsqxitmtypeuf>, IDatasourceState
    {
        private string _datasourceName;

        /// <summary>
        /// The ID of this UserXScanQueueXScanItemTypeUF.
        /// </summary>
        /// <value>the ID.</value>
        public long ID { get; set; }

        /// <summary>
        /// The ID of the User X Scan Queue X Item Type relationship.
        /// </summary>
        public long PositionLinkID
        {
            // Backed directly by the data object, so the value is persisted with it, unlike ID and
            // DataSourceName which live only on this instance.
            get { return dataObject.userxsqxitmtypnum; }
            set { dataObject.userxsqxitmtypnum = value; }
        }

        /// <summary>
        /// The form number of this UF form used from keyword scanning for this
        /// User X Scan Queue X Item Type.
        /// </summary>
        public long UFFormNum
        {
            get { return dataObject.ufformnum; }
            set { dataObject.ufformnum = value; }
        }

        /// <summary>
        /// The name of the datasource that this object was loaded from.
        /// </summary>
        public string DataSourceName
        {
            get { return _datasourceName; }
            set { _datasourceName = value; }
        }

        /// <summary>
        /// Returns a UFKeywordPosition object that corresponds to the queue, item
        /// type, and user
        /// </summary>
        /// <param name="datasourceName">Name of the datasource.</param>
        /// <param name="userNum">The user number.</param>
        /// <param name="queueNum">The queue number.</param>
        /// <param name="itemTypeNum">The item type number.</param>
        /// <returns>the UFKeywordPosition object for the specified user's queue and
        /// item type</returns>
        public static UFKeywordPosition GetUFKeywordPosition(
            string datasourceName,
            long userNum,
            long queueNum,
            long itemTypeNum)
        {
            // A new data access object is created per call for the named datasource; nothing is
            // cached between calls.
            var dao = KeywordScanPositionDataAccessRegistry.Instance
                .GetService()
                .Create(datasourceName);

            var aggObj = dao.GetUFKeywordPosition(userNum, queueNum, itemTypeNum);
            if (aggObj != null)
            {
                // The mapper copies only the link number and form number; ID and DataSourceName
                // stay at their defaults on the returned object.
                return aggObj.As<userxsqxitmtypeuf, UFKeywordPosition>(
                    (a, k) =>
                    {
                        var linkObj =
                            a.GetDataObject<userxsqxitmtypeuf>();
                        k.PositionLinkID = linkObj.userxsqxitmtypnum;
                        k.UFFormNum = linkObj.ufformnum;
                    });
            }

            // Null means no position is saved for this user, queue and item type; callers must
            // check before use.
            return null;
        }

        /// <summary>
        /// Saves a UFKeywordPosition object to the database.
        /// </summary>
        /// <param name="datasourceName">Name of the datasource.</param>
        /// <param name="userNum">The user number.</param>
        /// <param name="queueNum">The queue number.</param>
        /// <param name="itemTypeNum">The item type number.</param>
        /// <param name="formNum">The form number.</param>
        public static void SaveUFKeywordPosition(
            string datasourceName,
            long userNum,
            long queueNum,
            long itemTypeNum,
            long formNum)
        {
            var dao = KeywordScanPositionDataAccessRegistry.Instance
                .GetService()
                .Create(datasourceName);
            // contexttype is set to 1 here, matching the context type that UpdateKeywordScanPosition and
            // RollbackKeywordPosition look links up with.
            var newLinkObj = new userxsqxitmtyp
            {
                usernum = userNum,
                queuenum = queueNum,
                itemtypenum = itemTypeNum,
                contexttype = 1
            };
            // The link must be saved first, because the next call reads userxsqxitmtypnum from it
            // after the save.
            dao.SaveKeywordScanPositionLink(newLinkObj);
            // A new link row is saved on every call, even when one already exists for the same
            // user, queue and item type.
            dao.SaveUFKeywordPosition(newLinkObj.userxsqxitmtypnum, formNum);
        }

        /// <summary>
        /// Attempts to update the existing UserXScanQueueXScanItemTypeUF associated with the supplied user, queue, and item type.
        /// If one does not exist, a new UserXScanQueueXScanItemTypeUF will be created.
        /// </summary>
        /// <param name="datasourceName">The datasource name.</param>
        /// <param name="userNum">The user number.</param>
        /// <param name="queueNum">The queue number.</param>
        /// <param name="itemTypeNum">The item type number.</param>
        /// <param name="formNum">The form number.</param>
        /// <returns>True if at least one row is updated, false otherwise</returns>
        public static bool UpdateKeywordScanPosition(
            string datasourceName,
            long userNum,
            long queueNum,
            long itemTypeNum,
            long formNum)
        {
            var dao = KeywordScanPositionDataAccessRegistry.Instance.GetService().Create(datasourceName);
            // The trailing 1 is the context type, and it must match the contexttype given to a
            // link created below, or the next lookup will not find it.
            var currentSavedUserXScanQueueXScanItemTypeObj = dao.GetKeywordScanPositionLink(userNum, queueNum, itemTypeNum, 1);
            if (currentSavedUserXScanQueueXScanItemTypeObj == null)
            {
                // Only created when no link exists, so repeated updates reuse one link row instead
                // of adding more.
                currentSavedUserXScanQueueXScanItemTypeObj = new userxsqxitmtyp()
                {
                    usernum = userNum,
                    queuenum = queueNum,
                    itemtypenum = itemTypeNum,
                    contexttype = 1
                };
                dao.SaveKeywordScanPositionLink(currentSavedUserXScanQueueXScanItemTypeObj);
            }

            // The link number read here is the one set by the save above when the link was new.
            return dao.SaveUFKeywordPosition(currentSavedUserXScanQueueXScanItemTypeObj.userxsqxitmtypnum, formNum);
        }

        /// <summary>
        /// Removes a user's UF keyword scan position in the case that we need to rollback form state
        /// </summary>
        /// <param name="datasourceName">The datasource name.</param>
        /// <param name="userNum">The user number.</param>
        /// <param name="queueNum">The queue number.</param>
        /// <param name="itemTypeNum">The item type number.</param>
        /// <param name="formNum">The form number.</param>
        public static void RollbackKeywordPosition(
            string datasourceName,
            long userNum,
            long queueNum,
            long itemTypeNum,
            long formNum)
        {
            var dao = KeywordScanPositionDataAccessRegistry.Instance.GetService().Create(datasourceName);
            var userXScanQueueXScanItemTypeObj = dao.GetKeywordScanPositionLink(userNum, queueNum, itemTypeNum, 1);
            if (userXScanQueueXScanItemTypeObj == null)
            {
                // With no link there is nothing to remove, so the call is a silent no-op rather
                // than an error.
                return;
            }

            dao.RemoveUFKeywordPosition(userXScanQueueXScanItemTypeObj.userxsqxitmtypnum, formNum);
        }
    }
}

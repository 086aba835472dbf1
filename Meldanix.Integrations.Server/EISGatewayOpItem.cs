/*
 * Wraps gateway operation field rows and offers lookups over a list of them. Each EISGatewayOpItem
 * exposes one eisgwopitem row: its operation, parent, referenced object, sequence number and two
 * flag bits. EISGatewayOpItemList searches only in memory, by parent, by parent and field type, or
 * by referenced object and type. Its results therefore depend on which items were put into the
 * list, such as the items of one operation as attached by GetEISWebprojectDetails.
 */
using System.Collections.Generic;

using Meldanix.Configuration.Repository;
using Meldanix.Core;
using Meldanix.Common;

using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Integrations.Server
{
    public class EISGatewayOpItem : DataObjectContainer<eisgwopitem>
    {
        #region constructors
        public EISGatewayOpItem() : base() { }

        public EISGatewayOpItem(eisgwopitem opItemDataObject): base(opItemDataObject)
        {
            base.dataObject = opItemDataObject;
        }
        #endregion

        #region public properties
        public long ID
        {
            get { return base.dataObject.eisgwopitemnum; }
        }

        public long OperationNum
        {
            get { return base.dataObject.eisgwoperationnum; }
        }

        public string CanonicalName
        {
            get { return base.dataObject.canonicalname; }
        }

        public EISFieldType ObjectType
        {
            get { return (EISFieldType)base.dataObject.objecttype; }
        }

        public long ObjectID
        {
            get { return base.dataObject.objectid; }
        }

        public long SeqNum
        {
            get { return base.dataObject.seqnum; }
        }

        public string ObjectName
        {
            get { return base.dataObject.eisgwobjname; }
        }

        /// <summary>
        /// Read from the eisgwparentopnum column; GetChildOpItems groups children by this value.
        /// </summary>
        public long ParentObjectID
        {
            get { return base.dataObject.eisgwparentopnum; }
        }

        public bool IsRequired
        {
            get { return base.dataObject.flags.IsFlagSet(OpItemFlags.IsFieldRequired); }
        }

        public bool IsOutboundRelatedClass
        {
            get { return base.dataObject.flags.IsFlagSet(OpItemFlags.IsOutboundRelatedClass); }
        }

        #endregion
    }

    public class EISGatewayOpItemList : DataObjectList<EISGatewayOpItem>
    {
        private IEnumerable<EISGatewayOpItem> GetOpItemsWithOperation(long operationnum)
        {
            return FindAll(opItem => opItem.OperationNum == operationnum);
        }

        public IEnumerable<EISGatewayOpItem> GetChildOpItems(long parentObjectID)
        {
            return FindAll(opItem => opItem.ParentObjectID == parentObjectID);
        }

        public IEnumerable<EISGatewayOpItem> GetChildOpItemsOfType(long parentID, EISFieldType fieldType)
        {
            // Lazy: nothing is searched until enumeration starts, and then GetChildOpItems filters
            // by parent before each child's type is tested.
            foreach (EISGatewayOpItem child in GetChildOpItems(parentID))
            {
                if (child.ObjectType == fieldType)
                {
                    yield return child;
                }
            }
        }

        public EISGatewayOpItem FindOpItemByOnBaseObject(long objectID, EISFieldType fieldType)
        {
            // An object id alone is not enough: an item with the same id but another field type is
            // skipped.
            return Find(opItem => (opItem.ObjectID == objectID && opItem.ObjectType == fieldType));
        }

        /// <summary>
        /// The op items the predicate accepts, in list order; lazy, as EISServiceUtil.Filter.
        /// </summary>
        public IEnumerable<EISGatewayOpItem> Filter(System.Predicate<EISGatewayOpItem> predicate)
        {
            return EISServiceUtil.Filter(this, predicate);
        }
    }
}

/*
 * Wraps an eismsgitemarchive data row as a read-only archived message item. Each property reads or
 * writes one column of the wrapped dataObject. Values come in two ways: FromMessageItem copies a
 * live EISMessageItem field by field, and FromID asks EISMessageItemDataAccess for the stored
 * archive row. ArchivedMessageItemList is a typed collection of these items and adds no members.
 */
using System;
using System.Collections.Generic;
using Meldanix.Core;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Integrations.EISWorkflowMessaging.BusinessObjects
{
	/// <summary>
	/// Simple representation of archived message item
	/// </summary>
	/// <remarks>
	///  Use this item to do retrieval on the message items belonging to an open container
	/// </remarks>
	public class ArchivedMessageItem : DataObjectContainer<eismsgitemarchive>, IDataIndexedById, ICoreObjectIndexedById
	{
		/// <summary>
		/// Fills a new wrapper through the private setters. Title maps to ItemName and
		/// MessageItemTypeId maps to MessageItemTypeID; every other field keeps its name. A null
		/// messageItem throws NullReferenceException at the first property read.
		/// </summary>
		public static ArchivedMessageItem FromMessageItem(EISMessageItem messageItem)
		{
			return new ArchivedMessageItem()
			{
				ID = messageItem.ID,
				MessageItemTypeID = messageItem.MessageItemTypeId,
				TransformSourceMessageItemID = messageItem.TransformSourceMessageItemID,
				DataBlobNum = messageItem.DataBlobNum,
				ResponseBlobNum = messageItem.ResponseBlobNum,
				CreatedDate = messageItem.CreatedDate,
				CompletedDate = messageItem.CompletedDate,
				ItemName = messageItem.Title,
				UserID = messageItem.UserID,
				Flags = messageItem.Flags
			};
		}

		/// <summary>
		/// Binds a data access object to the session and returns whatever GetArchivedMessageItem
		/// yields for the id.
		/// </summary>
		public static ArchivedMessageItem FromID(Session session, long id)
		{
			EISMessageItemDataAccess dataAccess = new EISMessageItemDataAccess(session);
			return dataAccess.GetArchivedMessageItem(id);
		}


		/// <summary>
		/// The setters are private, so outside this class every property is read-only; in the shown
		/// code only the object initializer in FromMessageItem assigns them.
		/// </summary>
		public long ID
		{
			get { return dataObject.eismsgitemnum; }
			private set { dataObject.eismsgitemnum = value; }
		}

		public long MessageItemTypeID
		{
			get { return dataObject.eismsgitemtypenum; }
			private set { dataObject.eismsgitemtypenum = value; }
		}

		public long TransformSourceMessageItemID
		{
			get { return dataObject.trnsfrmsrceismsgitemnum; }
			private set { dataObject.trnsfrmsrceismsgitemnum = value; }
		}

		public long DataBlobNum
		{
			get { return dataObject.datablobnum; }
			private set { dataObject.datablobnum = value; }
		}

		public long ResponseBlobNum
		{
			get { return dataObject.responseblobnum; }
			private set { dataObject.responseblobnum = value; }
		}

		public DateTime CompletedDate
		{
			get { return dataObject.completeddate; }
			private set { dataObject.completeddate = value; }
		}

		public DateTime CreatedDate
		{
			get { return dataObject.createddate; }
			private set { dataObject.createddate = value; }
		}

		public string ItemName
		{
			get { return dataObject.itemname; }
			private set { dataObject.itemname = value; }
		}

		public long UserID
		{
			get { return dataObject.usernum; }
			private set { dataObject.usernum = value; }
		}

		public long Flags
		{
			get { return dataObject.flags; }
			private set { dataObject.flags = value; }
		}
	}

	/// <summary>
	/// List of archived messages
	/// </summary>
	public class ArchivedMessageItemList : DataObjectList<ArchivedMessageItem>
	{
	}
}

using System;
using System.Runtime.Serialization;

using Meldanix.Workflow.Shared;

namespace Meldanix.Workflow
{
	/// <summary>
	/// Identifies a workflow item, either a document, work view object, or folder.
	/// </summary>
	/// <threadsafety instance="true" />
	/// <since>Meldanix 14.1</since>
	[Serializable]
	public struct WorkItemID : IEquatable<WorkItemID>, ISerializable
	{
		#region Instance Variables

		private readonly long _id;
		private readonly long _classId;
		private readonly WorkItemType _workItemType;
		private readonly long? _itemTypeID;

		#endregion // Instance Variables

		#region Constructor

		/// <summary>
		/// Initializes a new instance of the <see cref="WorkItemID" /> struct.
		/// </summary>
		/// <param name="document">The work item.</param>
		/// <exception cref="ArgumentNullException">If document is null.</exception>
		public WorkItemID(IDocument document)
			: this(WorkItemType.Document, document.ID, 0, document.DocumentType.ID)
		{
			// The chained constructor reads document.ID before this check runs, so a null document
			// throws NullReferenceException rather than ArgumentNullException.
			Guard.VerifyArgumentNotNull(document, "document");
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="WorkItemID" /> struct.
		/// </summary>
		/// <param name="item">The work item.</param>
		/// <exception cref="ArgumentNullException">If item is null.</exception>
		/// <since>14.2</since>
		public WorkItemID(IWorkItem item)
            : this(item.WorkItemType, item.ID, item.ClassID, item.ItemTypeID)
        {
            // As with the document overload, item is dereferenced by the chained constructor
            // before this check runs.
            Guard.VerifyArgumentNotNull(item, nameof(item));
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="WorkItemID" /> struct.
        /// </summary>
        /// <param name="workItemType">The work item type.</param>
        /// <param name="id">The object's id.</param>
        /// <param name="classId">The object's class id.</param>
        /// <param name="itemTypeID">The work item type id.</param>
        public WorkItemID(WorkItemType workItemType, long id, long classId, long? itemTypeID = null)
        {
            Guard.DoNotVerify(id);
            Guard.DoNotVerify(classId);
            Guard.DoNotVerify(itemTypeID);

            _id = id;
            _classId = classId;
            _workItemType = workItemType;
            _itemTypeID = itemTypeID;
        }

		/// <summary>
		/// Initializes a new instance of the <see cref="WorkItemID" /> struct.
		/// This constructor is used by the serialization system. External calls
		/// to this method throw ArgumentNullException since info is null.
		/// </summary>
		/// <param name="info">Serialization info from deserialization engine</param>
		/// <param name="context">Context for deserialization</param>
		/// <exception cref="ArgumentNullException">If info is null</exception>
		public WorkItemID(SerializationInfo info, StreamingContext context)
        {
            Guard.VerifyArgumentNotNull(info, nameof(info));

            _workItemType = (WorkItemType)Enum.Parse(typeof(WorkItemType), info.GetString(SerializedNames.Type), /*ignoreCase*/true);
            _id = info.GetInt64(SerializedNames.ID);
            _classId = info.GetInt64(SerializedNames.ClassID);
            // The value may be null; this relies on GetObjectData having written the nullable
            // value.
            _itemTypeID = (long?)info.GetValue(SerializedNames.ItemTypeID, typeof(long?));
        }

        #endregion // Constructor

        #region Public Properties

        /// <summary>
        /// Gets the work item's ID.
        /// </summary>
        public long ID => _id;

		/// <summary>
		/// Gets the work item's class id for documents, or 0 for
		/// all other work item types.
		/// </summary>
		public long ClassID => _classId;

		/// <summary>
		/// Gets the work item type for the id and class id.
		/// </summary>
		public WorkItemType WorkItemType => _workItemType;

		/// <summary>
		/// Gets the item type ID.
		/// </summary>
		/// <value>
		/// The item type ID.
		/// </value>
		/// <since>14.2</since>
		public long? ItemTypeID => _itemTypeID;

		#endregion // Public Properties

		#region Private Classes

		private static class SerializedNames
        {
            public const string Type = "Type";
            public const string ID = "ID";
            public const string ClassID = "ClassID";
            public const string ItemTypeID = "ItemTypeID";
        }

        #endregion // Private Classes

        #region IEquatable<WorkItemID> Members

        /// <summary>
        /// Determines whether the specified <see cref="WorkItemID" /> is equal to this instance.
        /// </summary>
        /// <param name="other">The <see cref="WorkItemID" /> to compare with this instance.</param>
        /// <returns>
        ///   <c>true</c> if the specified <see cref="WorkItemID" /> is equal to this instance; otherwise, <c>false</c>.
        /// </returns>
        public bool Equals(WorkItemID other)
		{
            // The item type is compared only when both sides have one, so an ID without an item
            // type equals an ID that has one but otherwise matches. Because of this the comparison
            // is not transitive across three values.
            if (_itemTypeID.HasValue && other._itemTypeID.HasValue)
            {
                return _workItemType == other._workItemType &&
                    _id == other._id &&
                    _classId == other._classId &&
                    _itemTypeID.Value == other.ItemTypeID.Value;
            }
            else
            {
                return _workItemType == other._workItemType &&
                    _id == other._id &&
                    _classId == other._classId;
            }
		}

		#endregion // IEquatable<WorkItemID> Members

		#region Public Methods

		/// <summary>
		/// Returns a <see cref="System.String" /> that represents this instance.
		/// </summary>
		/// <returns>
		/// A <see cref="System.String" /> that represents this instance.
		/// </returns>
		public override string ToString()
        {
            // The item type ID is left out, so two unequal IDs can print the same text.
            return $"[{_workItemType}] Id: {_id}, ClassID: {_classId}";
        }

		#endregion // Public Methods

		#region ISerializable Members

		/// <summary>
		/// Gets the object data.
		/// </summary>
		/// <param name="info">The info.</param>
		/// <param name="context">The context.</param>
		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			Guard.VerifyArgumentNotNull(info, "info");

			// The enum is written as its lower-case name, and the constructor reads it back
			// ignoring case.
			info.AddValue(SerializedNames.Type, _workItemType.ToString().ToLowerInvariant());
			info.AddValue(SerializedNames.ID, _id);
			info.AddValue(SerializedNames.ClassID, _classId);
			info.AddValue(SerializedNames.ItemTypeID, _itemTypeID);
		}

		#endregion // ISerializable Members
	}
}

using System;
using System.Collections.Generic;
using System.Linq;

using Meldanix.Unity.Extensions;
using Meldanix.Unity.WorkView.Services;

namespace Meldanix.Unity.WorkView
{
	/// <summary>
	/// An object in WorkView.
	/// </summary>
	public sealed class Object : UnityObject, IIndexedByID
	{
		#region Assists

		/// <summary>
		/// Primary constructor used internally.
		/// </summary>
		internal Object(Meldanix.Unity.Application app)
			: base(app)
		{
		}
		#endregion
		#region Methods
		#region Public

		/// <summary>
		/// Activates the object inside of WorkView.
		/// </summary>
		public void Activate()
		{
			Application.CoreContext.ObjectServiceAccess.ActivateObject(ID, Class.ID);
			// The local status is set only after the service call returns, so a failed call leaves
			// the status unchanged; 0 is read back through ActiveStatus.
			this.InternalStatus = 0;
		}

		/// <summary>
		/// Attaches the given document to the object.
		/// </summary>
		/// <param name="documentID">Document identifier to attach.</param>
		public void AttachDocument(long documentID)
		{
			// The document is resolved first, so a lookup that returns null fails in the overload
			// below with an argument exception.
			Document wvDocument = Application.Core.GetDocumentByID(documentID);

			AttachDocument(wvDocument);
		}

		/// <summary>
		/// Attaches a document to the object.
		/// </summary>
		/// <param name="document">The document to attach.</param>
		public void AttachDocument(Document document)
		{
			if (document == null)
				throw ArgumentExceptions.ObjectNull("document");

			Application.CoreContext.ObjectServiceAccess.AttachDocument(ID, Class.ID, document.ID);
		}

		/// <summary>
		/// Copies the object in WorkView.
		/// </summary>
		/// <returns>The newly created object.</returns>
		public Object Copy()
		{
			// Object Copy does not return a user object. Instead, a user object is created on the mid-tier.
			// An object is only passed back to update the in-memory UnityObject's properties in the case that the
			// object being passed to Copy is transient (not persisted).
			return Application.CoreContext.ObjectServiceAccess.CopyObject(ID, Class.ID);
		}

		/// <summary>
		/// Creates an attribute value modifier for this object.
		/// </summary>
		public AttributeValueModifier CreateAttributeValueModifier()
		{
			return new AttributeValueModifier(Application, this, AttributeValues);
		}

		/// <summary>
		/// Deletes the object from WorkView.
		/// </summary>
		public void Delete()
		{
			Application.CoreContext.ObjectServiceAccess.DeleteObject(ID, Class.ID);
			// The status is set only after the service call returns; 2 is read back through
			// ActiveStatus.
			this.InternalStatus = 2;
		}

		/// <summary>
		/// Detaches a document from the object.
		/// </summary>
		/// <param name="document">The document to detach.</param>
		public void DetachDocument(Document document)
		{
			if (document == null)
				throw ArgumentExceptions.ObjectNull("document");

			DetachDocument(document.ID);
		}

		/// <summary>
		/// Detaches the given document from the object.
		/// </summary>
		/// <param name="documentID">Document identifier to detach.</param>
		public void DetachDocument(long documentID)
		{
			Application.CoreContext.ObjectServiceAccess.DetachDocument(ID, Class.ID, documentID);
		}

		/// <summary>
		/// Gets a dependent objects given the id of the object and the id of the class.
		/// </summary>
		/// <returns>The collection of dependent objects.</returns>
		public DependentObjectList GetDependentObjects()
		{
			return Application.CoreContext.ObjectServiceAccess.GetDependentObjects(ID, Class.ID);
		}

		/// <summary>
		/// Get the object given the dotted address.
		/// </summary>
		/// <param name="dottedAddress">The dotted address [relationship name].[object name]</param>
		/// <returns>The object found at the dotted address.</returns>
		public Object GetRelatedObject(string dottedAddress)
		{
			if (dottedAddress == null)
				throw ArgumentExceptions.ObjectNull("dottedAddress");

			// The search starts from this object, so when no cached prefix is found the whole
			// address is resolved from here.
			var resultObject = this;

			//Make sure we're not requesting a dotted address that we just retrieved.
			if (_dottedAddressToRelatedObject.ContainsKey(dottedAddress))
			{
				resultObject = _dottedAddressToRelatedObject[dottedAddress];
				return resultObject;
			}


			string dottedAddressRemainder;

			//Find the first nearest parent which we've already cached objects for.
			var currentDottedAddress = dottedAddress;
			var lastIdx = 0;
			// The loop walks prefixes from the longest to the shortest, e.g. "a.b.c" checks "a.b",
			// then "a". A leading dot at index 0 stops it.
			while ((lastIdx = currentDottedAddress.LastIndexOf('.')) > 0)
			{
				// The next prefix is cut from the full address, but the loop tests the dot
				// position in the shortened string.
				currentDottedAddress = dottedAddress.Substring(0, lastIdx);

				if (_dottedAddressToRelatedObject.ContainsKey(currentDottedAddress))
				{
					resultObject = _dottedAddressToRelatedObject[currentDottedAddress];
					break;
				}
			}

			Object returnObject = null;
			if (resultObject != null)
			{
				// After a cached prefix is hit, only the part after its dot is sent; for "a.b.c"
				// with "a.b" cached, that is "c".
				dottedAddressRemainder = dottedAddress.Substring(lastIdx + 1);
				returnObject = Application.CoreContext.ObjectServiceAccess.GetRelatedObject(resultObject.ID, resultObject.Class.ID, dottedAddressRemainder);
			}
			if (returnObject != null)
			{
				// Only found objects are cached, so an address that matched nothing is asked for
				// again on the next call.
				_dottedAddressToRelatedObject.Add(dottedAddress, returnObject);
			}
			return returnObject;
		}

		/// <summary>
		/// Transform this object to the specified class.
		/// </summary>
		/// <param name="wvClass">The new class of the object.</param>
		public void Transform(Class wvClass)
		{
			if (wvClass == null)
				throw ArgumentExceptions.ObjectNull("wvClass");

			// The service call comes first; the local class is switched only if that call returns
			// without throwing.
			Application.CoreContext.ObjectServiceAccess.TransformObject(ID, Class.ID, wvClass.ID);

			UpdateCurrentClassToTransformedClass(wvClass);
		}

		private void UpdateCurrentClassToTransformedClass(Class transformClass)
		{
			// ClassID and the cached Class are changed together, so the lazy Class getter never
			// reloads the old class.
			ClassID = transformClass.ID;
			_class = transformClass;
		}

		#endregion
		#endregion
		#region Properties

		/// <summary>
		/// If this object is active or not.
		/// </summary>
		/// <remarks>
		/// Object activation is at the entire object level.  This means that if an object is
		/// active, all of its attribute values are active, etc.
		/// </remarks>
		public ActiveStatus ActiveStatus
		{
			// The status is a cast of InternalStatus: it starts at 1, Activate sets it to 0 and
			// Delete to 2.
			get { return (ActiveStatus)InternalStatus; }
		}

		/// <summary>
		/// A collection of the AttributeValues within the object.
		/// </summary>
		/// <remarks>This property is lazy loaded the first time the object is retrieved.</remarks>
		public AttributeValueList AttributeValues
		{
			get
			{
				return _wvAttributeValues ?? (_wvAttributeValues = new AttributeValueList());
			}
			internal set
			{
				if (_wvAttributeValues == null)
					_wvAttributeValues = new AttributeValueList();

				// The value passed in becomes the list, and the loop below adds an empty value for
				// each schema attribute it lacks.
				_wvAttributeValues = value;

				//Add any Attributes in schema that aren't already here
				foreach (Attribute wvAttribute in Class.Attributes)
				{
					// Attributes are matched by name, and reading Class here may load the class
					// from WorkView.
					if (value.Find(wvAttribute.Name) == null)
						_wvAttributeValues.Add(new AttributeValue(Application, wvAttribute));
				}
			}
		}

		/// <summary>
		/// The Id of the base class of this object.
		/// </summary>
		public long BaseClassID { get; internal set; }

		/// <summary>
		/// The class the object is contained within.
		/// </summary>
		public Class Class
		{
			get
			{
				// The class is loaded by ClassID on first read and then kept until Transform or
				// the setter replaces it.
				return _class ?? (_class = Application.WorkView.GetClassByID(ClassID));
			}
			internal set
			{
				_class = value;
			}
		}

		/// <summary>
		/// The user who created the object.
		/// </summary>
		public User CreatedBy
		{
			get
			{
				return Application.Core.GetUser(CreatedByUser);
			}
		}

		/// <summary>
		/// The date this object was created.
		/// </summary>
		public DateTime CreatedDate { get; internal set; }

		/// <summary>
		/// Collection of documents attached to this object.
		/// </summary>
		/// <remarks>This property is lazy loaded when requested.</remarks>
		public DocumentList Documents
		{
			get
			{
				// Documents are fetched once; later attach or detach calls do not refresh this
				// cached list.
				return _documents ?? (_documents = Application.CoreContext.ObjectServiceAccess.GetDocuments(ID, Class.ID));
			}
			internal set
			{
				_documents = value;
			}
		}

		/// <summary>
		/// A collection of ObjectHistoryItems pertaining to this object.
		/// </summary>
		public ObjectHistoryItemList History
		{
			get
			{
				if (_history == null)
				{
					_history = new ObjectHistoryItemList();
					// The service result replaces the empty list just created, so the cached
					// history is whatever the service returned.
					_history = Application.CoreContext.ObjectServiceAccess.GetHistory(ID, Class.ID);
				}

				return _history;
			}
		}

		/// <summary>
		/// The name of the object.
		/// </summary>
		public string Name { get; internal set; }

		/// <summary>
		/// Returns the user who last modified this object.
		/// </summary>
		public User RevisionBy
		{
			get
			{
				return Application.Core.GetUser(RevisedBy);
			}
		}

		/// <summary>
		/// Gets the date the last revision was made to this object.
		/// </summary>
		public DateTime RevisionDate { get; internal set; }

		/// <summary>Identifier used internally.</summary>
		public long ID { get; internal set; }

		internal bool ActivateObjectOnSaveWhenNew { get; set; }

		/// <summary>
		/// The class ID of the class the object is contained within.
		/// </summary>
		internal long ClassID { get; set; }

		/// <summary>
		/// The username of the user who created the object.
		/// </summary>
		internal string CreatedByUser { get; set; }

		/// <summary>
		/// The user unique identifier of who revised this object.
		/// </summary>
		internal string RevisedBy { get; set; }

		/// <summary>
		/// Related objects are cached per address, with case ignored under the current culture, for
		/// the lifetime of this object.
		/// </summary>
		readonly Dictionary<string, Object> _dottedAddressToRelatedObject = 
			new Dictionary<string, Object>(StringComparer.CurrentCultureIgnoreCase);

		internal long InternalStatus { get; set; } = 1;

		private DocumentList _documents;
		private ObjectHistoryItemList _history;
		private AttributeValueList _wvAttributeValues;
		private Class _class;
		#endregion
	}

	/// <summary>
	/// A thread-safe list of <see cref="Object"/>s
	/// </summary>
	public sealed class ObjectList : SearchableIndexedList<Object>
	{
		/// <summary>
		/// Class constructor
		/// </summary>
		internal ObjectList()
		{
		}
	}

	/// <summary>
	/// A change event history object representing a single change in the object history. 
	/// </summary>
	public sealed class ObjectHistoryItem : UnityObject
	{
		#region ctors

		/// <summary>
		/// Primary constructor used internally.
		/// </summary>
		internal ObjectHistoryItem(Meldanix.Unity.Application app) : base(app)
		{
		}

		#endregion
		#region Properties

		/// <summary>
		/// The name of the attribute who's value was changed.
		/// </summary>
		public string AttributeName { get; internal set; }

		/// <summary>
		/// The time of the event.
		/// </summary>
		public DateTime DateTime { get; internal set; }

		/// <summary>
		/// The value of the attribute when the object was modified.
		/// </summary>
		/// <remarks>Is null if the event isn't a change.</remarks>
		public string EndValue { get; internal set; }

		/// <summary>
		/// The value of the attribute before the object was modified.
		/// </summary>
		/// <remarks>Is null if the event isn't a change.</remarks>
		public string StartValue { get; internal set; }

		/// <summary>
		/// The unique identifier of all events belonging to the same transactions.
		/// </summary>
		public long TransactionID { get; internal set; }

		/// <summary>
		/// The username of the user responsible for the event.
		/// </summary>
		public string UserName { get; internal set; }

		#endregion
	}

	/// <summary>
	/// A collection of ObjectHistoryItems
	/// </summary>
	public sealed class ObjectHistoryItemList : IndexedList<ObjectHistoryItem>
	{
		/// <summary>
		/// The constructor that prevents instantiation.
		/// </summary>
		internal ObjectHistoryItemList()
		{
		}
	}
}

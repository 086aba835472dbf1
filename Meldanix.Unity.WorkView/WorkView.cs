using System;
using System.Collections.Generic;
using Meldanix.Unity.Extensions;

namespace Meldanix.Unity.WorkView
{
	/// <summary>
	/// Represents a WorkView instance.
	/// </summary>
	/// <remarks>Create <see cref="WorkView"/> objects with <see cref="ApplicationExtension.GetWorkView"/>.</remarks>
	/// <example><code source="MeldanixSdkUiPath/Examples/Meldanix.Unity/Examples.cs" language="c#" title="Example that shows how to get the WorkView's application list" region="GettingWorkViewApplications" /></example>
	/// <example><code source="MeldanixSdkUiPath/Examples/Meldanix.Unity/Examples.cs" language="c#" title="Example that shows three different ways to get a WorkView application" region="GetWorkViewApplicationsMethods" /></example>
	/// <example><code source="MeldanixSdkUiPath/Examples/Meldanix.Unity/Examples.cs" language="c#" title="Example that shows how to execute a query that returns a Result value" region="GetObjectAttributeValues" /></example>
	/// <example><code source="MeldanixSdkUiPath/Examples/Meldanix.Unity/Examples.cs" language="c#" title="Example that shows how to create a WorkView filter" region="CreatingFilters" /></example>
	public sealed class WorkView : UnityObject
	{
		private FullTextCatalogListImplementation _fullTextCatalogs;
		private KeytypeMapListImplementation _keyTypeMaps;
		private DatasetListImplementation _datasets;
		private ApplicationListImplementation _applications;
		private NotificationListImplementation _notifications;

		/// <summary>
		/// Gets the applications for WorkView.
		/// </summary>
		/// <value>The applications for WorkView.</value>
		/// <example><code source="MeldanixSdkUiPath/Examples/Meldanix.Unity/Examples.cs" language="c#" title="Example that shows how to get the WorkView's application list" region="GettingWorkViewApplications" /></example>
		public ApplicationList Applications
		{
			// Each list is created on first access and then reused for the life of this WorkView.
			get { return _applications ?? (_applications = new ApplicationListImplementation(this.Application)); }
		}

		/// <summary>
		/// Gets the datasets for WorkView.
		/// </summary>
		/// <value>The datasets for WorkView.</value>
		/// <example><code source="MeldanixSdkUiPath/Examples/Meldanix.Unity/Examples.cs" language="c#" title="Example that shows how to get the WorkView's dataset list" region="GettingWorkViewDatasets" /></example>
		/// <seealso cref="Dataset"/>
		public DatasetList Datasets
		{
			get { return _datasets ?? (_datasets = new DatasetListImplementation(this.Application)); }
		}

		/// <summary>
		/// Gets the full-text catalogs for WorkView.
		/// </summary>
		/// <value>The full-text catalogs for WorkView.</value>
		/// <example><code source="MeldanixSdkUiPath/Examples/Meldanix.Unity/Examples.cs" language="c#" title="Example that shows how to get the WorkView's full text catalog list" region="GettingWorkViewFullTextCatalogs" /></example>
		/// <seealso cref="FullTextCatalog"/>
		public FullTextCatalogList FullTextCatalogs
		{
			get { return _fullTextCatalogs ?? (_fullTextCatalogs = new FullTextCatalogListImplementation(this.Application)); }
		}

		/// <summary>
		/// Gets the keytype maps for WorkView.
		/// </summary>
		/// <value>The keytype maps for WorkView.</value>
		/// <example><code source="MeldanixSdkUiPath/Examples/Meldanix.Unity/Examples.cs" language="c#" title="Example that shows how to get the WorkView's keytype maps list" region="GettingWorkViewKeytypeMaps" /></example>
		public KeytypeMapList KeytypeMaps
		{
			get { return _keyTypeMaps ?? (_keyTypeMaps = new KeytypeMapListImplementation(this.Application)); }
		}

		/// <summary>
		/// Lazily created and reused, like the other lists.
		/// </summary>
		public NotificationList Notifications
		{
			get { return _notifications ?? (_notifications = new NotificationListImplementation(this.Application)); }
		}

		internal WorkView(Meldanix.Unity.Application application)
			: base(application) { }

		internal Object GetObject(long classId, long objectId)
		{
			// The service takes its arguments in the order object ID, then class ID, the reverse
			// of this method's parameters.
			return this.Application.CoreContext.ClassServiceAccess.GetObject(objectId, classId);
		}

		internal Attribute GetAttributeByID(long attributeID)
		{
			Attribute attribute;
			// The user item cache is checked first; on a miss one service call asks for the single
			// ID.
			if (!this.Application.TryGetUserItem(attributeID, out attribute))
			{
				var client = this.Application.CoreContext.WorkViewServiceAccess;
				attribute = client.GetAttributesByIDsOrNames(new List<long> { attributeID }, null)?.Find(attributeID);
				// Cached even when the service found nothing, so a null result is passed to
				// AddItemToCache as well.
				this.Application.AddItemToCache(attribute);
			}
			return attribute;
		}

		internal AttributeList GetAttributes(long classId)
		{
			return this.Application.CoreContext.ClassServiceAccess.GetAttributes(classId);
		}

		internal Object GetObjectByID(long objectID)
		{
			// Zero or negative IDs return null without calling the service.
			if (objectID <= 0)
			{
				return null;
			}
			return this.Application.CoreContext.WorkViewServiceAccess.GetObject(objectID);
		}

		internal Class GetClassByID(long? id)
		{
			// A null ID returns null without a cache lookup or service call.
			if (!id.HasValue)
			{
				return null;
			}
			Class @class;
			if (!this.Application.TryGetUserItem(id.Value, out @class))
			{
				var client = this.Application.CoreContext.WorkViewServiceAccess;
				@class = client.GetClassesByIDsorNames(new List<long> { id.Value }, null)?.Find(id.Value);
				this.Application.AddItemToCache(@class);
			}
			return @class;
		}

		internal Filter GetUserDefinedFilterByID(long id)
		{
			// Not cached, unlike GetFilterByID, so each call goes to the service.
			return this.Application.CoreContext.WorkViewServiceAccess
				.GetUserDefinedFiltersByIdsOrNames(new List<long> { id }, null)?.Find(id);
		}

		internal Filter GetFilterByID(long id)
		{
			Filter filter = null;
			if (!this.Application.TryGetUserItem(id, out filter))
			{
				var client = this.Application.CoreContext.WorkViewServiceAccess;
				filter = client.GetFiltersByIdsOrNames(new List<long> { id }, null)?.Find(id);
				this.Application.AddItemToCache(filter);
			}
			return filter;
		}
	}
}

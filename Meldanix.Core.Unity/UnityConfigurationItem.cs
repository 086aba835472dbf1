using Meldanix.Core.Audit;
using Meldanix.Core.Unity.ConfigurationItems;
using Meldanix.Localization;
using FenteLor;
using Meldanix.Types.Emit;
using Meldanix.Unity.Common;
using System;
using System.Collections.Generic;
using System.Linq;
using LogConfigItem = Meldanix.Core.Unity.ConfigurationItems.LogConfigItem;

namespace Meldanix.Core.Unity
{
	/// <summary>
	/// Object responsible for encapsulating <see cref="Unity"/> configuration item data.
	/// </summary>
	/// <remarks>
	/// Some methods are static extensions to the object because they do not enforce session permissions.
	/// The static methods enforce permissions because the configuration items and their scope are stored
	/// in the projects/library.
	/// </remarks>
	[ElementClass]
	public class UnityConfigurationItem
	{
		private unityconfigitem DataObject;
		#region Properties

		/// <summary>
		/// The identifier for the scope of the configuration item.
		/// </summary>
		[ElementField]
		public long ScopeId
		{
			get => this.DataObject.unityhandlernum;
			set => this.DataObject.unityhandlernum = value;
		}

		/// <summary>
		/// The name of the configuration item.
		/// </summary>
		[ElementField]
		public string Name
		{
			get => this.DataObject.unityconfigname;
			set => this.DataObject.unityconfigname = value;
		}

		/// <summary>
		/// The value of the configuration item.
		/// </summary>
		[ElementField]
		public string Value
		{
			get => this.DataObject.unityconfigvalue;
			set => this.DataObject.unityconfigvalue = value;
		}

		/// <summary>
		/// The description for the configuration item.
		/// </summary>
		[ElementField]
		public string Description
		{
			get => this.DataObject.unityconfigdesc;
			set => this.DataObject.unityconfigdesc = value;
		}

		/// <summary>
		/// The unique identifier for the configuration item.
		/// </summary>
		[ElementField]
		public long ID
		{
			get => this.DataObject.unityconfignum;
			set => this.DataObject.unityconfignum = value;
		}

		/// <summary>
		/// Determines whether the value for the configuration item is masked or unmasked.
		/// </summary>
		[ElementField]
		public long IsMasked
		{
			get => this.DataObject.ismasked;
			set => this.DataObject.ismasked = value;
		}

		/// <summary>
		/// Describes the method the encrypted value was encrypted.
		/// </summary>
		[ElementField]
		public long CryptoType
		{
			get => this.DataObject.cryptotype;
			internal set => this.DataObject.cryptotype = value;
		}

		/// <summary>
		/// Contains the initial vector used in the encryption of the value.
		/// </summary>
		[ElementField]
		public string InitialVectorData
		{
			get => this.DataObject.initvectordata;
			internal set => this.DataObject.initvectordata = value;
		}

		/// <summary>
		/// The Scope Name of the configuration item
		/// </summary>
		[ElementField]
		public string ScopeName
		{
			get
			{
				return this.ScopeId == ItemScope.GlobalScopeId ? ItemScope.GlobalScopeName : this._scriptScopeName;
			}
		}

		/// <summary>
		/// If the authenticated user can modify this configuration item
		/// </summary>
		[ElementField]
		public bool CanModify { get; internal set; }
		private string _scriptScopeName = string.Empty;
		#endregion

		/// <summary>
		/// Initialises an instance of the <see cref="UnityConfigurationItem"/> class.
		/// </summary>
		public UnityConfigurationItem(unityconfigitem configItem, string scriptName = null)
		{
			this.DataObject = configItem ?? throw new ArgumentNullException(nameof(configItem));

			this._scriptScopeName = scriptName;
		}

		#region Static Methods

		/// <summary>
		/// Gets the <see cref="UnityConfigurationItem"/> with the specified ID if the user has the proper permissions.
		/// </summary>
		public static UnityConfigurationItem GetItem(Session session, long id)
		{
			var item = FromID(session, id);
			if (item == null || !HasViewPermission(session, item.ScopeId))
			{
				return null;
			}

			return item;
		}

		/// <summary>
		/// Gets all <see cref="UnityConfigurationItem"/>s in the session that have permissions to see.
		/// </summary>
		public static IList<UnityConfigurationItem> GetAllViewableItemsWithScopeName(Session session)
		{
			var cisda = new ConfigurationItemDataAccess(session);
			IList<UnityConfigurationItem> configurationItems = cisda.GetAllConfigurationItemsWithScopeName();
			HashSet<long> viewableScopeIdSet = GetViewableAndEditableScopeIdSet(session, out HashSet<long> editableScriptScopeIdSet);
			IList<UnityConfigurationItem> viewableConfigurationItems = new List<UnityConfigurationItem>();

			foreach (UnityConfigurationItem cItem in configurationItems)
			{
				if (viewableScopeIdSet.Contains(cItem.ScopeId))
				{
					//If the user has modify permission for the script, set it.
					cItem.CanModify = editableScriptScopeIdSet.Contains(cItem.ScopeId);

					viewableConfigurationItems.Add(cItem);
				}
			}

			return viewableConfigurationItems;
		}

		/// <summary>
		/// Gets the item scopes the user can modify.
		/// </summary>
		/// <param name="session">The session object.</param>
		public static IList<ItemScope> GetEditableItemScopes(Session session)
		{
			var itemScopes = GetEditableScripts(session)
				.Select(script => new ItemScope(script.ID, script.Name))
				.ToList();

			//Administrators can store values to the global scope.
			if (HasUnityAdminPrivileges(session))
			{
				itemScopes.Insert(0, ItemScope.Global);
			}

			return itemScopes;
		}

		/// <summary>
		/// Creates a configuration item with the specified information.
		/// </summary>
		/// <remarks>
		/// Names are sanitized by trimming the trailing/leading whitespace.
		/// </remarks>
		/// <exception cref="InvalidOperationException">
		/// Throws an exception if an item already exists in the same scope with the same name.
		/// </exception>
		/// <param name="session">The session object.</param>
		/// <param name="scopeId">
		/// The scope within which the name is unique; if 0, will be a global item.
		/// </param>
		/// <param name="name">The name of the configuration item.</param>
		/// <param name="value">The value of the configuration item.</param>
		/// <param name="description">The description of the configuration item.</param>
		/// <param name="isMasked">Whether or not the configuration item is masked.</param>
		public static UnityConfigurationItem Create(Session session, long scopeId, string name, string value, string description, bool isMasked)
		{
			CheckModifyPermission(session, scopeId);

			Meldanix.Common.Guard.StringIsNotNullOrEmpty(name, nameof(name));

			string sanitizedName = SanitizeItemName(session, name, scopeId);

			ConfigurationItemDataAccess cisda = new ConfigurationItemDataAccess(session);

			cisda.CreateConfigurationItem(scopeId, sanitizedName, value, description, isMasked);

			UnityConfigurationItem updateItem = GetItem(session, sanitizedName, scopeId);

			if (updateItem == null)
			{
				throw new InvalidOperationException("Failed to create the configuration item.");
			}

			//Log config item creation.
			LogConfigItem.Created entry = AuditEntry.NewEntry<LogConfigItem.Created>(session);
			entry.ItemId = updateItem.ID;
			entry.ItemName = updateItem.Name;
			entry.Save();

			return updateItem;
		}

		/// <summary>
		/// Updates a configuration item with the specified information.
		/// </summary>
		/// <remarks>
		/// Names are sanitized by trimming the trailing/leading whitespace.
		/// </remarks>
		/// <exception cref="InvalidOperationException">
		/// Throws an exception if a different item in the same scope is already using the target name.
		/// </exception>
		/// <param name="session">The session object.</param>
		/// <param name="configItem">The configuration item to update.</param>
		/// <param name="scopeId">
		/// The scope within which the name is unique; if 0, will be a global item.
		/// </param>
		/// <param name="name">The name of the configuration item.</param>
		/// <param name="value">The value of the configuration item.</param>
		/// <param name="description">The description of the configuration item.</param>
		/// <param name="isMasked">Whether or not the configuration item is masked.</param>
		public static void Update(Session session, UnityConfigurationItem configItem, long scopeId, string name, string value, string description, bool isMasked)
		{
			CheckModifyPermission(session, configItem.ScopeId);

			if (scopeId != configItem.ScopeId)
			{
				CheckModifyPermission(session, scopeId);
			}

			Meldanix.Common.Guard.StringIsNotNullOrEmpty(name, nameof(name));

			string sanitizedName = scopeId != configItem.ScopeId ? SanitizeItemName(session, name, scopeId) : SanitizeItemName(session, name, configItem);

			ConfigurationItemDataAccess cisda = new ConfigurationItemDataAccess(session);

			cisda.UpdateConfigurationItem(configItem.ID, scopeId, sanitizedName, value, description, isMasked);

			//Log config item update.
			LogConfigItem.Changed entry = AuditEntry.NewEntry<LogConfigItem.Changed>(session);
			entry.ItemId = configItem.ID;
			entry.ItemName = sanitizedName;
			entry.Save();
		}

		/// <summary>
		/// Deletes a configuration item.
		/// </summary>
		/// <param name="session">The session object.</param>
		/// <param name="configItem">The configuration item to delete.</param>
		public static void Delete(Session session, UnityConfigurationItem configItem)
		{
			CheckModifyPermission(session, configItem.ScopeId);

			ConfigurationItemDataAccess cisda = new ConfigurationItemDataAccess(session);

			cisda.DeleteConfigurationItem(configItem.ID);

			//Log config item deletion.
			LogConfigItem.Deleted entry = AuditEntry.NewEntry<LogConfigItem.Deleted>(session);
			entry.ItemId = configItem.ID;
			entry.ItemName = configItem.Name;
			entry.Save();
		}
		#endregion

		internal static IEnumerable<UnityConfigurationItem> GetGlobalItems(Session session)
		{
			return GetItems(session, ItemScope.GlobalScopeId);
		}

		#region Private Get Methods

		private static UnityConfigurationItem FromID(Session session, long id)
		{
			ConfigurationItemDataAccess cisda = new ConfigurationItemDataAccess(session);
			UnityConfigurationItem result = cisda.GetConfigurationItem(id);

			return result;
		}

		private static UnityConfigurationItem GetItem(Session session, string name, long scopeId)
		{
			ConfigurationItemDataAccess cisda = new ConfigurationItemDataAccess(session);
			UnityConfigurationItem result = cisda.GetConfigurationItem(name, scopeId);

			return result;
		}

		private static IList<UnityConfigurationItem> GetItems(Session session, long scopeId)
		{
			ConfigurationItemDataAccess cisda = new ConfigurationItemDataAccess(session);
			return cisda.GetConfigurationItemsByScopeId(scopeId);
		}
		#endregion

		#region Private Helper Methods

		/// <summary>
		/// Trims the name of the item, verifying it is unique in its scope, and
		/// returns the sanitized name.
		/// </summary>
		/// <exception cref="InvalidOperationException">
		/// Throws an exception if an item already exists in the same scope with the same name.
		/// </exception>
		private static string SanitizeItemName(Session session, string name, long scopeId)
		{
			string trimmedName = name.Trim();

			IList<UnityConfigurationItem> foundConfigurationItems = GetItems(session, scopeId);

			if (foundConfigurationItems.Any(ci => trimmedName.Equals(ci.Name.Trim(), StringComparison.InvariantCultureIgnoreCase)))
			{
				throw new InvalidOperationException($"A configuration item already exists in the scope #{scopeId} with the name '{trimmedName}'.");
			}

			return trimmedName;
		}

		/// <summary>
		/// Trims the name of the item and verifies it is unique in its scope.
		/// Returns the sanitized name.
		/// </summary>
		/// <exception cref="InvalidOperationException">
		/// Throws an exception if another item already exists in the same scope with the same name.
		/// </exception>
		private static string SanitizeItemName(Session session, string name, UnityConfigurationItem item)
		{
			string trimmedName = name.Trim();

			IList<UnityConfigurationItem> foundConfigurationItems = GetItems(session, item.ScopeId);

			// If the found config item is not this item and has the same name, throw an exception
			if (foundConfigurationItems.Any(ci => ci.ID != item.ID && trimmedName.Equals(ci.Name.Trim(), StringComparison.InvariantCultureIgnoreCase)))
			{
				throw new InvalidOperationException($"A configuration item already exists in the scope #{item.ScopeId} with the name '{trimmedName}'.");
			}

			return trimmedName;
		}

		private static void CheckModifyPermission(Session session, long scopeId)
		{
			if (!HasModifyPermission(session, scopeId))
			{
				throw new InvalidOperationException($"The current user has no modify right to the configuration item scope #{scopeId}.");
			}
		}

		/// <summary>
		/// Gets whether the script scope exists or not.
		/// </summary>
		private static bool ScopeExists(Session session, long scopeId)
		{
			if (scopeId == ItemScope.GlobalScopeId)
			{
				return true;
			}

			Project script = Project.FromID(session, scopeId);

			if (script == null)
			{
				return false;
			}
			else
			{
				return !script.IsDeleted && script.Type == ProjectType.Script;
			}
		}

		/// <summary>
		/// Gets whether the current user has administrative privileges - either over Unity or in their current role.
		/// </summary>
		private static bool HasUnityAdminPrivileges(Session session)
		{
			return session.User.IsManagerOrAdministrator
				|| User.AccessPermissionsWithOverrides(session, Meldanix.ClientPrivilege.MODIFY_UNITY_ADMIN_TASK);
		}

		/// <summary>
		/// Gets whether the scope exists and if the session has view permission to it.
		/// </summary>
		private static bool HasViewPermission(Session session, long scopeId)
		{
			if (!ScopeExists(session, scopeId))
			{
				return false;
			}

			if (HasUnityAdminPrivileges(session))
			{
				return true;
			}

			IEnumerable<Project> viewableScripts = Project.GetProjectsForView(session);

			return viewableScripts.Any(p => p.ID == scopeId);
		}

		/// <summary>
		/// Gets whether the scope exists and if the session has modify permission to it.
		/// </summary>
		private static bool HasModifyPermission(Session session, long scopeId)
		{
			if (!ScopeExists(session, scopeId))
			{
				return false;
			}

			if (HasUnityAdminPrivileges(session))
			{
				return true;
			}

			IEnumerable<Project> editableScripts = Project.GetProjectsForEdit(session);

			return editableScripts.Any(p => p.ID == scopeId);
		}

		/// <summary>
		/// Gets a hash set of view and edit permissions that the session has
		/// concerning configuration item scope IDs.
		/// </summary>
		/// <param name="session">The session object.</param>
		/// <param name="editableScriptScopeIdSet">Receives the scope IDs the session can modify.</param>
		/// <returns>The scope IDs the session can view.</returns>
		private static HashSet<long> GetViewableAndEditableScopeIdSet(Session session, out HashSet<long> editableScriptScopeIdSet)
		{
			HashSet<long> viewableScopeIdSet = new HashSet<long>();
			editableScriptScopeIdSet = new HashSet<long>();

			//Admin users can see, modify, and create global config items.
			bool isAdmin = HasUnityAdminPrivileges(session);

			foreach (var script in Project.GetProjectsForViewOrEdit(session)
				//Do not use configuration items from deleted projects/scripts, or libraries.
				.Where(p => !p.IsDeleted && p.Type == ProjectType.Script))
			{
				//Check if the user can modify this project and its script.
				if (isAdmin || script.CanModify)
				{
					editableScriptScopeIdSet.Add(script.ID);
				}

				viewableScopeIdSet.Add(script.ID);
			}

			//Admins can make modifications to global scopes.
			if (isAdmin)
			{
				//Admins can modify global config items.
				editableScriptScopeIdSet.Add(ItemScope.GlobalScopeId);

				//Admins can view global config items.
				viewableScopeIdSet.Add(ItemScope.GlobalScopeId);
			}

			return viewableScopeIdSet;
		}

		private static IEnumerable<Project> GetEditableScripts(Session session)
		{
			return Project.GetProjectsForEdit(session)
				.Where(p => !p.IsDeleted
					&& p.Type == ProjectType.Script);
		}
		#endregion
	}
}

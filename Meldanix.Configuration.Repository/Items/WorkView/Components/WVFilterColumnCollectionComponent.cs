using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Configuration.Repository.Items.Helpers;
using Meldanix.Configuration.Repository.Items.Interfaces;
using Meldanix.Localization;
using Meldanix.WorkView;

namespace Meldanix.Configuration.Repository.Items.WorkView.Components
{
	/// <summary>
	///     Represents a filter column collection component in the WorkView framework. Holds filter columns which will map
	///     columns in a data view to filters.
	/// </summary>
	public class WVFilterColumnCollectionComponent : WVComponentBase
	{
		/// <summary>
		///     The default name for this component.
		/// </summary>
		public static readonly string DefaultName = Strings.GetString("STR_WVD_DATAGRID_COLUMN_COLLECTION");

		/// <summary>
		///     The top level component type for this component.
		/// </summary>
		public new const ComponentType TopLevelComponentType = ComponentType.FilterColumnCollection;

		/// <summary>
		///     Creates a new filter column collection component.
		/// </summary>
		/// <param name="repository">The repository this component exists within.</param>
		/// <param name="itemType">The type of the object.</param>
		/// <param name="itemData">The data necessary to construct the object from cache.</param>
		public WVFilterColumnCollectionComponent(Repository repository,
			Common.Core.Repository.RepositoryItemType itemType,
			RepositoryItemData itemData)
			: base(repository, itemType, itemData)
		{
		}

		/// <inheritdoc cref="WVComponentBase.GetStyleName2StyleDisplayer"/>
		protected override SortedDictionary<string, WVStyleDisplayer> GetStyleName2StyleDisplayer()
		{
			// Filter column collections expose no editable styles, so the editor shows none for
			// them.
			return new SortedDictionary<string, WVStyleDisplayer>
			{
			};
		}

		#region Static methods
		/// <summary>
		/// The component is created under the given parent with TopLevelComponentType, and the name
		/// comes from the creation settings.
		/// </summary>
		private static async Task<WVFilterColumnCollectionComponent> CreateAsync(Repository repository,
			WVComponentBase parentComponent,
			ItemID primaryComponentID,
			Guid componentGuid,
			FilterColumnCollectionCreationSettings filterColumnCollectionCreationSettings,
			CancellationToken cancellation)
			=> await CreateBaseComponentAsync<WVFilterColumnCollectionComponent>(repository,
				parentComponent,
				primaryComponentID,
				TopLevelComponentType,
				filterColumnCollectionCreationSettings.Name,
				componentGuid,
				cancellation: cancellation);
		#endregion

		#region Public methods

		#region Child Component Retrieval

		/// <summary>
		///     Asynchronously retrieves this Filter Column Collection Component's child Filter Column Components.
		/// </summary>
		/// <param name="cancellation">Cancellation token for the request.</param>
		/// <returns>A readonly list of referenced <see cref="WVFilterColumnComponent"/></returns>
		public async Task<IReadOnlyList<WVFilterColumnComponent>> GetFilterColumnsAsync(CancellationToken cancellation = default)
			=> await GetChildComponentsAsync<WVFilterColumnComponent>(WVFilterColumnComponent.ComponentType,
				cancellation).ConfigureAwait(false);

		#endregion // Child Component Retrieval

		#endregion

		#region Private/Internal classes
		/// <summary>
		///		Holds the name of the component to be created.
		/// </summary>
		public class FilterColumnCollectionCreationSettings : IComponentCreator
		{
			/// <summary>
			///     The top level component for this component.
			/// </summary>
			public new static readonly ComponentType TopLevelComponent = TopLevelComponentType;

			/// <summary>
			///     The name of the filter column collection.
			/// </summary>
			public string Name
			{
				get; set;
			}

			/// <summary>
			/// The constructor is private, so instances come only from GetDefaultCreationSettings
			/// and always start with the localized default name.
			/// </summary>
			private FilterColumnCollectionCreationSettings()
			{
				Name = DefaultName;
			}

			/// <summary>
			///     Get the default creation settings for a filter column collection component.
			/// </summary>
			/// <returns></returns>
			public static FilterColumnCollectionCreationSettings GetDefaultCreationSettings()
			{
				return new FilterColumnCollectionCreationSettings();
			}

			/// <summary>
			///     Asynchronously creates a new <see cref="WVFilterColumnCollectionComponent">Filter Column Collection</see>
			///     as a child of the provided parent component.
			/// </summary>
			/// <param name="repository">The <see cref="Repository"/> to associated the component with.</param>
			/// <param name="parentComponent">The component that this filter column is to be a child of.</param>
			/// <param name="primaryComponentID">The <see cref="ItemID"/> of the component that owns the component.</param>
			/// <param name="componentGuid">The <see cref="Guid"/> of the component.</param>
			/// <param name="cancellation">Cancellation token for the request.</param>
			/// <returns>A <see cref="Task{TResult}"/> that can be awaited on. result type of the task is the created <see cref="WVComponentBase"/></returns>
			public Task<WVFilterColumnCollectionComponent> CreateFilterColumnCollectionComponentAsync(Repository repository,
				WVComponentBase parentComponent,
				ItemID primaryComponentID,
				Guid componentGuid,
				CancellationToken cancellation = default)
			{
				// The settings pass themselves in, so the component is created with the current
				// value of Name.
				return CreateAsync(repository, parentComponent, primaryComponentID, componentGuid, this, cancellation);
			}

			/// <summary>
			/// Explicit IComponentCreator implementation: generic creators receive the typed
			/// component as WVComponentBase.
			/// </summary>
			async Task<WVComponentBase> IComponentCreator.CreateComponentAsync(Repository repository,
				WVComponentBase parentComponent,
				ItemID primaryComponentID,
				Guid componentGuid,
				CancellationToken cancellation)
					=> await CreateFilterColumnCollectionComponentAsync(repository,
						parentComponent,
						primaryComponentID,
						componentGuid,
						cancellation).ConfigureAwait(false);
		}
		#endregion
	}
}

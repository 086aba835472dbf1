using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Repository;
using Meldanix.Configuration.Repository.Items.WorkView.Components;
using Meldanix.OnBaseApps;
using Meldanix.Workflow.DatabaseFlags;
using Meldanix.WorkView;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Schema = FenteLor;

namespace Meldanix.Configuration.Repository.Items.Helpers
{
	/// <summary>
	/// Provides methods to create new <see cref="RepositoryItem"/> instances.
	/// </summary>
	internal static class RepositoryItemFactory
	{
		#region Fields

		private static object _lock = new object();
		private static IDictionary<string, Tuple<Type, OBAComponentAttribute>> _obaComponentTypes;

		#endregion

		#region Methods

		/// <summary>
		/// Creates a new <see cref="RepositoryItem"/> for a specified type of item.
		/// </summary>
		/// <typeparam name="T"><see cref="RepositoryItem"/> type to be created.</typeparam>
		/// <param name="repository">The <see cref="Repository"/> on which the item resides.</param>
		/// <param name="repositoryItemType">The <see cref="RepositoryItemType"/> of item to be created.</param>
		/// <param name="itemData"><see cref="RepositoryItemData"/> used for property lookups.</param>
		/// <returns>A new <see cref="RepositoryItem"/> that inherits from <typeparamref name="T"/>.</returns>
		public static async Task<T> CreateAsync<T>(
			IRepository repository,
			RepositoryItemType repositoryItemType,
			RepositoryItemData itemData,
			CancellationToken cancellation = default(CancellationToken))
			where T : RepositoryItem
		{
			return (T)(await CreateAsync(repository, repositoryItemType, itemData, cancellation));
		}

		/// <summary>
		/// Creates a new <see cref="RepositoryItem"/> for a specified type of item.
		/// </summary>
		/// <param name="repository">The <see cref="Repository"/> on which the item resides.</param>
		/// <param name="repositoryItemType">The <see cref="RepositoryItemType"/> of item to be created.</param>
		/// <param name="itemData"><see cref="RepositoryItemData"/> used for property lookups.</param>
		/// <returns>A new <see cref="RepositoryItem"/>.</returns>
		public static async Task<RepositoryItem> CreateAsync(
			IRepository repository,
			RepositoryItemType repositoryItemType,
			RepositoryItemData itemData,
			CancellationToken cancellation)
		{
			RepositoryItem item = null;
			// Process queues flagged as approval queues become WFApprovalQueue before the generic
			// constructor lookup runs, so the flag check has to come first; any other queue falls
			// through to the reflected constructor.
			if (repositoryItemType == RepositoryItemType.WFProcessQueue &&
				FlagUtility.IsFlagSet(itemData.GetDataObject<Schema.lcstate>().flags, QueueFlags.WFLCSTATEFLAG_IS_APPROVAL_QUEUE))
			{
				item = new WFApprovalQueue((Repository)repository, repositoryItemType, itemData);
			}
			else if (repositoryItemType == RepositoryItemType.WVComponent)
			{
				item = resolveWVComponent((Repository)repository, itemData);
			}
			else if (repositoryItemType == RepositoryItemType.OBAComponent)
			{
				item = resolveOBAComponent((Repository)repository, itemData);
			}

			// Reached when no branch above produced an item, including when a WV or OBA component
			// had no component data row and its resolver returned null.
			ConstructorInfo constructor;
			if (item == null && RepositoryReflectionUtils.TryGetConstructorForRepositoryItemType(repositoryItemType, out constructor))
			{
				// The reflected constructor must accept exactly (repository, item type, item data)
				// in that order, or Invoke throws.
				item = (RepositoryItem)constructor.Invoke(new object[] { repository, repositoryItemType, itemData });
			}
			// A null item means the type has no registered constructor; it is returned
			// uninitialized as null rather than throwing.
			if (item != null)
			{
				// Initialization runs only after construction, whichever path built the item, so
				// every returned item has been initialized.
				await item.InitializeAsync(cancellation).ConfigureAwait(false);
			}
			return item;

		}

		/// <summary>
		/// Creates a new WVComponent object based on user supplied data.
		/// </summary>
		/// <param name="repository">The repository we are inserting this object into.</param>
		/// <param name="itemData">User supplied data.</param>
		/// <returns>A WVComponent object of a specific sub-type.</returns>
		private static RepositoryItem resolveWVComponent(Repository repository, RepositoryItemData itemData)
		{
			Schema.rmcomponent componentData = itemData.GetDataObject<Schema.rmcomponent>();
			if (componentData == null)
			{
				return null;
			}

			// The stored numeric component type is cast straight to the enum; a value with no case
			// below reaches the default branch and throws.
			var componentType = (ComponentType)componentData.rmcomponenttype;
			switch (componentType)
			{
				case ComponentType.ATTRIBUTE:
					return new WVAttributeComponent(repository, RepositoryItemType.WVComponent, itemData);
				case ComponentType.BUTTON:
					return new WVButtonComponent(repository, RepositoryItemType.WVComponent, itemData);
				case ComponentType.CELL:
					return new WVCellComponent(repository, RepositoryItemType.WVComponent, itemData);
				case ComponentType.QUERYCOLUMNS:
					return new WVColumnCollectionComponent(repository, RepositoryItemType.WVComponent, itemData);
				case ComponentType.QUERYCOLUMN:
					return new WVColumnComponent(repository, RepositoryItemType.WVComponent, itemData);
				case ComponentType.DOCUMENTVIEWER:
					return new WVDocumentViewerComponent(repository, RepositoryItemType.WVComponent, itemData);
				case ComponentType.FILTERCOLUMNS:
					return new WVFilterColumnCollectionComponent(repository, RepositoryItemType.WVComponent, itemData);
				case ComponentType.FILTERCOLUMN:
					return new WVFilterColumnComponent(repository, RepositoryItemType.WVComponent, itemData);
				case ComponentType.DATAPRESENTER:
					// Data presenters have no single class; the concrete type is decided from the
					// component's properties.
					return resolveDataPresenter(repository, itemData, componentType);
				case ComponentType.HYPERLINK:
					return new WVHyperlinkComponent(repository, RepositoryItemType.WVComponent, itemData);
				case ComponentType.INLINEFRAME:
					return new WVIFrameComponent(repository, RepositoryItemType.WVComponent, itemData);
				case ComponentType.IMAGE:
					return new WVImageComponent(repository, RepositoryItemType.WVComponent, itemData);
				case ComponentType.LABEL:
					return new WVLabelComponent(repository, RepositoryItemType.WVComponent, itemData);
				case ComponentType.LINEBREAK:
					return new WVLineBreakComponent(repository, RepositoryItemType.WVComponent, itemData);
				case ComponentType.PANEL:
					return new WVPanelComponent(repository, RepositoryItemType.WVComponent, itemData);
				case ComponentType.QUERYROWS:
					return new WVRowCollectionComponent(repository, RepositoryItemType.WVComponent, itemData);
				case ComponentType.QUERYROW:
					return new WVRowComponent(repository, RepositoryItemType.WVComponent, itemData);
				case ComponentType.SCREEN:
					return new WVScreenComponent(repository, RepositoryItemType.WVComponent, itemData);
				case ComponentType.SEPARATOR:
					return new WVSeparatorComponent(repository, RepositoryItemType.WVComponent, itemData);
				case ComponentType.SNIPPET:
					return new WVSnippetComponent(repository, RepositoryItemType.WVComponent, itemData);
				case ComponentType.TABLE:
					return new WVTableComponent(repository, RepositoryItemType.WVComponent, itemData);
				case ComponentType.TEMPLATE:
					return new WVTemplateComponent(repository, RepositoryItemType.WVComponent, itemData);
				case ComponentType.VIEW:
					return new WVViewComponent(repository, RepositoryItemType.WVComponent, itemData);
				case ComponentType.WORKVIEWQUERY:
					// A WORKVIEWQUERY component is built as a toolbar component.
					return new WVToolbarComponent(repository, RepositoryItemType.WVComponent, itemData);
				case ComponentType.IMAGEBUTTON:
					return new WVImageButtonComponent(repository, RepositoryItemType.WVComponent, itemData);
				case ComponentType.CARD:
					return new WVCardComponent(repository, RepositoryItemType.WVComponent, itemData);
				default:
					throw new NotImplementedException(string.Format("Type {0} not handled in factory.", componentType));
			}
		}

		/// <summary>
		/// Determines if the Component, which could be one of many different types, is actually a WVFilterComponent, WVListComponent, or a WVFolderComponent
		/// and creates that instead of simply a WVComponent.
		/// </summary>
		/// <param name="repository">The repository.</param>
		/// <param name="itemData">User supplied data.</param>
		/// <param name="type">The base type</param>
		/// <returns>One of the specialized components.</returns>
		private static RepositoryItem resolveDataPresenter(Repository repository, RepositoryItemData itemData, ComponentType type)
		{
			var dataPresenterProperties = itemData.GetDataObjects<Schema.rmcomponentprop>();

			// The data element property selects between work-list and folder presenters; without
			// it the method throws below.
			var displayTypeProp = dataPresenterProperties.FirstOrDefault(x => x.rmcomponentproperty == (long)ComponentProperty.DATA_PRESENTER_DATA_ELEMENT);
			if (displayTypeProp != null)
			{
				// Property values are stored as strings, so the enum is compared in its decimal
				// string form.
				if (displayTypeProp.value == Convert.ToString((long)ComponentDataPresenterElement.WORK_LIST))
				{
					// ShowFilter is checked before AutoRun, so a work list with both flags set
					// becomes a filter component. If the behavior property is missing,
					// FirstOrDefault returns null and reading its value throws.
					if (Convert.ToInt64(dataPresenterProperties.FirstOrDefault(x => x.rmcomponentproperty == (long)ComponentProperty.DATA_PRESENTER_BEHAVIOR).value).IsFlagSet(ComponentDataPresenterBehaviors.ShowFilter))
						return new WVFilterComponent(repository, RepositoryItemType.WVComponent, itemData);
					else if (Convert.ToInt64(dataPresenterProperties.FirstOrDefault(x => x.rmcomponentproperty == (long)ComponentProperty.DATA_PRESENTER_BEHAVIOR).value).IsFlagSet(ComponentDataPresenterBehaviors.AutoRun))
						return new WVListComponent(repository, RepositoryItemType.WVComponent, itemData);
				}
				else if (displayTypeProp.value == Convert.ToString((long)ComponentDataPresenterElement.FOLDER))
				{
					return new WVFolderComponent(repository, RepositoryItemType.WVComponent, itemData);
				}
			}

			// Work lists with neither behavior flag, unknown data elements and a missing data
			// element all end here.
			throw new NotImplementedException(string.Format("Type {0} not handled in factory.", type));
		}

		/// <summary>
		/// Creates a new OBA Component.
		/// </summary>
		/// <param name="repository"></param>
		/// <param name="itemData"></param>
		/// <returns></returns>
		private static RepositoryItem resolveOBAComponent(Repository repository, RepositoryItemData itemData)
		{
			Schema.obacomponent componentData = itemData.GetDataObject<Schema.obacomponent>(string.Empty);
			if (componentData == null)
			{
				return null;
			}

			Tuple<Type, OBAComponentAttribute> type;
			// Keys are looked up in lower case, so registered keys must also be lower case to
			// match; see PopulateOBATypesDictionary.
			if (OBAComponentTypes.TryGetValue(componentData.obacomptype.ToLowerInvariant(), out type))
			{
				// Each registered type needs a public constructor taking (Repository,
				// RepositoryItemType, RepositoryItemData).
				return (RepositoryItem)Activator.CreateInstance(type.Item1, new object[] { repository, RepositoryItemType.OBAComponent, itemData });
			}

			throw new NotImplementedException("Type " + componentData.obacomptype + " not handled in factory.");
		}

		/// <summary>
		/// Gets all of the OBA components types and attribute metadata.
		/// </summary>
		public static IDictionary<string, Tuple<Type, OBAComponentAttribute>> OBAComponentTypes
		{
			get
			{
				// Double-checked locking: the first check avoids the lock once built, and the
				// second stops two threads that both saw null from scanning the assembly twice.
				if (_obaComponentTypes == null)
				{
					lock (_lock)
					{
						if (_obaComponentTypes == null)
						{
							_obaComponentTypes = PopulateOBATypesDictionary();
						}
					}
				}
				return _obaComponentTypes;
			}
		}

		/// <summary>
		/// Populates the dictionary for all OBA component types.
		/// </summary>
		/// <returns></returns>
		private static IDictionary<string, Tuple<Type, OBAComponentAttribute>> PopulateOBATypesDictionary()
		{
			Dictionary<string, Tuple<Type, OBAComponentAttribute>> typeInfoDictionary = new Dictionary<string, Tuple<Type, OBAComponentAttribute>>();

			foreach (Type type in Assembly.GetExecutingAssembly().GetTypes())
			{
				// Inherited attributes count, so a subclass of an attributed type is registered
				// too.
				if (type.GetCustomAttributes(typeof(OBAComponentAttribute), true).Length > 0)
				{
					OBAComponentAttribute attribute = (OBAComponentAttribute)System.Attribute.GetCustomAttribute(type, typeof(OBAComponentAttribute));
					// Keys come from the attribute's ComponentType text as is; Add throws if two
					// types share a component type, which fails the whole first lookup.
					typeInfoDictionary.Add(attribute.ComponentType.ToString(), new Tuple<Type, OBAComponentAttribute>(type, attribute));
				}
			}

			return typeInfoDictionary;
		}
		#endregion
	}
}

/*
 * Turns one legacy screen into a single version 3 ScreenInstance component and carries over its
 * screen-scoped client scripts. The constructor passes the screen's display name, ID and editor
 * version to the shared conversion base and loads the screen's version 2 client scripts.
 * ProcessV2ElementIntoComponent then reads that script snapshot and the screen's fields to fill in
 * the component's properties, UI flags and permission flags. The returned list can be handed to
 * StoreComponentsInDatabase, which assigns the keys and inserts the rows.
 */
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.Core.ExtensionMethods;
using Meldanix.Common.Core.WorkView;
using Meldanix.WorkView.Core.Doctor.ViewUpdater.ConversionToV3;
using Meldanix.WorkView.CoreAbstractions.Meldanix.Localization;
using Meldanix.WorkView.Data;
using Meldanix.WorkView.Solutions;
using Meldanix.WorkView.Services;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.WorkView.Core.Doctor.ViewUpdater.SubTests
{
	internal class ConvertToVersion3BuilderScreen : ConvertToVersion3BuilderBase, IWorkViewDoctorSubTest
	{
		/// <summary>
		/// The legacy screen whose name, data source, ID and Flags supply every value on the new
		/// component.
		/// </summary>
		protected ILegacyScreen _screen;
		private readonly IHelperObjectFactory _helperObjectFactory;
		private readonly IDescriptionServicePrivate _descriptionServicePrivate;
		private readonly IDataObjectHelper _dataObjectHelper;

		public ConvertToVersion3BuilderScreen(string dataSourceName, IViewUpdaterDataAccess dataAccess, ILegacyScreen screen, ConcurrentDictionary<long, ViewTemplateUUID> viewToTemplateKeys,
			ICoreAbsStrings strings, IMetadataListDataAccess metadataListDataAccess, IHelperObjectFactory helperObjectFactory, IDescriptionServicePrivate descriptionServicePrivate, IDataObjectHelper dataObjectHelper) : base(
			dataSourceName, dataAccess, screen.DisplayName, screen.ID, screen.EditorVersion, viewToTemplateKeys, strings, metadataListDataAccess)
		{
			_screen = screen;
			// The base constructor has already run by this point, so _clientScripts is still unset
			// while it runs. Scripts are read once here, and each later call to
			// ProcessV2ElementIntoComponent works from this same snapshot.
			_clientScripts = dataAccess.GetV2ClientScriptsForScreen(dataSourceName, _screen.ID);
			_helperObjectFactory = helperObjectFactory;
			_descriptionServicePrivate = descriptionServicePrivate;
			_dataObjectHelper = dataObjectHelper;
		}

		/// <summary>
		/// Builds a single ScreenInstance component from the legacy screen and carries over its
		/// screen-scoped client scripts. Its parent is null, so key assignment gives it no
		/// ParentID.
		/// </summary>
		public override List<StructComp> ProcessV2ElementIntoComponent()
		{
			List<StructComp> components = new List<StructComp>();

			StructComp component = new StructComp(DataSourceName, ComponentType.ScreenInstance, null, _helperObjectFactory, _descriptionServicePrivate);
			// Two different names are kept: the Name property holds the screen's DisplayName,
			// while component.Name holds its internal Name.
			component.SetProperty(new StructCompProp(DataSourceName, ComponentProperty.Name, _screen.DisplayName, _helperObjectFactory, _descriptionServicePrivate, StructCompProp.ComponentPropertyImportObjectType.String));
			component.Name = _screen.Name;
			// Enum values are stored as long numbers, so DataSourceType holds Query as a number,
			// and DataSourceRef points at the screen's own data source.
			component.SetProperty(new StructCompProp(DataSourceName, ComponentProperty.DataSourceType, System.Convert.ToInt64(ComponentDataSourceType.Query), _helperObjectFactory, _descriptionServicePrivate, StructCompProp.ComponentPropertyImportObjectType.String));
			component.SetProperty(new StructCompProp(DataSourceName, ComponentProperty.DataSourceRef, _screen.DataSourceID, _helperObjectFactory, _descriptionServicePrivate, StructCompProp.ComponentPropertyImportObjectType.String));
			// CommandTarget is filled from the ComponentDataSourceType enum, and
			// CommandTargetValue is the screen's own ID.
			component.SetProperty(new StructCompProp(DataSourceName, ComponentProperty.CommandTarget, System.Convert.ToInt64(ComponentDataSourceType.UserDefined), _helperObjectFactory, _descriptionServicePrivate, StructCompProp.ComponentPropertyImportObjectType.String));
			component.SetProperty(new StructCompProp(DataSourceName, ComponentProperty.CommandTargetValue, _screen.ID, _helperObjectFactory, _descriptionServicePrivate, StructCompProp.ComponentPropertyImportObjectType.String));
			component.SetProperty(new StructCompProp(DataSourceName, ComponentProperty.DataSourceSelectMode, 3L, _helperObjectFactory, _descriptionServicePrivate, StructCompProp.ComponentPropertyImportObjectType.String));
			component.SetProperty(new StructCompProp(DataSourceName, ComponentProperty.WorkViewDelayedDataSourceRequestTimeout, 1L, _helperObjectFactory, _descriptionServicePrivate, StructCompProp.ComponentPropertyImportObjectType.String));
			// Both masks start at zero and are built only from the screen's Flags below.
			long uiFlags = 0;
			long permissionFlags = 0;
			// Only the low byte of the legacy Flags is read. Bits 2 and 64 are inverted: a set bit
			// 2 clears ShowInClosedActions, and a set bit 64 clears HideWhenOffline. For example,
			// flags 0x09 give HideWhenClearingDataSources, ShowInClosedActions and EditContext,
			// along with HideWhenOffline.
			FlagUtility.SetFlag(ref uiFlags, ComponentUIFlags.HideWhenClearingDataSources, ((((sbyte)(_screen.Flags)) & 1) == 1));
			FlagUtility.SetFlag(ref uiFlags, ComponentUIFlags.ShowInClosedActions, !((((sbyte)(_screen.Flags)) & 2) == 2));
			FlagUtility.SetFlag(ref uiFlags, ComponentUIFlags.EditContext, ((((sbyte)(_screen.Flags)) & 8) == 8));
			FlagUtility.SetFlag(ref permissionFlags, ComponentPermissionFlags.HideWhenOffline, !((((sbyte)(_screen.Flags)) & 64) == 64));
			FlagUtility.SetFlag(ref permissionFlags, ComponentPermissionFlags.AllowInMobile, ((((sbyte)(_screen.Flags)) & 16) == 16));
			FlagUtility.SetFlag(ref permissionFlags, ComponentPermissionFlags.UnlimitedDesktopLicenseOnly, ((((sbyte)(_screen.Flags)) & 32) == 32));

			// The finished masks are written as plain long values.
			component.SetProperty(new StructCompProp(DataSourceName, ComponentProperty.UIFlags, uiFlags, _helperObjectFactory, _descriptionServicePrivate, StructCompProp.ComponentPropertyImportObjectType.String));
			component.SetProperty(new StructCompProp(DataSourceName, ComponentProperty.PermissionFlags, permissionFlags, _helperObjectFactory, _descriptionServicePrivate, StructCompProp.ComponentPropertyImportObjectType.String));
			// The list holds a reference to the component, so scripts added in the loop below
			// still show up on the returned component.
			components.Add(component);

			// Scripts with any other scope are ignored here. A screen with no such scripts yields
			// a component with no scripts.
			foreach (IClientScript script in _clientScripts.Where(x => x.ScopeType == ScriptScope.Screen))
			{
				// A script is skipped if it fails the negative-ones check or has empty text, so
				// blank scripts never become component scripts.
				if (IsScriptClearOfNegativeOnes(script) && script.ScriptText.IsNotNullOrEmpty())
				{
					// The script's ID and ComponentID stay unset here; StoreComponentsInDatabase
					// fills them in from its key block and the component's ID.
					component.AddScript(new StructCompScript(DataSourceName, script));
				}
			}

			// The returned list always holds exactly one component.
			return components;
		}
	}
}

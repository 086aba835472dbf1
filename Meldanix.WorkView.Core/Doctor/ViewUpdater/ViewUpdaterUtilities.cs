/*
 * Assigns database keys to a list of structure components and to their properties, styles,
 * scripts, descriptions, resources and export-translate rows, then inserts them all in one
 * transaction. StoreComponentsInDatabase first calls updateComponentKeys, which sets component IDs
 * and gathers the child lists. The property, style and script key methods run after it because
 * they copy each owner's Component.ID. Each key method requests a block sized to its list from
 * KeyGenerator and treats the returned value as the first of consecutive keys. Commit is called
 * only after every insert has succeeded.
 */
using Meldanix.Data;
using Meldanix.WorkView.Data;
using Meldanix.WorkView.Core.Doctor.ViewUpdater.ConversionToV3;
using Meldanix.WorkView.Solutions;
using System.Collections.Generic;
using Meldanix.Common.Core;
using Meldanix.Common.Core.ExtensionMethods;

namespace Meldanix.WorkView.Core.Doctor.ViewUpdater
{
	public static class ViewUpdaterUtilities
	{
		internal static void StoreComponentsInDatabase(string dataSourceName, IDBCommandDataAccess dataAccess, List<StructComp> structComponentList)
		{
			DatabaseContext context = new DatabaseContext(dataSourceName);
			using (DatabaseTransaction databaseTransaction = context.BeginTransaction())
			{
				CoreObjectList<IV3Component> componentsToAdd = new CoreObjectList<IV3Component>();
				CoreObjectList<IComponentProp> propertyList = new CoreObjectList<IComponentProp>();
				CoreObjectList<IComponentStyle> styleList = new CoreObjectList<IComponentStyle>();
				CoreObjectList<IComponentScript> scriptList = new CoreObjectList<IComponentScript>();
				CoreObjectList<IDescription> descriptionList = new CoreObjectList<IDescription>();
				CoreObjectList<IMutableResourceProperties> resourceList = new CoreObjectList<IMutableResourceProperties>();
				IList<FenteLor.exporttranslate> exportTranslateList = new List<FenteLor.exporttranslate>();

				// Must run before the three key methods below: it fills their lists and sets the
				// component IDs they copy.
				updateComponentKeys(dataSourceName, structComponentList, componentsToAdd, propertyList, styleList, scriptList, exportTranslateList);

				// Fills descriptionList and resourceList, which are empty until this call, so it
				// must precede their inserts.
				updateComponentPropertyKeys(dataSourceName, dataAccess, propertyList, descriptionList, resourceList);
				updateComponentStyleKeys(dataSourceName, styleList);
				updateComponentScriptKeys(dataSourceName, scriptList);

				// Components are inserted before the rows that refer to their IDs. Descriptions
				// and resources go in before the properties whose Value holds their IDs.
				componentsToAdd.Action(o => dataAccess.Insert<FenteLor.rmcomponent>(context, o.GetDataObjectCopy()));
				descriptionList.Action(o => dataAccess.Insert<FenteLor.rmdescription>(context, o.GetDataObjectCopy()));
				resourceList.Action(o => dataAccess.Insert<FenteLor.rmresource>(context, o.GetDataObjectCopy()));
				propertyList.Action(o => dataAccess.Insert<FenteLor.rmcomponentprop>(context, o.GetDataObjectCopy()));
				styleList.Action(o => dataAccess.Insert<FenteLor.rmcomponentstyles>(context, o.GetDataObjectCopy()));
				scriptList.Action(o => dataAccess.Insert<FenteLor.rmcomponentscript>(context, o.GetDataObjectCopy()));
				exportTranslateList.Action(o => dataAccess.Insert<FenteLor.exporttranslate>(context, o));
				// An exception in any insert above skips this line, so nothing from this call is
				// committed.
				databaseTransaction.Commit();
			}
		}

		private static void updateComponentKeys(string dataSourceName, List<StructComp> structComponentList, CoreObjectList<IV3Component> components, CoreObjectList<IComponentProp> propertyList, CoreObjectList<IComponentStyle> styleList, CoreObjectList<IComponentScript> scriptList, IList<FenteLor.exporttranslate> exportTranslateList)
		{
			long primaryComponentID = 0;
			// Reserves one key per component, even though components that already have an ID do
			// not use theirs.
			long componentID = FenteLor.KeyGenerator.GenerateKey<FenteLor.rmkey>(dataSourceName, FenteLor.rmcomponent.TableName, structComponentList.Count);

			// Parents must come before their children in the list: ParentID copies Parent.ID at
			// that moment, and a parent still at 0 would pass on 0. Example: with first key 100
			// and a second component already at 7, the IDs become 100, 7 and 102, because
			// componentID advances for every item.
			foreach (StructComp structComp in structComponentList)
			{
				// A component given its key beforehand keeps it.
				if (structComp.ID == 0)
					structComp.ID = componentID;

				// Screen instances, Unused15 items, reports and parentless components get neither
				// ParentID nor PrimaryComponentID here.
				if (structComp.Parent != null && structComp.ComponentType != ComponentType.ScreenInstance && structComp.ComponentType != ComponentType.Unused15 && structComp.ComponentType != ComponentType.Report)
				{
					structComp.ParentID = structComp.Parent.ID;
					structComp.PrimaryComponentID = primaryComponentID;
				}
				else if (structComp.ComponentType == ComponentType.Report)
				{
					// Each later child takes the most recent report's ID as its
					// PrimaryComponentID. Children before any report get 0.
					primaryComponentID = structComp.ID;
				}

				propertyList.AddRange(structComp.Properties);
				styleList.AddRange(structComp.Styles);
				scriptList.AddRange(structComp.Scripts);

				// Keep/update component's associated export translate table entries.
				foreach (FenteLor.exporttranslate item in structComp.ExportTranslateItems)
				{
					// Export-translate rows are pointed at the component's final ID and the
					// component table.
					item.keynum = structComp.ID;
					item.keyname = FenteLor.rmcomponent.TableName;
					exportTranslateList.Add(item);
				}

				components.Add(structComp);
				componentID++;
			}
		}

		private static void updateComponentPropertyKeys(string dataSourceName, IDBCommandDataAccess dataAccess, CoreObjectList<IComponentProp> propertyList, CoreObjectList<IDescription> descriptionList, CoreObjectList<IMutableResourceProperties> resourceList)
		{
			// The foreach below casts each item to StructCompProp, so an item of another
			// IComponentProp type throws InvalidCastException.
			long propertyID = FenteLor.KeyGenerator.GenerateKey<FenteLor.rmkey>(dataSourceName, FenteLor.rmcomponentprop.TableName, propertyList.Count);

			foreach (StructCompProp property in propertyList)
			{
				property.ID = propertyID;
				property.ComponentID = property.Component.ID;
				if (property.ComponentPropertyType == ComponentProperty.Description)
				{
					descriptionList.Add(property.Description);
					// Each description takes a key from its own one-key request rather than from
					// the property block. Its ID then becomes the property's Value as text.
					property.Description.ID = FenteLor.KeyGenerator.GenerateKey<FenteLor.rmkey>(dataSourceName, FenteLor.rmdescription.TableName, 1);
					property.Value = property.Description.ID.ToString();
				}
				else if (property.ComponentPropertyType == ComponentProperty.ResourceID && property.Resource != null)
				{
					resourceList.Add(property.Resource);
					property.Resource.ID = FenteLor.KeyGenerator.GenerateKey<FenteLor.rmkey>(dataSourceName, FenteLor.rmresource.TableName, 1);
					// The database is asked for its time once for each resource.
					property.Resource.LastModified = dataAccess.GetDatabaseTime(dataSourceName);
					property.Value = property.Resource.ID.ToString();
				}
				propertyID++;
			}
		}

		private static void updateComponentStyleKeys(string dataSourceName, ICoreObjectList<IComponentStyle> styleList)
		{
			// The key block is sized to the style count and handed out in list order. Each style
			// links to its component's ID, which updateComponentKeys has already set.
			long styleID = FenteLor.KeyGenerator.GenerateKey<FenteLor.rmkey>(dataSourceName, FenteLor.rmcomponentstyles.TableName, styleList.Count);
			foreach (StructCompStyle style in styleList)
			{
				style.ID = styleID;
				style.ComponentID = style.Component.ID;
				styleID++;
			}
		}

		private static void updateComponentScriptKeys(string dataSourceName, CoreObjectList<IComponentScript> scriptList)
		{
			// Same scheme as styles: one block of script keys, handed out in order, with
			// ComponentID taken from the owning component.
			long scriptID = FenteLor.KeyGenerator.GenerateKey<FenteLor.rmkey>(dataSourceName, FenteLor.rmcomponentscript.TableName, scriptList.Count);
			foreach (StructCompScript script in scriptList)
			{
				script.ID = scriptID;
				script.ComponentID = script.Component.ID;
				scriptID++;
			}
		}

	}
}

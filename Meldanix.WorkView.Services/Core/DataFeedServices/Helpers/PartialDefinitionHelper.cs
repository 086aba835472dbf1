/*
 * Builds PartialDefinitionModel trees that describe a partial's attributes, nested by data
 * address, with lookup, view and dataset operations attached. Each public fetcher loads an
 * IPartial through PartialHelper by its own key and hands it to getPartialDefinitionModel, which
 * resolves the class behind the partial's source: a class, a filter, a view or a mobile component.
 * getNestedPartialAttributeModelDefinitions then gathers mobile component properties and, for
 * typeaheads, the address prefixes to keep. It calls getPartialAttributeModels, which walks the
 * partial's dotted data addresses one segment per level and recurses into each, sharing a
 * completedAttributes list so no address is built twice. Per attribute, mobile component
 * properties can set lookup, transition, label, read-only and required settings, and a dataset
 * operation, when the provider has one, replaces the lookup operation.
 */
using Meldanix.Common.Core;
using Meldanix.WorkView.Providers;
using Meldanix.WorkView.Services.DataFeedModels;
using Meldanix.WorkView.Solutions;
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.OWIN.Core.Diagnostics;

namespace Meldanix.WorkView.Services.Core.DataFeedServices.Helpers
{
	/// <summary>
	/// All members are static and every lookup goes through ServiceProvider, so no data is kept
	/// between calls.
	/// </summary>
	public class PartialDefinitionHelper
	{
		/// <summary>
		/// The mobileComponentId is forwarded, so that component's properties shape the attributes
		/// and, for a MobileComponent source, supply the class through its Related property. The
		/// dataAddress goes only to PartialHelper; the builder gets no starting address, so no
		/// top-level address is skipped.
		/// </summary>
		public static PartialDefinitionModel FetchByMobileComponentIdAndDataAddress(ISession session, long mobileComponentId, string dataAddress = null)
		{
			IPartial partial = PartialHelper.FetchPartialByMobileComponentId(session, mobileComponentId, dataAddress);

			return getPartialDefinitionModel(session, partial, null, null, mobileComponentId);
		}

		/// <summary>
		/// No mobile component id reaches the builder, so no component properties apply and only
		/// dataset lookups can add operations.
		/// </summary>
		public static PartialDefinitionModel FetchByClassId(ISession session, long classID)
		{
			IPartial partial = PartialHelper.FetchPartialByClassId(session, classID);

			return getPartialDefinitionModel(session, partial, null);
		}

		public static PartialDefinitionModel FetchByPartialId(Meldanix.Core.Session session, string id)
		{
			IPartial partial = PartialHelper.FetchByPartialId(session, id);

			return getPartialDefinitionModel(session, partial);
		}

		/// <summary>
		/// The lookup arguments matter only when isTypeahead is true and lookupDottedAddress is
		/// set; they then limit the built attributes to the path of that address.
		/// </summary>
		public static PartialDefinitionModel FetchPartialByFilterId(ISession session, long filterId, long mobileComponentId = 0, string lookupDottedAddress = null, string lookupValue = null, bool isTypeahead = false)
		{
			IPartial partial = PartialHelper.FetchPartialByFilterId(session, filterId);

			return getPartialDefinitionModel(session, partial, null, null, mobileComponentId, lookupDottedAddress, lookupValue, isTypeahead);
		}

		/// <summary>
		/// Passing dataAddress as the starting address makes the top-level walk skip the
		/// first-level address equal to it.
		/// </summary>
		public static PartialDefinitionModel FetchByPartialIdAndDataAddress(ISession session, string id, string dataAddress)
		{
			IPartial partial = PartialHelper.FetchByPartialIdAndDataAddress(session, id, dataAddress);

			return getPartialDefinitionModel(session, partial, dataAddress);
		}

		public static PartialDefinitionModel FetchPartialByFilterIdAndDataAddress(ISession session, long filterId, string dataAddress)
		{
			IPartial partial = PartialHelper.FetchPartialByFilterIdAndDataAddress(session, filterId, dataAddress);

			return getPartialDefinitionModel(session, partial, dataAddress);
		}

		#region Nested Partials

		/// <summary>
		/// Returns null when the source type is none of the four handled here or the class behind
		/// the source is not found; otherwise the operations argument, null from every caller in
		/// this class, is set on the model.
		/// </summary>
		private static PartialDefinitionModel getPartialDefinitionModel(ISession session, IPartial partial, string partialDataAddress = null, IDictionary<string, OperationDefinitionModel> operations = null, long mobileComponentId = 0, string lookupDottedAddress = null, string lookupValue = null, bool isTypeahead = false) 
		{
			PartialDefinitionModel model = null;
			string dsName = session.DataSourceName;

			//Lookups, Document Collection Filters, Create, View, Related->Create, Related->Filter, System
			switch (partial.SourceType) 
			{
				case ObjectType.Class:
					IClass currClass = ServiceProvider.GetRequiredService<IClassProvider>().FromID(dsName, partial.SourceID);

					if (currClass != null)
						model = getNestedPartialAttributeModelDefinitions(dsName, partial, currClass, partialDataAddress, mobileComponentId, lookupDottedAddress, lookupValue, isTypeahead);
					break;
				case ObjectType.Filter:
					// For a filter source, attributes are resolved against the filter's class.
					var wvFilter = ServiceProvider.GetRequiredService<IFilterProvider>().FromID(dsName, partial.SourceID, false);

					if (wvFilter != null)
						model = getNestedPartialAttributeModelDefinitions(dsName, partial, wvFilter.Class, partialDataAddress, mobileComponentId, lookupDottedAddress, lookupValue, isTypeahead);
					break;
				case ObjectType.View:
					// A view yields a model only when its data source is a class; views over other
					// source types give null.
					var viewObject = ServiceProvider.GetRequiredService<IComponentService>().ActiveViewFromID(dsName, partial.SourceID);

					if (viewObject != null && viewObject.DataSourceType == ComponentDataSourceType.Class) 
					{
						var classFromView = ServiceProvider.GetRequiredService<IClassProvider>().FromID(dsName, viewObject.DataSourceID);
						model = getNestedPartialAttributeModelDefinitions(dsName, partial, classFromView, partialDataAddress, mobileComponentId, lookupDottedAddress, lookupValue, isTypeahead);
					}
					break;	
				case ObjectType.MobileComponent:
					// The class comes from the mobileComponentId argument, not from
					// partial.SourceID.
					var mobileComponent = getClassFromMobileComponent(session, mobileComponentId);

					if (mobileComponent != null) 
						model = getNestedPartialAttributeModelDefinitions(dsName, partial, mobileComponent, partialDataAddress, mobileComponentId, lookupDottedAddress, lookupValue, isTypeahead);
					break;
			}

			if (model != null)
				model.Operations = operations;

			return model;
		}

		/// <summary>
		/// Returns the class whose ID is the numeric value of the component's first Related
		/// property, so "42" loads class 42. A missing component, null props, no Related property
		/// or a non-numeric value all give null.
		/// </summary>
		private static IClass getClassFromMobileComponent(ISession session, long mobileComponentId)
		{

			if (ServiceProvider.GetRequiredService<IMobileComponentProvider>().FromID(session.DataSourceName, mobileComponentId) != null)
			{
				var props = ServiceProvider.GetRequiredService<IMobileComponentPropProvider>().GetMobileComponentPropsForComponentNonCache(session.DataSourceName, mobileComponentId);

				if (props != null)
				{
					if (props.Any(p => p.ComponentProperty == MobileComponentProperty.Related))
					{
						var relatedClassText = props.First(p => p.ComponentProperty == MobileComponentProperty.Related).Value;

						long relatedClassId = 0;
						if (Int64.TryParse(relatedClassText, out relatedClassId))
							return ServiceProvider.GetRequiredService<IClassProvider>().FromID(session.DataSourceName, relatedClassId);
					}
				}
			}

			return null;
		}

		
		/// <summary>
		/// Builds the top-level attribute map for wvClass. mobileComponentOperations is never
		/// assigned here, so the definition is created with null operations.
		/// </summary>
		private static PartialDefinitionModel getNestedPartialAttributeModelDefinitions(string dataSourceName, IPartial partial, IClass wvClass, string startingDataAddress = null, long mobileComponentId = 0, string lookupDottedAddress = null, string lookupValue = null, bool isTypeahead = false) 
		{
			var dictionaryOfAttributes = new Dictionary<string, PartialAttributeModel>();
			var completedAttributes = new List<string>();
			IDictionary<string, OperationDefinitionModel> mobileComponentOperations = null;

			// Mobile Component
			ICoreObjectList<IMobileComponent> mobileComponentObjects = null;
			CoreObjectList<IMobileComponentProp> mobileComponentProps = null;
			// Properties of every component FromMobileComponent returns for this id are flattened
			// into one list; they are later matched to attributes by DottedAddress value and
			// grouped by RmMobileComponentId.
			if (mobileComponentId != 0 && ServiceProvider.GetRequiredService<IMobileComponentProvider>().FromID(dataSourceName, mobileComponentId) != null)
			{
				mobileComponentObjects = ServiceProvider.GetRequiredService<IMobileComponentProvider>().FromMobileComponent(dataSourceName, mobileComponentId, true, false);

				if (mobileComponentObjects != null)
				{
					mobileComponentProps = new CoreObjectList<IMobileComponentProp>();
					foreach (var mobileComponentObject in mobileComponentObjects)
					{
						var props = ServiceProvider.GetRequiredService<IMobileComponentPropProvider>().GetMobileComponentPropsForComponentNonCache(dataSourceName, mobileComponentObject.ID);

						if (props != null)
							mobileComponentProps.AddRange(props);
					}
				}
			}


			var neededDottedAttributes = new List<string>();
			if (isTypeahead && lookupDottedAddress != null) 
			{
				var ltmp = lookupDottedAddress.Split('.');
				if (ltmp.Count() >= 2) 
				{
					// Skip first class id
					// Need to include anything above the last dataaddress
					var addressToBeLoadedSoFar = "";
					for (var i = 1; i < ltmp.Count(); i++)
					{
						if (addressToBeLoadedSoFar.IsNotNullOrEmpty())
							addressToBeLoadedSoFar += ".";
						addressToBeLoadedSoFar += ltmp[i];
						neededDottedAttributes.Add(addressToBeLoadedSoFar);
					}
				}
			}
			
			// Serves only as a check that the partial has at least one attribute; the depth
			// ordering does not affect it. With no attributes the definition gets an empty map.
			var lastAttributeDataAddress = partial.Attributes.OrderByDescending(a => a.DataAddress.Count(l => l == '.')).FirstOrDefault();
			if (lastAttributeDataAddress != null) 
			{
				// Starts at the top level with no current address and a fresh completedAttributes
				// list shared by the whole recursion.
				var returnedAttributes = getPartialAttributeModels(dataSourceName, partial, wvClass, null, completedAttributes, startingDataAddress, mobileComponentProps, neededDottedAttributes);

				foreach (var attribute in returnedAttributes) 
				{
					if (!dictionaryOfAttributes.ContainsKey(attribute.Key))
						dictionaryOfAttributes.Add(attribute.Key, attribute.Value);
				}
			}
			
			return generatePartialDefinition(wvClass.ID.ToString(), partial.ID.ToString(), startingDataAddress, dictionaryOfAttributes, mobileComponentOperations);
		}

		/// <summary>
		/// Keeps the first level + 1 segments, or returns null when there are fewer. Example:
		/// "12.30.44" at level 1 gives "12.30"; at level 3 it gives null, having only two dots.
		/// </summary>
		private static string getDataAddressThroughLevel(string dataAddress, int level) 
		{
			string lastLevelDataAddress = null;
			if (dataAddress == null || dataAddress.Count(c => c == '.') < level) 
				return lastLevelDataAddress;

			return String.Join(".", dataAddress.Split('.').Take(level + 1));
		}

		/// <summary>
		/// Counts segments: null or empty gives 0, "12" gives 1, "12.30" gives 2. Paired with
		/// getDataAddressThroughLevel, this cuts each address one segment deeper than the current
		/// one.
		/// </summary>
		private static int getLevelFromDataAddress(string dataAddress) 
		{
			if (dataAddress == null) 
				dataAddress = String.Empty;

			if (dataAddress.IsNullOrEmpty()) 
				return 0;
			return dataAddress.Count(x => x == '.') + 1;
		}

		/// <summary>
		/// Example with attributes "12", "12.30", "12.30.44" and "15": the top call cuts them to
		/// "12" and "15"; building "12" recurses with current address "12", which cuts both deeper
		/// addresses to "12.30", builds it once, and recurses again to reach "12.30.44". The result
		/// is keyed by attribute ID.
		/// </summary>
		private static IDictionary<string, PartialAttributeModel> getPartialAttributeModels(string dataSourceName, IPartial partial, IClass wvClass, string currDataAddress, List<string> completedAttributes, string dataAddressToExclude = null, ICoreObjectList<IMobileComponentProp> childrenProperties = null, List<string> neededDottedAttributes = null) 
		{
			var dictionaryOfAttributes = new Dictionary<string, PartialAttributeModel>();
			
			if (currDataAddress == null) currDataAddress = String.Empty;
			var currentLevel = getLevelFromDataAddress(currDataAddress);
			// Below the top level, only addresses under the current one whole segment (with "1.2",
			// "1.2.x" passes but "1.23" does not) are taken; the level cut below and the
			// completedAttributes check keep each address from being built twice.
			var attributesInCurrentDataLevel = partial.Attributes.Where(a => currDataAddress == String.Empty || a.DataAddress.StartsWith(currDataAddress + ".")).Select(x => x.DataAddress).Distinct();
			foreach (var attributeInCurrentDataLevel in attributesInCurrentDataLevel) 
			{
				var dataAddress = getDataAddressThroughLevel(attributeInCurrentDataLevel, currentLevel);
				// dataAddressToExclude is the current address in recursive calls and the caller's
				// starting address at the top.
				if (dataAddress == null || completedAttributes.Contains(dataAddress) || dataAddressToExclude == dataAddress) 
					continue;
				// No partial attribute may sit exactly at this address, as for "12" when only
				// "12.30" exists; then displayName stays null and falls back to the resolved
				// attribute's display name.
				var partialAttributeCurrent = partial.Attributes.FirstOrDefault(a => a.DataAddress == dataAddress);
				var displayName = partialAttributeCurrent?.Name;

				var dottedAddress = ServiceProvider.GetRequiredService<IDottedAddressProvider>().CreateDottedAddress(dataSourceName, wvClass, dataAddress);
				if (dottedAddress.NumericDottedAddress == null) {
					// Throw Resource Not Found on incorrect dotted address
					throw new ResourceNotFoundException();
				}
				// The attribute the whole dotted address ends on supplies the ID, type, length and
				// related class for the model.
				var nextAttrData = dottedAddress.GetLastAttribute(true);

				// The base displayName should be the attribute display name if not nested partial
				if (displayName.IsNullOrEmpty())
					displayName = nextAttrData.DisplayName;

				// The address is resolved, and can throw, before this typeahead filter; filtered
				// addresses are not marked completed and their children are not visited.
				if (neededDottedAttributes != null && neededDottedAttributes.Any() && !neededDottedAttributes.Any(a => a == dataAddress))
					continue;


				// Marking before recursing stops a sibling that cuts to the same address from
				// building it again.
				completedAttributes.Add(dataAddress);

				var childPartials = new Dictionary<string, PartialAttributeModel>();
					
				var nestedPartials = getPartialAttributeModels(dataSourceName, partial, wvClass, dataAddress, completedAttributes, dataAddress, childrenProperties, neededDottedAttributes);

				if (nestedPartials != null) 
					childPartials.AddRange(nestedPartials);
				
				long lookupFilter = 0;
				OperationDefinitionModel lookupOperation = null;
				OperationDefinitionModel viewOperation = null;
				bool isReadOnly = false;
				bool isRequired = false;

				if (childrenProperties != null) 
				{
					// The attribute's own mobile component is the one whose DottedAddress property
					// equals this data address; its other properties are found by that component
					// id.
					var relatedAttrProp = childrenProperties.FirstOrDefault(p => p.ComponentProperty == MobileComponentProperty.DottedAddress && p.Value == dataAddress);
					if (relatedAttrProp != null) 
					{
						var attributeMobileComponentId = relatedAttrProp.RmMobileComponentId;
						var lookupProp = childrenProperties.FirstOrDefault(p => p.RmMobileComponentId == attributeMobileComponentId && p.ComponentProperty == MobileComponentProperty.RelatedFilter);
						var createProp = childrenProperties.FirstOrDefault(p => p.RmMobileComponentId == attributeMobileComponentId && p.ComponentProperty == MobileComponentProperty.Create);
						var transitionProp = childrenProperties.FirstOrDefault(p => p.RmMobileComponentId == attributeMobileComponentId && p.ComponentProperty == MobileComponentProperty.Transition);
						var viewProp = childrenProperties.FirstOrDefault(p => p.RmMobileComponentId == attributeMobileComponentId && p.ComponentProperty == MobileComponentProperty.Label);						
					
						// RelatedFilter takes precedence over Create; either value becomes the
						// lookup filter id (0 if not numeric), and its operation gets a
						// filter-typeahead context.
						if (lookupProp != null) 
						{
							Int64.TryParse(lookupProp.Value, out lookupFilter);
							lookupOperation = new OperationDefinitionModel(lookupProp.RmOperationId);
							lookupOperation.Context = new OperationHelper.OperationContextFilterTypeahead();
						} 
						else if (createProp != null) 
						{
							Int64.TryParse(createProp.Value, out lookupFilter);
							lookupOperation = new OperationDefinitionModel(createProp.RmOperationId);
							lookupOperation.Context = new OperationHelper.OperationContextFilterTypeahead();
						}
						if (transitionProp != null) 
						{
							viewOperation = new OperationDefinitionModel(transitionProp.RmOperationId);
							// The transition context carries the related class of the resolved
							// attribute.
							viewOperation.Context = new OperationHelper.OperationContextTransition(nextAttrData.RelatedClassID.ToString(), null);
						}
						// A Label property overrides the display name from the partial or the
						// attribute.
						if (viewProp != null)
							displayName = viewProp.Value;
					}
				}

				// These match the component through the dotted address's NumericDottedAddress
				// rather than the data address used above.
				isReadOnly = getMobileComponentPropValueBool(childrenProperties, dottedAddress, MobileComponentProperty.Readonly, false);
				isRequired = getMobileComponentPropValueBool(childrenProperties, dottedAddress, MobileComponentProperty.Mandatory, false);

				// A dataset operation, when available, replaces any lookup operation set from the
				// properties.
				lookupOperation = getLookupOperationFromDatasetIfAvailable(dataSourceName, partial, dataAddress, partialAttributeCurrent, nextAttrData, lookupOperation);

				// An attribute with a lookup operation is never marked read-only; the child map is
				// null when no nested attributes were built.
				var myAttribute = getPartialAttributeModel(displayName, nextAttrData, dataAddress, childPartials.Any() ? childPartials : null, lookupFilter, lookupOperation, viewOperation, (lookupOperation == null && isReadOnly), isRequired);

				// Two addresses ending on the same attribute ID keep only the first.
				string attributeKey = nextAttrData.ID.ToString();
				if (!dictionaryOfAttributes.ContainsKey(attributeKey))
					dictionaryOfAttributes.Add(attributeKey, myAttribute);
			}
			
			return dictionaryOfAttributes;
		}

		/// <summary>
		/// Returns the passed lookupOperation unchanged unless the attribute has a DataID, its
		/// dataset exists and the operation provider has a dataset operation for the attribute's
		/// ID.
		/// </summary>
		private static OperationDefinitionModel getLookupOperationFromDatasetIfAvailable(string dataSourceName, IPartial partial, string dataAddress, IPartialAttribute thisPartialAttribute, IAttribute attributeDataDataAddress, OperationDefinitionModel lookupOperation)
		{
			if (attributeDataDataAddress.DataID != 0)
			{
				var dataSet = ServiceProvider.GetRequiredService<IDataSetProvider>().FromID(dataSourceName, attributeDataDataAddress.DataID);
				if (dataSet != null)
				{
					string DataAddressOfParentDataSet = null;
					var parentDataset = dataSet.ParentID;
					// A dataset with a parent needs the data address of the attribute holding that
					// parent, which goes into the operation's context.
					if (parentDataset > 0)
					{
						// Mobile Components have a specific context for child filters
						if (partial.SourceType == ObjectType.MobileComponent && thisPartialAttribute.MobileComponentID > 0 && ServiceProvider.GetRequiredService<IMobileComponentProvider>().FromID(dataSourceName, thisPartialAttribute.MobileComponentID) != null)
						{
							var thisMobileComponentProps = ServiceProvider.GetRequiredService<IMobileComponentPropProvider>().GetMobileComponentPropsForComponentNonCache(dataSourceName, thisPartialAttribute.MobileComponentID);

							if (thisMobileComponentProps != null)
							{
								if (thisMobileComponentProps.Any(p => p.ComponentProperty == MobileComponentProperty.ParentDataAddress))
								{
									DataAddressOfParentDataSet = thisMobileComponentProps.First(p => p.ComponentProperty == MobileComponentProperty.ParentDataAddress).Value;
								}
							}
						}
						// Otherwise Dotted Address of parent attribute
						if (DataAddressOfParentDataSet.IsNullOrEmpty())
						{
							var classFromPartialAttribute = ServiceProvider.GetRequiredService<IClassProvider>().FromID(dataSourceName, attributeDataDataAddress.ClassID);
							if (classFromPartialAttribute != null && classFromPartialAttribute.Attributes != null && classFromPartialAttribute.Attributes.AsEnumerable().Any(a => a.DataID == parentDataset))
							{
								var parentAttribute = classFromPartialAttribute.Attributes.AsEnumerable().First(a => a.DataID == parentDataset);
								if (parentAttribute != null)
								{
									// Replaces the last segment of dataAddress with the parent
									// attribute's ID, keeping the path above it: "12.30" with
									// parent attribute 31 gives "12.31", and "30" gives "31".
									var parentAttributeDataAddress = dataAddress;

									if (parentAttributeDataAddress.LastIndexOf('.') > -1)
										parentAttributeDataAddress = parentAttributeDataAddress.Substring(0, parentAttributeDataAddress.LastIndexOf('.') + 1);
									else
										parentAttributeDataAddress = "";

									DataAddressOfParentDataSet = parentAttributeDataAddress + parentAttribute.ID.ToString();
								}
							}
						}
					}

					var lookupOperationFromDataset = ServiceProvider.GetRequiredService<IOperationProvider>().GetDatasetOperationFromAttributeId(dataSourceName, attributeDataDataAddress.ID.ToString());
					if (lookupOperationFromDataset != null)
					{
						OperationHelper.OperationContext context = null;
						// With a parent address the operation gets a parent-aware dataset context;
						// otherwise a plain dataset context.
						if (DataAddressOfParentDataSet.IsNotNullOrEmpty())
						{
							context = new OperationHelper.OperationContextDatasetWithParent(null, null, DataAddressOfParentDataSet);
						}
						else
						{
							context = new OperationHelper.OperationContextDataset(null);
						}

						lookupOperation = new OperationDefinitionModel(lookupOperationFromDataset.ID, context);
					}
				}
			}

			return lookupOperation;
		}

		/// <summary>
		/// Returns true only when the matched component has the property with a value parsing to 1;
		/// "0", other numbers or non-numeric text give false. With no matching component or
		/// property, defaultTo is returned.
		/// </summary>
		private static bool getMobileComponentPropValueBool(ICoreObjectList<IMobileComponentProp> childrenProperties, IDottedAddress dottedAddress, Meldanix.WorkView.MobileComponentProperty prop, bool defaultTo = false)
		{
			var propValue = defaultTo;
			if (childrenProperties != null && childrenProperties.Any(p => p.ComponentProperty == MobileComponentProperty.DottedAddress && p.Value == dottedAddress.NumericDottedAddress))
			{
				// If several components share the address, the first one wins.
				var attributeMobileComponentId = childrenProperties.First(p => p.ComponentProperty == MobileComponentProperty.DottedAddress && p.Value == dottedAddress.NumericDottedAddress).RmMobileComponentId;

				if (childrenProperties.Any(p => p.RmMobileComponentId == attributeMobileComponentId && p.ComponentProperty == prop))
				{
					var propProp = childrenProperties.First(p => p.RmMobileComponentId == attributeMobileComponentId && p.ComponentProperty == prop);
					short tmpBool = 0;
					Int16.TryParse(propProp.Value, out tmpBool);
					propValue = tmpBool == 1;
				}
			}
			return propValue;
		}

		private static PartialAttributeModel getPartialAttributeModel(string displayName, IAttribute attributeData, string dottedAddress, IDictionary<string, PartialAttributeModel> attributes = null, long lookupFilter = 0, OperationDefinitionModel lookupOperation = null, OperationDefinitionModel viewOperation = null, bool isReadonly = false, bool isRequired = false)
		{
			// Table and Dataset attributes report length 0; the dottedAddress parameter receives
			// the data address string.
			return new PartialAttributeModel(attributeData.ID.ToString(), attributeData.Name, displayName, attributeData.Type,  isReadonly, isRequired, (attributeData.Type == AttributeType.Table || attributeData.Type == AttributeType.Dataset) ? 0 : attributeData.DataLen, attributeData.DataID.ToString(), dottedAddress, attributeData.RelatedClassID, attributes, lookupFilter, lookupOperation, viewOperation);
		}

		private static PartialDefinitionModel generatePartialDefinition(string classId, string partialId, string dataAddress, IDictionary<string, PartialAttributeModel> attributes, IDictionary<string, OperationDefinitionModel> operations)
		{
			return new PartialDefinitionModel(classId, dataAddress, attributes, operations);
		}
		#endregion Nested Partials
	}

}

using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.WorkView.Providers;
using Meldanix.WorkView.Services.Core.DataFeedServices.Helpers;
using Meldanix.WorkView.Services.DataFeedModels;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.WorkView.Services.Core.DataFeedServices.DTOs
{
	/// <summary>
	/// Request for one filter. When a mobile component ID is given, the page's component
	/// configuration overrides or fills the filter ID, display mode, quick actions, operation
	/// properties and add-to-list settings.
	/// </summary>
	public class FilterDTO
	{
		public Meldanix.Core.Session Session { get; set; }
		public string FilterId { get; set; }
		public long ContextObjectId { get; set; }
		public long ContextClassId { get; set; }
		/// <summary>
		/// Include configuration for the filter rather than just the filter results
		/// </summary>
		public bool IncludeConfiguration { get; set; }
		public bool PreventTransition { get; set; }
		public List<FilterEntryConstraintAttributeModel> UserEntryConstraints { get; set; }

		public List<IMobileComponentProp> OperationProperties { get; set; }
		public List<IMobileFab> FABOperations { get; set; }
		public long MobileComponentId { get; set; }
		public string LookupDottedAddress { get; set; }
		public string LookupValue { get; set; }

		public bool IsTypeahead { get; set; }
		public bool Execute { get; set; }

		public MobileFilterDisplayMode MobileFilterDisplayMode { get; set; }
		public bool IsAddToList { get; set; }
		public long AddToListFilterId { get; set; }
		public long AddToListContextClass { get; set; }
		public long AddToListSourceAttribute { get; set; }
		public long AddToListLinkedAttribute { get; set; }
		public long ConstrainToParentVia { get; set; }

		/// <summary>
		/// Parameterless form for binding; executes by default and shows all filtered results in a
		/// list.
		/// </summary>
		public FilterDTO()
		{
			this.OperationProperties = new List<IMobileComponentProp>();
			this.FABOperations = new List<IMobileFab>();
			this.MobileFilterDisplayMode = MobileFilterDisplayMode.DisplayAllFilteredInList;
			this.Execute = true;
			this.IsAddToList = false;
		}
		/// <param name="session">user session</param>
		/// <param name="filterId">filter id from the url</param>
		/// <param name="mobileComponentId">gets the filter from the mobilecomponent.</param>
		/// <param name="contextObjectId">context object from the calling list</param>
		/// <param name="contextClassId">context class from the calling list</param>
		/// <param name="includeConfiguration">include the filter and de-normalize all mobilecomponent, propert, fab</param>
		/// <param name="preventTransition">Some filters also transition the user, this prevents it if we are not meaning to load a new page.</param>
		/// <param name="execute">execute the filter? or just return configuration</param>
		/// <param name="isAddToList">if it's an add to list grab the configuration</param>
		/// <param name="userEntryConstraints">constrain the filter further</param>
		public FilterDTO(Meldanix.Core.Session session, string filterId,
			long mobileComponentId = 0L,
			long contextObjectId = 0L,
			long contextClassId = 0L,
			bool includeConfiguration = false,
			bool preventTransition = false,
			bool execute = true,
			bool isAddToList = false,
			List<FilterEntryConstraintAttributeModel> userEntryConstraints = null,
			IEnumerable<IMobileComponentProp> operationProperties = null,
			IEnumerable<IMobileFab>fabOperations = null,
			string lookupDottedAddress = null,
			string lookupValue = null,
			bool isTypeahead = false,
			long constrainToParentVia = 0L)
		{
			this.Session = session;
			this.FilterId = filterId;
			this.ContextObjectId = contextObjectId;
			this.ContextClassId = contextClassId;
			this.PreventTransition = preventTransition;
			this.IncludeConfiguration = includeConfiguration;
			this.Execute = execute;
			this.IsAddToList = isAddToList;
			this.UserEntryConstraints = userEntryConstraints;
			this.LookupDottedAddress = lookupDottedAddress;
			this.LookupValue = lookupValue;
			this.IsTypeahead = isTypeahead;
			this.ConstrainToParentVia = constrainToParentVia;
			this.MobileComponentId = mobileComponentId;

			// Lists are never null after construction, so the merging below can call Any and Add
			// without checks.
			this.OperationProperties = new List<IMobileComponentProp>();
			this.FABOperations = new List<IMobileFab>();
			this.MobileFilterDisplayMode = MobileFilterDisplayMode.DisplayAllFilteredInList;

			// Caller-supplied actions are copied into a new list, so later additions from the page
			// do not change the caller's sequence.
			if (fabOperations != null)
			{
				this.FABOperations = fabOperations.ToList();
			}
			if (operationProperties != null)
			{
				this.OperationProperties = operationProperties.ToList();
			}

			//there is a mobileComponentId, this is the preferred means.
			if (mobileComponentId > 0)
			{
				// Component ID 0 or less skips all configuration lookup, leaving only the values
				// passed in.
				IMobileComponent mobileComponent = ServiceProvider.GetRequiredService<IMobileComponentProvider>().FromID(session.DataSourceName, mobileComponentId);
				if(mobileComponent != null)
				{
					//we need to know if there are operation Fabs for this filter to enable handing their FAB click action.
					if (!preventTransition)
					{
						//not necessary if the filter is going to transition, just prevent it.
						if(ServiceProvider.GetRequiredService<IMobileAppPageProvider>().FromID(session, mobileComponent.MobileAppPageId) != null)
						{
							// Actions from every component on the same page are merged, so a quick
							// action defined on a sibling component can still be handled from this
							// list.
							ICoreObjectList<IMobileComponent> componentsInPage = ServiceProvider.GetRequiredService<IMobileComponentProvider>().FromMobileAppPage(session, mobileComponent.MobileAppPageId, true);
							if (componentsInPage != null)
							{
								foreach (IMobileComponent component in componentsInPage)
								{
									foreach (IMobileFab fabOp in ServiceProvider.GetRequiredService<IMobileFabProvider>().GetMobileFabForMobileComponentNonCache(session.DataSourceName, component.ID))
									{
										// The same action can be reached through several
										// components; matching on ID keeps each action only once.
										if (!this.FABOperations.Any(o => o.ID == fabOp.ID))
										{
											this.FABOperations.Add(fabOp);
										}
									}
								}
							}
						}
						if (this.FABOperations != null && this.FABOperations.Any())
						{
							// Sorted by SeqNum only after merging, because actions from different
							// components arrive in page-component order.
							this.FABOperations = this.FABOperations.OrderBy(o => o.SeqNum).ToList();
						}
					}

					ICoreObjectList<IMobileComponentProp> properties = ServiceProvider.GetRequiredService<IMobileComponentPropProvider>().GetMobileComponentPropsForComponentNonCache(session.DataSourceName, mobileComponent.ID);
					if (properties != null)
					{
						//Get the filter ID, it wasn't provided on the URL
						if (properties.Any(p => p.ComponentProperty == MobileComponentProperty.FilterID))
						{
							// A FilterID property on the component replaces any filter ID passed
							// in, not only an empty one.
							IMobileComponentProp filterProperty = properties.First(p => p.ComponentProperty == MobileComponentProperty.FilterID);
							this.FilterId = filterProperty.Value;
						}

						// Operation properties are gathered from configuration only when the
						// caller passed none; an empty list passed in still counts as supplied and
						// skips this.
						if (operationProperties == null)
						{
							//Following the input order, only add these props we don't already have.
							CoreObjectList<IMobileComponentProp> existingProps = new CoreObjectList<IMobileComponentProp>();
							//think we need to support getting all existing mobilecomponent props that the parent defines, not just the parent and not just itself.
							long topmostMobileComponentId = OperationHelper.GetTopLevelMobileComponentFromChildMobileComponent(session, mobileComponentId);
							ICoreObjectList<IMobileComponentProp> parentMobileComponentProps = ServiceProvider.GetRequiredService<IMobileComponentPropProvider>().GetMobileComponentPropsForComponentNonCache(session.DataSourceName, topmostMobileComponentId);
							if (parentMobileComponentProps != null)
							{
								existingProps.AddRange(parentMobileComponentProps);
							}
							ICoreObjectList<IMobileComponentProp> childMobileComponentProps = ServiceProvider.GetRequiredService<IMobileComponentPropProvider>().GetMobileComponentPropsForComponentNonCache(session.DataSourceName, mobileComponentId);
							if(childMobileComponentProps != null)
							{
								existingProps.AddRange(childMobileComponentProps);
							}

							// Only properties tied to an operation (RmOperationId above 0) are
							// kept.
							if (existingProps.Any(p=>p.RmOperationId > 0))
							{
								foreach(IMobileComponentProp opProp in existingProps.Where(p=>p.RmOperationId > 0))
								{
									//become aware of the operation props
									if(!this.OperationProperties.Any(o => o.ID == opProp.ID))
									{
										this.OperationProperties.Add(opProp);
									}
								}
							}
						}

						if (properties.Any(p=>p.ComponentProperty == MobileComponentProperty.FilterDisplayMode))
						{
							IMobileComponentProp pr = properties.First(p => p.ComponentProperty == MobileComponentProperty.FilterDisplayMode);
							long prdisplaymode = 0;
							// An unparsable value leaves 0, which is cast to the display mode enum
							// without a range check; e.g. "abc" becomes mode 0.
							long.TryParse(pr.Value, out prdisplaymode);
							//We need to remember this for later when we figure out list action target
							this.MobileFilterDisplayMode = (MobileFilterDisplayMode)prdisplaymode;
						}

						if (properties.Any(p=>p.ComponentProperty == MobileComponentProperty.FilterLookupConstrainToParentVia))
						{
							IMobileComponentProp pr = properties.First(p => p.ComponentProperty == MobileComponentProperty.FilterLookupConstrainToParentVia);
							long prConstraintAttribute = 0;
							// An unparsable value yields 0, which overwrites any
							// constrainToParentVia passed to the constructor.
							long.TryParse(pr.Value, out prConstraintAttribute);
							this.ConstrainToParentVia = prConstraintAttribute;
						}

						//only do these on lookups
						if (FlagUtility.IsFlagSet(mobileComponent.Flags, MobileComponentFlags.Lookup))
						{
							if (properties.Any(p=>p.ComponentProperty == MobileComponentProperty.FilterLookupAddClassID))
							{
								IMobileComponentProp pr = properties.First(p => p.ComponentProperty == MobileComponentProperty.FilterLookupAddClassID);
								long prAddContextClass = 0;
								// Each add-to-list value falls back to 0 when its text is not a
								// number.
								long.TryParse(pr.Value, out prAddContextClass);
								this.AddToListContextClass = prAddContextClass;
							}
							if (properties.Any(p=>p.ComponentProperty == MobileComponentProperty.FilterLookupAddFilterID))
							{
								IMobileComponentProp pr = properties.First(p => p.ComponentProperty == MobileComponentProperty.FilterLookupAddFilterID);
								long prAddFilterId = 0;
								long.TryParse(pr.Value, out prAddFilterId);
								this.AddToListFilterId = prAddFilterId;
							}
							if (properties.Any(p=>p.ComponentProperty == MobileComponentProperty.FilterLookupAddSourceAttribute))
							{
								IMobileComponentProp pr = properties.First(p => p.ComponentProperty == MobileComponentProperty.FilterLookupAddSourceAttribute);
								long prAddSourceAddress = 0;
								long.TryParse(pr.Value, out prAddSourceAddress);
								this.AddToListSourceAttribute = prAddSourceAddress;
							}
							if (properties.Any(p=>p.ComponentProperty == MobileComponentProperty.FilterLookupAddLinkedAttribute))
							{
								IMobileComponentProp pr = properties.First(p => p.ComponentProperty == MobileComponentProperty.FilterLookupAddLinkedAttribute);
								long prTargetAttribute = 0;
								long.TryParse(pr.Value, out prTargetAttribute);
								this.AddToListLinkedAttribute = prTargetAttribute;
							}
						}
					}
				}
			}
		}
	}
}

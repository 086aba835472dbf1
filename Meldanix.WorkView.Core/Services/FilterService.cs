/*
 * Creates, saves, updates and deletes filters and their child rows (view attributes, entry
 * attributes, constraints, sorts, sub filters, sub filter constraints and user overrides), using
 * data-access objects from one facade and providers from a provider-access object. Insert methods
 * first give the object a new key from KeyGenerator, then call the data-access insert, and most
 * write methods then clear a cache: the session's user cache for filter rows, or the filter
 * provider cache for shared filters and sub filter changes. The four-list UpdateFilter reconciles
 * each child list against what the filter already holds. Items with an ID of zero or less are
 * inserted, the rest are updated, leftovers are deleted, and sequences are renumbered from 1.
 * Filters can also be resolved by plain or qualified name, and helpers build entry-attribute XML
 * and turn one query-result column into a parenthesised value list.
 */
using Meldanix.Common;
using Meldanix.Common.Core;
using FenteLor;
using Meldanix.Types;
using Meldanix.WorkView.Data;
using Meldanix.WorkView.Providers;
using Meldanix.WorkView.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Collections;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.WorkView.Core.Services
{

  /// <summary>
  /// For internal use only.  Provides direct filter interaction.
  /// </summary>
  internal class FilterService : IFilterService
  {

    #region members

    /// <summary>
    /// Every data-access object used here comes from this facade, read through the private
    /// properties below on each access rather than stored.
    /// </summary>
    private readonly IDataAccessFacade _dataAccessFacade;
    private readonly IDataObjectHelper _dataObjectHelper;
    /// <summary>
    /// Supplies every provider used here. insertFilter and the four-list UpdateFilter also read it
    /// directly.
    /// </summary>
    private readonly IProviderAccessPrivate _providerAccess;

    #endregion

    #region public methods

    /// <summary>
    /// All three dependencies are required and Guard rejects null, so no other member checks these
    /// fields again.
    /// </summary>
    public FilterService( IDataAccessFacade dataAccessFacade, IDataObjectHelper dataObjectHelper, IProviderAccessPrivate providerAccess )
    {
      Guard.VerifyArgumentNotNull( dataAccessFacade, nameof( dataAccessFacade ) );
      Guard.VerifyArgumentNotNull( dataObjectHelper, nameof( dataObjectHelper ) );
      Guard.VerifyArgumentNotNull( providerAccess, nameof( providerAccess ) );

      this._dataAccessFacade = dataAccessFacade;
      this._dataObjectHelper = dataObjectHelper;
      this._providerAccess = providerAccess;
    }

    #endregion

    #region private properties

    /// <summary>
    /// Each of these properties reads through to the facade or provider access on every call, so
    /// the service keeps no copies and always uses whatever instance those objects currently
    /// return.
    /// </summary>
    private IDataObjectHelper DataObjectHelper
    {
      get { return this._dataObjectHelper; }
    }

    private IFilterDataAccess FilterDataAccess
    {
      get { return this._dataAccessFacade.FilterDataAccess; }
    }

    private IFilterConstraintDataAccess FilterConstraintDataAccess
    {
      get { return this._dataAccessFacade.FilterConstraintDataAccess; }
    }

    private IFilterEntryAttributeDataAccess FilterEntryAttributeDataAccess
    {
      get { return this._dataAccessFacade.FilterEntryAttributeDataAccess; }
    }

    private IFilterSortDataAccess FilterSortDataAccess
    {
      get { return this._dataAccessFacade.FilterSortDataAccess; }
    }

    private IFilterViewAttributeDataAccess FilterViewAttributeDataAccess
    {
      get { return this._dataAccessFacade.FilterViewAttributeDataAccess; }
    }

    private IFilterUserOverrideDataAccess FilterUserOverrideDataAccess
    {
      get { return this._dataAccessFacade.FilterUserOverrideDataAccess; }
    }

    private IApplicationProvider ApplicationProvider
    {
      get { return this._providerAccess.ApplicationProvider; }
    }

    private IFilterProvider FilterProvider
    {
      get { return this._providerAccess.FilterProvider; }
    }

    private ISubFilterProvider SubFilterProvider
    {
      get { return this._providerAccess.SubFilterProvider; }
    }

    private IFilterConstraintProvider FilterConstraintProvider
    {
      get { return this._providerAccess.FilterConstraintProvider; }
    }

    private IFilterEntryAttributeProvider FilterEntryAttributeProvider
    {
      get { return this._providerAccess.FilterEntryAttributeProvider; }
    }

    private IFilterSortProvider FilterSortProvider
    {
      get { return this._providerAccess.FilterSortProvider; }
    }

    private IFilterViewAttributeProvider FilterViewAttributeProvider
    {
      get { return this._providerAccess.FilterViewAttributeProvider; }
    }

    private IModuleAssociationProvider ModuleAssociationProvider
    {
      get { return this._providerAccess.ModuleAssociationProvider; }
    }

    private ISubFilterDataAccess SubFilterDataAccess
    {
      get { return this._dataAccessFacade.SubFilterDataAccess; }
    }

    private ISubFilterConstraintDataAccess SubFilterConstraintDataAccess
    {
      get { return this._dataAccessFacade.SubFilterConstraintDataAccess; }
    }

    private IDataSourceCacheProvider DataSourceCacheProvider => _providerAccess.DataSourceCacheProvider;

    #endregion

    #region IFilterService Members

    /// <summary>
    /// Builds a filter owned by the session's user and saves it through InsertFilter. Because
    /// UserNum is the user's ID, InsertFilter clears that user's cache when the ID is nonzero
    /// instead of the shared filter cache. The returned filter carries the generated key.
    /// </summary>
    public IFilter CreateAndInsertUserDefinedFilter( ISession session, string name, long classId,
        bool fullTextSearchEnabled )
    {
      Filter filter = new Filter( session.DataSourceName, new rmfilter(), this.DataObjectHelper, false );
      filter.UserNum = session.User.ID;
      filter.ClassID = classId;
      filter.Name = name;
      // Existing comment notes this controls save mode; 0 is the same value CreateFilterInstance
      // uses.
      filter.OpenAsClass = 0; //controls how filter will be saved (class, object)
      filter.UseDistinct = false;
      filter.IncludeFullTextSearching = fullTextSearchEnabled;
      InsertFilter( session, filter );
      return filter;
    }

    /// <summary>
    /// Builds an unsaved, in-memory filter only. ID is the fixed placeholder 100 and UserNum is 0,
    /// and nothing is written to the data source. Callers that persist it, such as
    /// CreateAndInsertFilter, replace the ID with a generated key.
    /// </summary>
    public IFilter CreateFilterInstance( string dataSourceName, long classID, bool includeObjectIdAndNameAsViewAttributes = true )
    {
      rmfilter filterData = new rmfilter();
      // The class ID goes into the data object before the Filter is built, because filter.Class is
      // read below for the default name and for the class flags.
      filterData.classid = classID;

      Filter filter = new Filter( dataSourceName, filterData, this.DataObjectHelper, false );
      filter.ID = 100;
      filter.OpenAsClass = 0;
      filter.UseDistinct = false;
      filter.UserNum = 0;
      filter.Flags = FilterFlags.None;
      filter.Name = "Default class filter for \"" + filter.Class.DisplayNameLocalized + "\"";

      if( includeObjectIdAndNameAsViewAttributes == true )
      {
        IClass cls = filter.Class;

        // Any one of these five flags suppresses the default columns. For example, a class with
        // only HideClassName set gives hideDescription true, so no view attributes are added and
        // ViewAttributes stays as the Filter constructor left it.
        bool hideDescription = ( cls.IsAnyFlagSet( ClassFlags.NotEnablingName ) ||
                    cls.IsAnyFlagSet( ClassFlags.HideClass ) ||
                    cls.IsAnyFlagSet( ClassFlags.HideClassName ) ||
                    cls.IsAnyFlagSet( ClassFlags.Security ) ||
                    cls.IsAnyFlagSet( ClassFlags.HideCloneReView ) );

        if( hideDescription == false )
        {
          // Two default columns are added, addresses "1" and "2" headed Object ID and Description,
          // at sequences 0 and 1. Their filterid is 100 to match the placeholder filter ID set
          // above.
          CoreObjectList<IFilterViewAttribute> viewAttributes = new CoreObjectList<IFilterViewAttribute>();
          //create the object ID and description attributes as the defaults
          viewAttributes.Add( new FilterViewAttribute( dataSourceName,
                      new rmfilterviewattribute()
                      {
                        filterid = 100,
                        dataaddress = "1",
                        headingname = "Object ID",
                        flags = 0,
                        sequenceid = 0,
                      }, this.DataObjectHelper ) );

          viewAttributes.Add( new FilterViewAttribute( dataSourceName,
                      new rmfilterviewattribute()
                      {
                        filterid = 100,
                        dataaddress = "2",
                        headingname = "Description",
                        flags = 0,
                        sequenceid = 1,
                      }, this.DataObjectHelper ) );

          filter.ViewAttributes = viewAttributes;
        }
      }

      return filter;
    }

    /// <summary>
    /// Requires a non-blank data source and a class ID above zero. It builds the filter without
    /// default columns and saves it through the private insertFilter, which swaps the placeholder
    /// ID 100 for a generated key. UserNum is 0, so only the shared filter provider cache is
    /// cleared; there is no session, so no user cache is touched.
    /// </summary>
    public IFilter CreateAndInsertFilter( string dataSourceName, string name, long classId )
    {
      Guard.StringIsNotNullOrWhitespace( dataSourceName, nameof( dataSourceName ) );
      Guard.VerifyArgumentGreaterThanZero( classId, nameof( classId ) );

      IFilter filter = CreateFilterInstance( dataSourceName, classId, false );
      filter.Name = name;
      insertFilter( dataSourceName, filter );
      return filter;
    }

    /// <summary>
    /// Both arguments are checked before anything is written. The filter gets a new key even if it
    /// already had an ID.
    /// </summary>
    public void InsertFilter( ISession session, IFilter filter )
    {
      Guard.VerifyArgumentNotNull( session, nameof( session ) );
      Guard.VerifyArgumentNotNull( filter, nameof( filter ) );

      insertFilter( session.DataSourceName, filter );

      // Exactly one cache is cleared per insert. Shared filters (UserNum 0) had the filter
      // provider cache cleared inside insertFilter, and user-owned filters clear the session
      // user's cache here.
      if( filter.UserNum != 0 )
      {
        DataSourceCacheProvider.ClearUserCache( session );
      }
    }

    /// <summary>
    /// The key is generated per data source and table name and overwrites any ID already on the
    /// filter. The filter provider cache is cleared only for shared filters, because user-owned
    /// ones are handled by the public caller.
    /// </summary>
    private void insertFilter( string dataSourceName, IFilter filter )
    {
      filter.ID = KeyGenerator.GenerateKey<rmkey>( dataSourceName, rmfilter.TableName );
      this.FilterDataAccess.InsertFilter( filter );

      if( filter.UserNum == 0 )
      {
        this._providerAccess.FilterProvider.ClearCache( dataSourceName );
      }
    }

    /// <summary>
    /// Only the filter is checked for null. The user cache is cleared whatever the filter's owner,
    /// so session is dereferenced through the cache provider.
    /// </summary>
    public void UpdateFilter( ISession session, IFilter filter )
    {
      Guard.VerifyArgumentNotNull( filter, nameof( filter ) );

      this.FilterDataAccess.UpdateFilter( filter );
      DataSourceCacheProvider.ClearUserCache( session );
    }

    /// <summary>
    /// Order matters. The filter row is saved first, then each child list is reconciled against the
    /// lists the filter object currently holds, and finally the filter provider's user-defined
    /// cache is cleared once for the session. The filter passed in must hold the stored child
    /// lists, because any stored child missing from the incoming lists is deleted.
    /// </summary>
    public void UpdateFilter( ISession session, IFilter filter, IEnumerable<IFilterViewAttributeProperties> viewAttributes,
      IEnumerable<IFilterEntryAttributeProperties> entryAttributes,
      IEnumerable<IFilterConstraintProperties> filterConstraints, IEnumerable<IFilterSortProperties> filterSorts )
    {
      UpdateFilter( session, filter );
      updateViewAttributes( session, filter, viewAttributes );
      updateEntryAttributes( session, filter, entryAttributes );
      updateFilterConstraints( session, filter, filterConstraints );
      updateFilterSorts( session, filter, filterSorts );

      ( this._providerAccess.FilterProvider as ISessionProviderBase ).ClearUserDefinedCache( session );
    }

    /// <summary>
    /// Public entry for view attributes alone. An IFilterViewAttribute sequence is accepted where
    /// the helper expects IFilterViewAttributeProperties through IEnumerable covariance, with no
    /// copying.
    /// </summary>
    public void UpdateViewAttributes(
        ISession session,
        IFilter filter,
        IEnumerable<IFilterViewAttribute> viewAttributes )
    {
      updateViewAttributes( session, filter, viewAttributes );
    }

    /// <summary>
    /// Reconciles view attributes and also keeps the session user's column overrides in step. For
    /// example, with stored IDs 5, 6 and 7 and an incoming list that sorts as (new, 5, 6), the new
    /// item gets sequence 1 and is inserted, 5 and 6 get 2 and 3 and are updated, and 7 is deleted
    /// at the end.
    /// </summary>
    private void updateViewAttributes(
      ISession session,
      IFilter filter,
      IEnumerable<IFilterViewAttributeProperties> viewAttributes )
    {
      string dataSourceName = session.DataSourceName;
      ICoreObjectList<IFilterViewAttribute> currentViewAttributes = filter.ViewAttributes;
      var viewAttributesToDelete = new List<IFilterViewAttribute>();
      // Working copy of the stored attributes. Each matched ID is removed during the loop, and
      // whatever remains is deleted after all inserts and updates have run.
      viewAttributesToDelete.AddRange( currentViewAttributes );

      CoreObjectList<IFilterUserOverride> newOverrides = new CoreObjectList<IFilterUserOverride>();
      // The session user's overrides are read into memory before the delete call that follows, so
      // they can be rewritten with the new sequences afterwards.
      ICoreObjectList<IFilterUserOverride> savedOverrides = FilterUserOverrideDataAccess.GetUserOverrides( dataSourceName, filter.ID, session.User.ID, FilterExecutionContext.None );
      // A null or empty result means no override rows are written back at the end of this method.
      bool areOverridesSaved = savedOverrides != null && savedOverrides.Count > 0;

      //Delete existing overrides regardless of if there's an override list or not. (don't use SaveUserOverrides, because the filter determines context)
      DeleteFilterUserOverridesForFilter( dataSourceName, filter.ID );

      // The delete call above takes only the filter ID, while only the session user's overrides
      // were read, so those are the only rows re-saved below. Sequences restart at 1 whatever the
      // incoming SequenceID values were.
      long sequence = (long)1;

      foreach (var viewAttribute in new CoreObjectListUtility<IFilterViewAttributeProperties>( viewAttributes ).SortBySequenceID())
      {
        // The incoming object's SequenceID is overwritten in place, so callers see the renumbered
        // values after the call.
        viewAttribute.SequenceID = sequence;

        //inserting
        if ( viewAttribute.ID <= 0)
        {
          // FilterID must be set before the insert. InsertFilterViewAttribute then assigns the new
          // ID that the override below refers to.
          viewAttribute.FilterID = filter.ID;
          InsertFilterViewAttribute( session, viewAttribute );

          //if they had saved overrides, row added, puts it at the end, create an inbetween override
          if (areOverridesSaved)
          {
            // A new column gets its own visible override at its new sequence for the session user,
            // so an existing override set stays complete.
            IFilterUserOverride override1 = CreateFilterUserOverrideInstance( dataSourceName, viewAttribute.FilterID );
            override1.FilterViewAttributeID = viewAttribute.ID;
            override1.Usernum = session.User.ID;
            override1.Sequencenum = viewAttribute.SequenceID;
            override1.Visible = 1;
            newOverrides.Add( override1 );
          }

        }
        //updating
        else
        {
          //updating sequence if there are overrides
          if ( areOverridesSaved )
          {
            // A stored override for an attribute that is no longer in the incoming list is never
            // added to newOverrides, so it is not rewritten. Setting IsNew matters because the
            // stored rows were already deleted above.
            IFilterUserOverride filterOverride = savedOverrides.FirstOrDefault(o => o.FilterViewAttributeID == viewAttribute.ID);
            if (filterOverride != null)
            {
              filterOverride.Sequencenum = viewAttribute.SequenceID;
              filterOverride.IsNew = true; //force save, will only hit here if overrides are saved, but with a filter sequence change happening in this save
              newOverrides.Add( filterOverride );
            }

          }

          // An ID that is not among the stored attributes is still updated. It simply has nothing
          // to remove from the delete list.
          UpdateFilterViewAttribute( session, viewAttribute );
          IFilterViewAttribute viewAttr = viewAttributesToDelete.Find( va => va.ID == viewAttribute.ID );
          if ( viewAttr != null )
          {
            viewAttributesToDelete.Remove( viewAttr );
          }
        }

        sequence++;
      }

      //save overrides
      if (areOverridesSaved)
      {
        // Overrides are written in one call after the loop, so every sequence is final before
        // saving.
        FilterUserOverrideDataAccess.SaveUserOverrides( dataSourceName, newOverrides );
      }

      //delete missing attributes
      foreach ( IFilterViewAttribute attr in viewAttributesToDelete )
      {
        // Deletions come last, after every insert and update for this filter has run.
        DeleteFilterViewAttribute( session, attr );
      }
    }

    /// <summary>
    /// Same reconcile pattern as view attributes, without overrides: IDs of zero or less are
    /// inserted with this filter's ID, other IDs are updated, stored entries not matched are
    /// deleted, and sequences run 1, 2, 3 in sorted order.
    /// </summary>
    private void updateEntryAttributes(
      ISession session,
      IFilter filter,
      IEnumerable<IFilterEntryAttributeProperties> entryAttributes )
    {
      // An empty incoming list leaves every stored entry attribute in this copy, so all of them
      // are deleted.
      ICoreObjectList<IFilterEntryAttribute> currentEntryAttributes = filter.EntryAttributes;
      var attributesToDelete = new List<IFilterEntryAttribute>();
      attributesToDelete.AddRange( currentEntryAttributes );

      long sequence = (long)1;
      foreach( IFilterEntryAttributeProperties entryAttribute in new CoreObjectListUtility<IFilterEntryAttributeProperties>( entryAttributes ).SortBySequenceID() )
      {
        entryAttribute.SequenceID = sequence;

        if( entryAttribute.ID <= 0 )
        {
          entryAttribute.FilterID = filter.ID;
          InsertFilterEntryAttribute( session, entryAttribute );
        }
        else
        {
          UpdateFilterEntryAttribute( session, entryAttribute );
          IFilterEntryAttribute attr = attributesToDelete.Find( ea => ea.ID == entryAttribute.ID );
          if ( attr != null )
          {
            attributesToDelete.Remove( attr );
          }
        }

        sequence++;
      }

      //delete missing attributes
      foreach ( IFilterEntryAttribute attr in attributesToDelete )
      {
        DeleteFilterEntryAttribute( session, attr );
      }
    }

    /// <summary>
    /// Reconciles only the filter's FixedConstraints. Those are the only stored constraints that
    /// can be deleted here when they are missing from the incoming list.
    /// </summary>
    private void updateFilterConstraints(
      ISession session,
      IFilter filter,
      IEnumerable<IFilterConstraintProperties> filterConstraints )
    {
      var existingConstraints = filter.FixedConstraints;
      var constraintsToDelete = new List<IFilterConstraint>();
      constraintsToDelete.AddRange( existingConstraints );

      long sequence = (long)1;
      foreach( IFilterConstraintProperties filterConstraint in new CoreObjectListUtility<IFilterConstraintProperties>( filterConstraints ).SortBySequenceID() )
      {
        // Renumbering is applied before the insert or update, so both write the new sequence.
        filterConstraint.SequenceID = sequence;

        if( filterConstraint.ID <= 0 )
        {
          filterConstraint.FilterID = filter.ID;
          InsertFilterConstraint( session, filterConstraint );
        }
        else
        {
          UpdateFilterConstraint( session, filterConstraint );
          IFilterConstraint constraint = constraintsToDelete.Find( fc => fc.ID == filterConstraint.ID );
          if ( constraint != null )
          {
            constraintsToDelete.Remove( constraint );
          }
        }

        sequence++;
      }

      //delete missing constraints
      foreach ( IFilterConstraint constraint in constraintsToDelete )
      {
        DeleteFilterConstraint( session, constraint );
      }
    }

    /// <summary>
    /// Same reconcile pattern for FixedSorts. Sorts keep their order in the Sequence property
    /// rather than SequenceID.
    /// </summary>
    private void updateFilterSorts(
      ISession session,
      IFilter filter,
      IEnumerable<IFilterSortProperties> filterSorts )
    {
      var existingSorts = filter.FixedSorts;
      var sortToDelete = new List<IFilterSort>();
      sortToDelete.AddRange( existingSorts );

      long sequence = (long)1;
      foreach( IFilterSortProperties filterSort in new CoreObjectListUtility<IFilterSortProperties>( filterSorts ).SortBySequenceID() )
      {
        filterSort.Sequence = sequence;

        if( filterSort.ID <= 0 )
        {
          filterSort.FilterID = filter.ID;
          InsertFilterSort( session, filterSort );
        }
        else
        {
          UpdateFilterSort( session, filterSort );
          IFilterSort sort = sortToDelete.Find( fs => fs.ID == filterSort.ID );
          if ( sort != null )
          {
            sortToDelete.Remove( sort );
          }
        }

        sequence++;
      }

      //delete missing sorts
      foreach ( FilterSort sort in sortToDelete )
      {
        // The foreach casts each leftover to the concrete FilterSort type before passing it on.
        DeleteFilterSort( session, sort );
      }
    }

    /// <summary>
    /// Only the filter is guarded. The session user's cache is cleared after the delete.
    /// </summary>
    public void DeleteFilter( ISession session, IFilter filter )
    {
      Guard.VerifyArgumentNotNull( filter, nameof( filter ) );

      FilterDataAccess.DeleteFilter( filter );
      DataSourceCacheProvider.ClearUserCache( session );
    }

    /// <summary>
    /// Removes the filter's sub filter items through the data access, then clears the session
    /// user's cache.
    /// </summary>
    public void DeleteSubFilterItems( ISession session, IFilter filter )
    {
      Guard.VerifyArgumentNotNull( filter, nameof( filter ) );

      FilterDataAccess.DeleteSubFilterItems( filter );
      DataSourceCacheProvider.ClearUserCache( session );
    }

    #region FilterConstraint

    /// <summary>
    /// Builds an unsaved constraint with only filter ID and address set. It has no key until
    /// InsertFilterConstraint runs.
    /// </summary>
    public IFilterConstraint CreateFilterConstraintInstance( string dataSourceName, long filterID, string dottedAddress )
    {
      rmfilterconstraint constraintData = new rmfilterconstraint();
      constraintData.filterid = filterID;
      constraintData.dataaddress = dottedAddress;

      return new FilterConstraint( dataSourceName, constraintData, this.DataObjectHelper );
    }

    /// <summary>
    /// The key is assigned to the caller's object before the insert, and a copy of its data object
    /// is what gets written, so the caller keeps the new ID.
    /// </summary>
    public void InsertFilterConstraint( ISession session, IFilterConstraintProperties filterConstraint )
    {
      Guard.VerifyArgumentNotNull( session, nameof( session ) );
      Guard.VerifyArgumentNotNull( filterConstraint, nameof( filterConstraint ) );

      filterConstraint.ID = KeyGenerator.GenerateKey<rmkey>( session.DataSourceName, rmfilterconstraint.TableName );
      this.FilterConstraintDataAccess.InsertFilterConstraint(session.DataSourceName, filterConstraint.GetDataObjectCopy() );
      DataSourceCacheProvider.ClearUserCache( session );
    }

    /// <summary>
    /// Treats every item as new. Each gets a fresh key and a sequence of 1, 2, 3 in sorted order,
    /// and the cache is cleared once after the loop rather than per row. FilterID is not set here,
    /// so each item must already carry it.
    /// </summary>
    public void InsertFilterConstraints( ISession session, IEnumerable<IFilterConstraintProperties> filterConstraints )
    {
      Guard.VerifyArgumentNotNull( session, nameof( session ) );
      Guard.VerifyArgumentNotNull( filterConstraints, nameof( filterConstraints ) );

      CoreObjectList<IFilterConstraintProperties> constraints = ( new CoreObjectListUtility<IFilterConstraintProperties>( filterConstraints ) ).SortBySequenceID();
      long nextSequenceID = 1;
      foreach( IFilterConstraintProperties filterConstraint in constraints )
      {
        filterConstraint.ID = KeyGenerator.GenerateKey<rmkey>( session.DataSourceName, rmfilterconstraint.TableName );
        filterConstraint.SequenceID = nextSequenceID;
        this.FilterConstraintDataAccess.InsertFilterConstraint( session.DataSourceName, filterConstraint.GetDataObjectCopy() );
        nextSequenceID++;
      }

      DataSourceCacheProvider.ClearUserCache( session );
    }

    /// <summary>
    /// Only the constraint is guarded. session is used for both the data source name and the cache
    /// clear.
    /// </summary>
    public void UpdateFilterConstraint( ISession session, IFilterConstraintProperties filterConstraint )
    {
      Guard.VerifyArgumentNotNull( filterConstraint, nameof( filterConstraint ) );

      FilterConstraintDataAccess.UpdateFilterConstraint( session.DataSourceName, filterConstraint.GetDataObjectCopy() );
      DataSourceCacheProvider.ClearUserCache( session );
    }

    /// <summary>
    /// Deletes by the constraint object itself and then clears the session user's cache.
    /// </summary>
    public void DeleteFilterConstraint( ISession session, IFilterConstraint filterConstraint )
    {
      Guard.VerifyArgumentNotNull( filterConstraint, nameof( filterConstraint ) );

      FilterConstraintDataAccess.DeleteFilterConstraint( filterConstraint );
      DataSourceCacheProvider.ClearUserCache( session );
    }

    #endregion

    #region FilterEntryAttribute

    /// <summary>
    /// Builds an unsaved entry attribute with only filter ID and address set.
    /// </summary>
    public IFilterEntryAttribute CreateFilterEntryAttributeInstance( string dataSourceName, long filterID, string dottedAddress )
    {
      rmfilterentryattribute entryAttributeData = new rmfilterentryattribute();
      entryAttributeData.filterid = filterID;
      entryAttributeData.dataaddress = dottedAddress;

      return new FilterEntryAttribute( dataSourceName, entryAttributeData, this.DataObjectHelper );
    }

    /// <summary>
    /// Generates the key, writes a copy of the data object, then clears the session user's cache.
    /// </summary>
    public void InsertFilterEntryAttribute( ISession session, IFilterEntryAttributeProperties filterEntryAttribute )
    {
      Guard.VerifyArgumentNotNull( session, nameof( session ) );
      Guard.VerifyArgumentNotNull( filterEntryAttribute, nameof( filterEntryAttribute ) );

      filterEntryAttribute.ID = KeyGenerator.GenerateKey<rmkey>( session.DataSourceName, rmfilterentryattribute.TableName );
      this.FilterEntryAttributeDataAccess.InsertFilterEntryAttribute(session.DataSourceName, filterEntryAttribute.GetDataObjectCopy() );
      DataSourceCacheProvider.ClearUserCache( session );
    }

    /// <summary>
    /// Bulk insert: each item gets a new key and a sequence from 1 upward in sorted order. Items
    /// must already carry their FilterID.
    /// </summary>
    public void InsertFilterEntryAttributes( ISession session, IEnumerable<IFilterEntryAttributeProperties> filterEntryAttributes )
    {
      Guard.VerifyArgumentNotNull( session, nameof( session ) );
      Guard.VerifyArgumentNotNull( filterEntryAttributes, nameof( filterEntryAttributes ) );

      CoreObjectList<IFilterEntryAttributeProperties> attributes = ( new CoreObjectListUtility<IFilterEntryAttributeProperties>( filterEntryAttributes ) ).SortBySequenceID();
      long nextSequenceID = 1;
      foreach( IFilterEntryAttributeProperties filterEntryAttribute  in attributes )
      {
        filterEntryAttribute.ID = KeyGenerator.GenerateKey<rmkey>( session.DataSourceName, rmfilterentryattribute.TableName );
        filterEntryAttribute.SequenceID = nextSequenceID;
        this.FilterEntryAttributeDataAccess.InsertFilterEntryAttribute(session.DataSourceName, filterEntryAttribute.GetDataObjectCopy() );
        nextSequenceID++;
      }

      DataSourceCacheProvider.ClearUserCache( session );
    }

    /// <summary>
    /// Writes a copy of the data object under the session's data source, then clears the user
    /// cache.
    /// </summary>
    public void UpdateFilterEntryAttribute( ISession session, IFilterEntryAttributeProperties filterEntryAttribute )
    {
      Guard.VerifyArgumentNotNull( filterEntryAttribute, nameof( filterEntryAttribute ) );

      FilterEntryAttributeDataAccess.UpdateFilterEntryAttribute(session.DataSourceName, filterEntryAttribute.GetDataObjectCopy() );
      DataSourceCacheProvider.ClearUserCache( session );
    }

    public void DeleteFilterEntryAttribute( ISession session, IFilterEntryAttribute filterEntryAttribute )
    {
      Guard.VerifyArgumentNotNull( filterEntryAttribute, nameof( filterEntryAttribute ) );

      FilterEntryAttributeDataAccess.DeleteFilterEntryAttribute( filterEntryAttribute );
      DataSourceCacheProvider.ClearUserCache( session );
    }

    #endregion

    #region FilterSort

    /// <summary>
    /// bascending is 1 only for SortType.Asc and 0 for any other value. Sequence defaults to 0
    /// unless useSequenceID is given.
    /// </summary>
    public IFilterSort CreateFilterSortInstance( string dataSourceName, long filterID, string dottedAddress, SortType sortType, long useSequenceID = 0 )
    {
      rmfiltersort filterSortData = new rmfiltersort();
      filterSortData.filterid = filterID;
      filterSortData.dataaddress = dottedAddress;
      filterSortData.bascending = (long) ((sortType == SortType.Asc) ? 1 : 0);
      filterSortData.sequenceid = useSequenceID;
      
      return new FilterSort( dataSourceName, filterSortData, this.DataObjectHelper );
    }

    /// <summary>
    /// The key is generated per data source for the sort table before the copy is written.
    /// </summary>
    public void InsertFilterSort( ISession session, IFilterSortProperties filterSort )
    {
      Guard.VerifyArgumentNotNull( session, nameof( session ) );
      Guard.VerifyArgumentNotNull( filterSort, nameof( filterSort ) );

      filterSort.ID = KeyGenerator.GenerateKey<rmkey>( session.DataSourceName, rmfiltersort.TableName );
      this.FilterSortDataAccess.InsertFilterSort(session.DataSourceName, filterSort.GetDataObjectCopy() );
      DataSourceCacheProvider.ClearUserCache( session );
    }

    /// <summary>
    /// Bulk insert of sorts, numbering the Sequence property from 1 in sorted order. Each item gets
    /// its own key.
    /// </summary>
    public void InsertFilterSorts( ISession session, IEnumerable<IFilterSortProperties> filterSorts )
    {
      Guard.VerifyArgumentNotNull( session, nameof( session ) );
      Guard.VerifyArgumentNotNull( filterSorts, nameof( filterSorts ) );

      CoreObjectList<IFilterSortProperties> sorts = ( new CoreObjectListUtility<IFilterSortProperties>( filterSorts ) ).SortBySequenceID();
      long nextSequenceID = 1;
      foreach( IFilterSortProperties filterSort  in sorts )
      {
        filterSort.ID = KeyGenerator.GenerateKey<rmkey>( session.DataSourceName, rmfiltersort.TableName );
        filterSort.Sequence = nextSequenceID;
        this.FilterSortDataAccess.InsertFilterSort(session.DataSourceName, filterSort.GetDataObjectCopy() );
        nextSequenceID++;
      }

      DataSourceCacheProvider.ClearUserCache( session );
    }

    /// <summary>
    /// Saves a copy of the sort's data object, then clears the session user's cache.
    /// </summary>
    public void UpdateFilterSort( ISession session, IFilterSortProperties filterSort )
    {
      Guard.VerifyArgumentNotNull( filterSort, nameof( filterSort ) );

      FilterSortDataAccess.UpdateFilterSort(session.DataSourceName, filterSort.GetDataObjectCopy() );
      DataSourceCacheProvider.ClearUserCache( session );
    }

    public void DeleteFilterSort( ISession session, IFilterSort filterSort )
    {
      Guard.VerifyArgumentNotNull( filterSort, nameof( filterSort ) );

      FilterSortDataAccess.DeleteFilterSort( filterSort );
      DataSourceCacheProvider.ClearUserCache( session );
    }

    #endregion

    #region FilterViewAttribute

    /// <summary>
    /// Constructs a new ViewAttribute object and sets the filter
    /// </summary>
    /// <param name="dataSourceName">The data source</param>
    /// <param name="filterID">The filter id</param>
    /// <param name="dottedAddress">The dotted address of the attribute</param>
    /// <returns>A new ViewAttribute object (Filter will be set)</returns>
    public IFilterViewAttribute CreateFilterViewAttributeInstance( string dataSourceName, long filterID, string dottedAddress )
    {
      // Loads the filter through the filter provider, passing false, and hands it to the overload
      // below.
      IFilter filter = FilterProvider.FromID( dataSourceName, filterID, false );
      return CreateFilterViewAttributeInstance( dataSourceName, filter, dottedAddress );
    }
    
    /// <summary>
    /// Constructs a new ViewAttribute object
    /// </summary>
    /// <param name="dataSourceName">The data source name</param>
    /// <param name="filter">The filter</param>
    /// <param name="dottedAddress">The address of the attribute</param>
    /// <returns>The new ViewAttribute object</returns>
    public IFilterViewAttribute CreateFilterViewAttributeInstance( string dataSourceName, IFilter filter, string dottedAddress )
    {
      // The filter is given to the view attribute constructor. Only the data address is set
      // afterwards, and there is no ID until insertion.
      FilterViewAttribute viewAttribute = new FilterViewAttribute( dataSourceName, this.DataObjectHelper, filter );
      viewAttribute.DataAddress = dottedAddress;

      return viewAttribute;
    }

    /// <summary>
    /// Same insert pattern as the other child types: new key, copy written, user cache cleared.
    /// </summary>
    public void InsertFilterViewAttribute( ISession session, IFilterViewAttributeProperties filterViewAttribute )
    {
      Guard.VerifyArgumentNotNull( session, nameof( session ) );
      Guard.VerifyArgumentNotNull( filterViewAttribute, nameof( filterViewAttribute ) );

      filterViewAttribute.ID = KeyGenerator.GenerateKey<rmkey>( session.DataSourceName, rmfilterviewattribute.TableName );
      this.FilterViewAttributeDataAccess.InsertFilterViewAttribute( session.DataSourceName, filterViewAttribute.GetDataObjectCopy() );
      DataSourceCacheProvider.ClearUserCache( session );
    }

    /// <summary>
    /// Here the sequence is set before the key. Neither value depends on the other, so the order
    /// does not matter.
    /// </summary>
    public void InsertFilterViewAttributes( ISession session, IEnumerable<IFilterViewAttributeProperties> filterViewAttributes )
    {
      Guard.VerifyArgumentNotNull( session, nameof( session ) );
      Guard.VerifyArgumentNotNull( filterViewAttributes, nameof( filterViewAttributes ) );

      CoreObjectList<IFilterViewAttributeProperties> attributes = ( new CoreObjectListUtility<IFilterViewAttributeProperties>( filterViewAttributes ) ).SortBySequenceID();
      long nextSequenceID = 1;
      foreach( IFilterViewAttributeProperties filterViewAttribute in attributes )
      {
        filterViewAttribute.SequenceID = nextSequenceID;
        filterViewAttribute.ID = KeyGenerator.GenerateKey<rmkey>( session.DataSourceName, rmfilterviewattribute.TableName );
        this.FilterViewAttributeDataAccess.InsertFilterViewAttribute( session.DataSourceName, filterViewAttribute.GetDataObjectCopy() );
        nextSequenceID++;
      }

      DataSourceCacheProvider.ClearUserCache( session );
    }

    /// <summary>
    /// Writes a copy under the session's data source, then clears the user cache.
    /// </summary>
    public void UpdateFilterViewAttribute( ISession session, IFilterViewAttributeProperties filterViewAttribute )
    {
      Guard.VerifyArgumentNotNull( filterViewAttribute, nameof( filterViewAttribute ) );

      FilterViewAttributeDataAccess.UpdateFilterViewAttribute(session.DataSourceName, filterViewAttribute.GetDataObjectCopy() );
      DataSourceCacheProvider.ClearUserCache( session );
    }

    public void DeleteFilterViewAttribute( ISession session, IFilterViewAttribute filterViewAttribute )
    {
      Guard.VerifyArgumentNotNull( filterViewAttribute, nameof( filterViewAttribute ) );

      FilterViewAttributeDataAccess.DeleteFilterViewAttribute( filterViewAttribute );
      DataSourceCacheProvider.ClearUserCache( session );
    }
    #endregion

    /// <summary>
    /// Serializes FilterEntryAttributes in WorkView XML compatible with the WorkView.ElementCollection.AddXML() method
    /// </summary>
    public string FilterEntryAttributeListToXML( ISession session, ICoreObjectList<IFilterEntryAttribute> entryAttributes )
    {
      // Wraps the entry attributes' own ToXML output in a fixed KeywordGroup element with ID 0, a
      // fixed name and Type 3. An empty list yields the wrapper with an empty collection property.
      // The capacity of 256 is only an initial size.
      StringBuilder xmlBuilder = new StringBuilder( 256 );

      xmlBuilder.AppendLine( "<ElementCollection>" );
      xmlBuilder.AppendLine( "<Element NAME=\"KeywordGroup\">" );
      xmlBuilder.AppendLine( "<PROPERTY DATATYPE=\"Long\" NAME=\"ID\">0</PROPERTY>" );
      xmlBuilder.AppendLine( "<PROPERTY DATATYPE=\"Collection\" NAME=\"KeywordTypeCollection\">" );
      foreach ( IFilterEntryAttribute filterEntryAttribute in entryAttributes )
      {
        xmlBuilder.AppendLine( filterEntryAttribute.ToXML() );
      }

      xmlBuilder.AppendLine( "</PROPERTY>" );
      xmlBuilder.AppendLine( "<PROPERTY DATATYPE=\"String\" NAME=\"Name\">Standard Keyword Types</PROPERTY>" );
      xmlBuilder.AppendLine( "<PROPERTY DATATYPE=\"Long\" NAME=\"Type\">3</PROPERTY>" );
      xmlBuilder.AppendLine( "</Element>" );
      xmlBuilder.AppendLine( "</ElementCollection>" );

      return xmlBuilder.ToString();
    }

    /// <summary>
    /// A name without a period is searched in three places in turn: the application context, then
    /// the applications of the object's class, then all filters in the data source, and the first
    /// match wins. A name with a period is read as application then filter. A missing application
    /// throws, a missing filter returns null, and a null name fails at IndexOf.
    /// </summary>
    public IFilter ResolveFilterFromContextAndFilterName( ISession session, string filterName, object objectContext = null, IApplication applicationContext = null )
    {
      IFilter foundFilter = null;
      int period = filterName.IndexOf( '.' );

      if( period == -1 )
      {
        // We don't have a qualified filter name, so first we'll look in the application context, and then
        // we'll look throughout the datasource
        if( applicationContext != null )
        {
          // This match uses ==, so it is exact and case-sensitive.
          foundFilter = applicationContext.Filters.FirstOrDefault(f => f.Name == filterName);
        }

        // If we can't find it in the application context, then we'll look in the classes applications
        // that the object derives off of
        if( foundFilter == null && objectContext != null )
        {
          IClass cls = null;
          // An objectContext that is not an IObject leaves cls null, and the class search is
          // skipped.
          IObject objct = objectContext as IObject;

          if( objct != null )
          {
            cls = objct.Class;
          }

          if( cls != null )
          {
            foreach( IApplication contextApp in cls.Applications )
            {
              // The cast to the concrete Application type is needed to call Filters.Find. Any
              // other IApplication implementation would throw InvalidCastException here.
              Application app = (Application) contextApp;
              foundFilter = app.Filters.Find( filterName );

              if( foundFilter != null )
              {
                break;
              }
            }
          }
        }

        // Finally we'll check to see if we can find the filter anywhere in the system.
        if( foundFilter == null )
        {
          // Last fallback: searches every filter the provider returns for the session's data
          // source.
          foundFilter = FilterProvider.GetFilters( session.DataSourceName).Find( filterName );
        }
      }
      else
      {
        // We have a qualified filter name, let's look for the associated application that we will have to find
        // first and then get the filter.
        string appIDOrName = filterName.Substring( 0, period );
        // Only the first period splits the name. For example, "12.Open Items" gives application ID
        // 12 and filter "Open Items", and "A.B.C" gives application "A" and filter "B.C". An empty
        // part before the period makes appIDOrName[0] throw.
        string filterIDOrName = filterName.Substring( period + 1 );

        IApplication app = null;
        // A leading digit selects lookup by ID. Convert.ToInt64 then throws for text like "1abc",
        // which is never tried as a name.
        if( Char.IsDigit( appIDOrName[0] ) )
        {
          app = ApplicationProvider.FromID( session.DataSourceName, Convert.ToInt64( appIDOrName ) );
        }
        else
        {
          app = ApplicationProvider.FromName( session, appIDOrName );
        }

        if( app != null )
        {
          foundFilter = app.Filters.Find( filterIDOrName );
        }
        else
        {
          throw new Exception( "Application not found: " + appIDOrName + " from specification: " + filterName );
        }
      }

      return foundFilter;
    }

    /// <summary>
    /// Keeps source order and matches substrings ignoring case under the invariant culture. An
    /// empty partialName matches every filter, and a filter with a null Name throws.
    /// </summary>
    public ICoreObjectList<IFilter> GetFiltersFromPartialName( ICoreObjectList<IFilter> sourceList, string partialName )
    {
      CoreObjectList<IFilter> foundFilters = new CoreObjectList<IFilter>();
      foreach( IFilter filter in sourceList )
      {
        if( filter.Name.Contains( partialName, System.StringComparison.InvariantCultureIgnoreCase) )
        {
          foundFilters.Add( filter );
        }
      }

      return foundFilters;
    }

    #region SubFilter CRUD

    /// <summary>
    /// Builds an unsaved sub filter around an empty data object. It has no key until
    /// InsertSubFilter runs.
    /// </summary>
    public ISubFilter CreateSubFilterInstance( string dataSourceName )
    {
      rmsubfilter newSubFilter = new rmsubfilter();
      return new SubFilter( dataSourceName, newSubFilter, this.DataObjectHelper );
    }

    /// <summary>
    /// Insert clears the sub filter provider cache, while update and delete below clear the filter
    /// provider cache.
    /// </summary>
    public void InsertSubFilter( ISession session, ISubFilter subFilter )
    {
      Guard.VerifyArgumentNotNull( session, nameof( session ) );
      Guard.VerifyArgumentNotNull( subFilter, nameof( subFilter ) );

      subFilter.ID = KeyGenerator.GenerateKey<rmkey>( session.DataSourceName, rmsubfilter.TableName );
      SubFilterDataAccess.InsertSubFilter( subFilter );
      SubFilterProvider.ClearCache( session.DataSourceName ); // Inserting into sub filters impacts all filters that refer to them.
    }

    public void UpdateSubFilter( ISession session, ISubFilter subfilter )
    {
      Guard.VerifyArgumentNotNull( subfilter, nameof( subfilter ) );

      SubFilterDataAccess.UpdateSubFilter( subfilter );
      FilterProvider.ClearCache( session.DataSourceName ); // Updating sub filters impacts all filters that refer to them.
    }

    public void DeleteSubFilter( ISession session, ISubFilter subFilter )
    {
      Guard.VerifyArgumentNotNull( subFilter, nameof( subFilter ) );

      SubFilterDataAccess.DeleteSubFilter( subFilter );
      FilterProvider.ClearCache( session.DataSourceName ); // Deleting sub filters impacts all filters that refer to them.
    }
    #endregion

    #region SubFilter constraint CRUD

    /// <summary>
    /// Builds an unsaved sub filter constraint around an empty data object.
    /// </summary>
    public ISubFilterConstraint CreateSubFilterConstraintInstance( string dataSourceName )
    {
      rmsubfilterconstraint newSubFilterConstraint = new rmsubfilterconstraint();
      return new SubFilterConstraint( dataSourceName, newSubFilterConstraint, this.DataObjectHelper );
    }

    /// <summary>
    /// Generates the key, inserts, and clears the whole filter provider cache for the data source.
    /// </summary>
    public void InsertSubFilterConstraint( ISession session, ISubFilterConstraint subFilterConstraint )
    {
      Guard.VerifyArgumentNotNull( session, nameof( session ) );
      Guard.VerifyArgumentNotNull( subFilterConstraint, nameof( subFilterConstraint ) );

      subFilterConstraint.ID = KeyGenerator.GenerateKey<rmkey>( session.DataSourceName, rmsubfilterconstraint.TableName );
      SubFilterConstraintDataAccess.InsertSubFilterConstraint( subFilterConstraint );
      FilterProvider.ClearCache( session.DataSourceName ); // Inserting into sub filters impacts all filters that refer to them.
    }

    public void UpdateSubFilterConstraint( ISession session, ISubFilterConstraint subfilterConstraint )
    {
      Guard.VerifyArgumentNotNull( subfilterConstraint, nameof( subfilterConstraint ) );

      SubFilterConstraintDataAccess.UpdateSubFilterConstraint( subfilterConstraint );
      FilterProvider.ClearCache( session.DataSourceName ); // Updating into sub filters impacts all filters that refer to them.
    }

    public void DeleteSubFilterConstraint( ISession session, ISubFilterConstraint subFilterConstraint )
    {
      Guard.VerifyArgumentNotNull( subFilterConstraint, nameof( subFilterConstraint ) );

      SubFilterConstraintDataAccess.DeleteSubFilterConstraint( subFilterConstraint );
      FilterProvider.ClearCache( session.DataSourceName ); // Deleting from sub filters impacts all filters that refer to them.
    }
    #endregion

    #region user overrides
    /// <summary>
    /// Only the filter ID is set. User, attribute, sequence and visibility are filled in by the
    /// caller, as updateViewAttributes does.
    /// </summary>
    public IFilterUserOverride CreateFilterUserOverrideInstance( string dataSourceName, long filterId )
    {
      return new FilterUserOverride( new rmfilteruseroverrides() { filterid = filterId } );
    }

    /// <summary>
    /// Removes every stored override row for the filter through one data-access call.
    /// </summary>
    public void DeleteFilterUserOverridesForFilter( string dataSourceName, long forFilterId, FilterExecutionContext context = FilterExecutionContext.Normal )
    {
      FilterUserOverrideDataAccess.DeleteAllUserOverridesForFilter( dataSourceName, forFilterId );
    }
    #endregion

    /// <summary>
    /// Builds a list like ('a','b') from the column of the query's first view attribute. The number
    /// after the last period in its address, or the whole address if there is no period, picks the
    /// attribute whose type decides quoting. For example, "3.17" looks up attribute 17. The query
    /// results are read to the end.
    /// </summary>
    public string CreateInClauseValueFromQueryResults( ISession session, IQueryResults qr )
    {
      string viewAddress = qr.FilterViewAttributes[0].DataAddress;
      string attributeNumberAsString = viewAddress;
      int lastPeriod = viewAddress.LastIndexOf( '.' );

      if( lastPeriod != -1 )
      {
        attributeNumberAsString = viewAddress.Substring( lastPeriod+1 );
      }

      long attributeNumber = Convert.ToInt64( attributeNumberAsString );
      IAttribute attr = this._dataObjectHelper.ProviderAccess.AttributeProvider.FromID( session.DataSourceName, attributeNumber );

      bool isString = false;
      // Only AlphaNumeric, Memo and PhoneNumber values are quoted. Every other type is appended as
      // its ToString text.
      switch ( attr.Type )
      {
        case AttributeType.AlphaNumeric:
        case AttributeType.Memo:
        case AttributeType.PhoneNumber:
          isString = true;
          break;
      }

      StringBuilder inClause = new StringBuilder( 1000 );

      inClause.Append('(');

      IViewData data = qr.GetNextViewData();
      while (data != null)
      {
        object viewDataValue = data.GetFieldValueBy( viewAddress );

        // Null values add nothing, so rows whose value is null are left out of the list.
        if (viewDataValue != null)
        {
          string singleValue = viewDataValue.ToString();

          if (isString)
          {
            // For string types, an empty value becomes the bare word null and single quotes are
            // doubled. For example, O'Neil, an empty value and Smith give
            // ('O''Neil',null,'Smith').
            if (singleValue.Length == 0)
            {
              inClause.Append("null,");
            }
            else
            {
              inClause.Append("'" + singleValue.Replace("'", "''") + "',");
            }
          }
          else
          {
            inClause.Append(singleValue + ",");
          }
        }

        data = qr.GetNextViewData();
      }

      // A length of 1 means only the opening parenthesis was written, so no row produced a value
      // and "()" is returned.
      if (inClause.Length == 1)
      {
        return "()";
      }

      // Every value was appended with a trailing comma, so cutting one character drops only the
      // last comma before the closing parenthesis.
      inClause.Length = inClause.Length - 1;  // remove the last comma
      inClause.Append(')');

      return inClause.ToString();
    }

    #endregion
  }
}

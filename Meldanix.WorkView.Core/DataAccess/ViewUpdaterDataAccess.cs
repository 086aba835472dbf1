/*
 * Reads screen, view, view item, style, translation and component data for the view updater from a
 * named data source, and writes back view records. The queries are built once in the constructor
 * as parameterised IQuery objects. Each method runs them on a DatabaseContext it gets from
 * GetNewDatabaseContext for the given data source name, passing the placeholder values at
 * execution. The returned aggregate rows are turned into screens, views, view items, styles and
 * components by the helper object factory, and other lookups such as client scripts, attributes,
 * filters and resources go to injected providers. Component lists are built in two passes: the
 * components of one type are loaded and indexed by ID, then their properties, styles and scripts
 * are attached. Whether the database has any view item translations is counted once and cached in
 * the instance until ResetValues clears it.
 */
using static Meldanix.Scanning.Extensions;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;
using Meldanix.WorkView.Core.Doctor.ViewUpdater;
using Meldanix.WorkView.Core.Extensions;
using Meldanix.WorkView.Data;
using Meldanix.WorkView.Providers;
using Meldanix.WorkView.Services;
using Meldanix.WorkView.Solutions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.WorkView.Core.DataAccess
{
  /// <summary>DataAccess component for Doctor Screen Updater.</summary>
  /// <threadsafety static="true" instance="false" />
  internal class ViewUpdaterDataAccess :
    DataAccessBase,
    IViewUpdaterDataAccess,
    IResourceDataAccess
  {
    #region Internal Classes

    /// <summary>
    /// Indexes legacy screens by their DataSourceID for direct lookup, and also keeps every added
    /// screen in insertion order.
    /// </summary>
    public class CachedScreenList
    {
      /// <summary>
      /// Adding a second screen with the same DataSourceID replaces the map entry, so FindByClassID
      /// returns the later screen, while the list keeps both.
      /// </summary>
      private Dictionary<long, ILegacyScreen> _classIdToItem = new Dictionary<long, ILegacyScreen>();
      private readonly List<ILegacyScreen> _list = new List<ILegacyScreen>();

      public void Add( ILegacyScreen item )
      {
        _classIdToItem[item.DataSourceID] = item;
        _list.Add( item );
      }

      /// <summary>
      /// Returns null when no screen was added under classId, because TryGetValue leaves item at
      /// its default on a miss.
      /// </summary>
      public ILegacyScreen FindByClassID( long classId )
      {
        ILegacyScreen item = null;
        _classIdToItem.TryGetValue( classId, out item );
        return item;
      }
    }

    #endregion

    #region Private Members

    /// <summary>
    /// These are the injected collaborators. This class runs its own queries for components,
    /// screens, views, items and styles, and passes the remaining lookups to these objects.
    /// </summary>
    private readonly ISystemPropertyProvider _systemPropertyProvider;
    private readonly IComponentScriptProvider _componentScriptProvider;
    private readonly IComponentStyleProvider _componentStyleProvider;
    private readonly IClientScriptProvider _clientScriptProvider;
    private readonly IComponentFactory _componentFactory;
    private readonly IDBCommandDataAccess _dBCommandDataAccess;
    private readonly IV2ViewItemDataAccess _v2ViewItemDataAccess;
    private readonly IAttributeProvider _attributeProvider;
    private readonly IFilterDataAccess _filterDataAccess;
    private readonly IResourceDataAccess _resourceDataAccess;
    private readonly IHelperObjectFactory _helperObjectFactory;
    /// <summary>
    /// Three-state cache for the translation check: null means not yet counted, and true or false
    /// is the stored count result. It is not keyed by data source, so one answer serves every
    /// dataSourceName until ResetValues sets it back to null.
    /// </summary>
    private bool? _databaseHasTranslationsForViewItems;

    //all of the queries
    #region Queries
    private IQuery _getComponentsByType;
    /// <summary>
    /// Filled with a component type. The left outer join to rmcomponent is there so that properties
    /// can be filtered by the type of the component that owns them.
    /// </summary>
    private IQuery _getComponentPropsByType;

    /// <summary>
    /// Takes one editor version value and returns screens ordered by SCREENID. It is called with 2L
    /// and 1L in this class.
    /// </summary>
    private IQuery _getLegacyScreensByVersion;
    /// <summary>
    /// Takes a view id and returns one row per view item, together with whatever subtype table rows
    /// match that item.
    /// </summary>
    private IQuery _getViewItemsForView;
    private IQuery _getStylesForViewItem;
    private IQuery _getAllStylesForView;
    /// <summary>
    /// Takes a view id and returns translation rows whose KEYNAME is the rmviewitem table name and
    /// whose KEYNUM is the ID of a view item in that view.
    /// </summary>
    private IQuery _getAllViewItemTranslationsBySpecificView;
    /// <summary>
    /// Has no parameters. It is only counted, to decide whether the per-view translation query
    /// needs to run at all.
    /// </summary>
    private IQuery _getExportTranslateCountQuery;
    /// <summary>
    /// Has no filter and no ordering, so it returns every rmscreen row of any editor version.
    /// </summary>
    private IQuery _getRmScreenQuery;
    /// <summary>
    /// Takes two values in order: first the parent type as a long, then the parent resource id.
    /// </summary>
    private IQuery _getResourceXResourcesQuery;
    #endregion

    #endregion

    #region Constructor

    /// <summary>
    /// Constructor.
    /// </summary>
    public ViewUpdaterDataAccess( IResourceDataAccess resourceDataAccess,
      IHelperObjectFactory helperObjectFactory,
      ISystemPropertyProvider systemPropertyProvider,
      IComponentScriptProvider componentScriptProvider,
      IComponentStyleProvider componentStyleProvider,
      IClientScriptProvider clientScriptProvider,
      IComponentFactory componentFactory,
      IDBCommandDataAccess dBCommandDataAccess,
      IV2ViewItemDataAccess v2ViewItemDataAccess,
      IAttributeProvider attributeProvider,
      IFilterDataAccess filterDataAccess )
    {
      #region queries

      // Each Value marks a placeholder that is filled by position from the arguments passed to
      // context.Execute. The argument order at every call site must therefore match the order of
      // Value in the query.
      _getComponentsByType = Select.From<rmcomponent>()
        .Where.Column( rmcomponent.Columns.RMCOMPONENTTYPE ).Equals.Value
        .EndQuery;

      _getComponentPropsByType = Select.From<rmcomponentprop>()
        .LeftOuterJoin<rmcomponent>().On
        .Column( rmcomponentprop.Columns.RMCOMPONENTID ).Equals.Column( rmcomponent.Columns.RMCOMPONENTID )
        .Where.Column( rmcomponent.Columns.RMCOMPONENTTYPE ).Equals.Value
        .EndQuery;

      _getLegacyScreensByVersion = Select.From<rmscreen>()
        .Where.Column( rmscreen.Columns.EDITORVERSION ).Equals.Value
        .OrderAscendingBy.Column( rmscreen.Columns.SCREENID )
        .EndQuery;

      // Every subtype table is left joined on VIEWITEMID. A view item with no row in some subtype
      // table still comes back, without data for that table.
      _getViewItemsForView = Select.Columns(
        rmviewitem.Columns.All,
        rmviewitemattribute.Columns.All,
        rmviewitembutton.Columns.All,
        rmviewitemdocument.Columns.All,
        rmviewitemfilter.Columns.All,
        rmviewitemfolder.Columns.All,
        rmviewitemframe.Columns.All,
        rmviewitemhyperlink.Columns.All,
        rmviewitemrellist.Columns.All,
        rmviewitemlabel.Columns.All
      ).From<rmviewitem>()
        .LeftOuterJoin<rmviewitemattribute>().On.Column( rmviewitem.Columns.VIEWITEMID ).Equals.Column( rmviewitemattribute.Columns.VIEWITEMID )
        .LeftOuterJoin<rmviewitembutton>().On.Column( rmviewitem.Columns.VIEWITEMID ).Equals.Column( rmviewitembutton.Columns.VIEWITEMID )
        .LeftOuterJoin<rmviewitemdocument>().On.Column( rmviewitem.Columns.VIEWITEMID ).Equals.Column( rmviewitemdocument.Columns.VIEWITEMID )
        .LeftOuterJoin<rmviewitemfilter>().On.Column( rmviewitem.Columns.VIEWITEMID ).Equals.Column( rmviewitemfilter.Columns.VIEWITEMID )
        .LeftOuterJoin<rmviewitemfolder>().On.Column( rmviewitem.Columns.VIEWITEMID ).Equals.Column( rmviewitemfolder.Columns.VIEWITEMID )
        .LeftOuterJoin<rmviewitemframe>().On.Column( rmviewitem.Columns.VIEWITEMID ).Equals.Column( rmviewitemframe.Columns.VIEWITEMID )
        .LeftOuterJoin<rmviewitemhyperlink>().On.Column( rmviewitem.Columns.VIEWITEMID ).Equals.Column( rmviewitemhyperlink.Columns.VIEWITEMID )
        .LeftOuterJoin<rmviewitemrellist>().On.Column( rmviewitem.Columns.VIEWITEMID ).Equals.Column( rmviewitemrellist.Columns.VIEWITEMID )
        .LeftOuterJoin<rmviewitemlabel>().On.Column( rmviewitem.Columns.VIEWITEMID ).Equals.Column( rmviewitemlabel.Columns.VIEWITEMID )
        .Where.Column( rmviewitem.Columns.VIEWID ).Equals.Value
        .EndQuery;

      // The inner join keeps only styles whose view item row exists. The single value is a view
      // item id.
      _getStylesForViewItem = Select.From<rmstyle>()
        .InnerJoin<rmviewitem>().On.Column( rmstyle.Columns.VIEWITEMID ).Equals.Column( rmviewitem.Columns.VIEWITEMID )
        .Where.Column( rmviewitem.Columns.VIEWITEMID ).Equals.Value
        .EndQuery;

      // Same join as the per-item style query, but filtered on VIEWID, so one view id returns the
      // styles of every item in that view.
      _getAllStylesForView = Select.From<rmstyle>()
        .InnerJoin<rmviewitem>().On.Column( rmstyle.Columns.VIEWITEMID ).Equals.Column( rmviewitem.Columns.VIEWITEMID )
        .Where.Column( rmviewitem.Columns.VIEWID ).Equals.Value
        .EndQuery;

      // KEYNAME is fixed to rmviewitem.TableName when the query is built, which leaves the view id
      // as the only runtime value.
      _getAllViewItemTranslationsBySpecificView = Select.From<exporttranslate>()
        .InnerJoin<rmviewitem>().On.Column( exporttranslate.Columns.KEYNUM ).Equals.Column( rmviewitem.Columns.VIEWITEMID )
        .Where.Column( exporttranslate.Columns.KEYNAME ).Equals.ConstantValue( rmviewitem.TableName )
        .And.Column( rmviewitem.Columns.VIEWID ).Equals.Value
        .EndQuery;

      _getExportTranslateCountQuery = Select.From<exporttranslate>()
        .Where.Column( exporttranslate.Columns.KEYNAME ).Equals.ConstantValue( rmviewitem.TableName )
        .EndQuery;

      _getRmScreenQuery = Select.From<rmscreen>().EndQuery;
      _getResourceXResourcesQuery = Select.From<rmresourcexresource>()
        .Where.Column( rmresourcexresource.Columns.PARENTTYPE ).Equals.Value
        .And.Column( rmresourcexresource.Columns.PARENTRESOURCEID ).Equals.Value
        .EndQuery;

      #endregion

      // Dependencies are stored as given, without null checks. A null one only surfaces when a
      // method that uses it runs.
      _resourceDataAccess = resourceDataAccess;
      _helperObjectFactory = helperObjectFactory;
      _systemPropertyProvider = systemPropertyProvider;
      _componentScriptProvider = componentScriptProvider;
      _componentStyleProvider = componentStyleProvider;
      _clientScriptProvider = clientScriptProvider;
      _componentFactory = componentFactory;
      _dBCommandDataAccess = dBCommandDataAccess;
      _v2ViewItemDataAccess = v2ViewItemDataAccess;
      _attributeProvider = attributeProvider;
      _filterDataAccess = filterDataAccess;
    }

    #endregion

    #region Interface Implementations

    #region IViewUpdaterDataAccess Members

    /// <summary>
    /// Gets the export translations for all of the view items of a specified view
    /// </summary>
    /// <param name="dataSourceName">The name of the data source that is being acted upon.</param>
    /// <param name="viewid">The view id.</param>
    /// <returns>An IList of export translations</returns>
    IEnumerable<exporttranslate> IViewUpdaterDataAccess.GetExportTranslateItemsForViewItems( string dataSourceName, long viewid )
    {
      Guard.StringIsNotNullOrWhitespace( dataSourceName, nameof( dataSourceName ) );

      // The context is obtained before the translation check; on a first call that check opens a
      // context of its own.
      DatabaseContext context = GetNewDatabaseContext( dataSourceName );

      var retList = new List<exporttranslate>();
      // When the cached check says there are no view item translations, the join query is skipped
      // and an empty list is returned. Only the first call after construction or ResetValues pays
      // for the count query.
      if ( GetDatabaseHasTranslationsForViewItems( dataSourceName ) )
      {
        var results = context.Execute( _getAllViewItemTranslationsBySpecificView, viewid );
        foreach ( var aggObj in results )
        {
          retList.Add( aggObj.GetDataObject<exporttranslate>() );
        }
      }

      return retList;
    }

    /// <summary>
    /// Clears the cached translation check so that the next lookup counts again, for example after
    /// moving to a data source with different translation rows.
    /// </summary>
    public void ResetValues()
    {
      _databaseHasTranslationsForViewItems = null;
    }

    #endregion

    #region IViewUpdaterDataAccess Members
    private bool GetDatabaseHasTranslationsForViewItems( string dataSourceName )
    {
      // Counts only when nothing is cached. For example, a count of 0 stores false, and every
      // later call returns false without touching the database, whatever dataSourceName is passed.
      if ( !_databaseHasTranslationsForViewItems.HasValue )
      {
        DatabaseContext context = GetNewDatabaseContext( dataSourceName );
        long result = context.ExecuteCount( _getExportTranslateCountQuery );
        _databaseHasTranslationsForViewItems = result > 0;
      }
      return _databaseHasTranslationsForViewItems.Value;
    }

    /// <summary>
    /// Gets the V2 screens.
    /// </summary>
    /// <param name="dataSourceName">The data source name.</param>
    /// <returns></returns>
    ICoreObjectList<ILegacyScreen> IViewUpdaterDataAccess.GetV2ScreensLegacyQuery( string dataSourceName )
    {
      // Unlike GetV2Screens, this reads every rmscreen row with no editor version filter and no
      // ordering. Screens of any version are wrapped as legacy screens.
      Guard.StringIsNotNullOrWhitespace( dataSourceName, nameof( dataSourceName ) );

      CoreObjectList<ILegacyScreen> retList = new CoreObjectList<ILegacyScreen>();
      DatabaseContext context = GetNewDatabaseContext( dataSourceName );
      var results = context.Execute( _getRmScreenQuery );
      var helper = _helperObjectFactory;

      foreach ( var obj in results )
      {
        var tempScreen = helper.CreateLegacyScreen( dataSourceName, obj.GetDataObject<rmscreen>() );
        retList.Add( tempScreen );
      }

      return retList;
    }

    /// <summary>
    /// Gets the V2 screens.
    /// </summary>
    /// <param name="dataSourceName">The data source name.</param>
    /// <returns></returns>
    IList<ILegacyScreen> IViewUpdaterDataAccess.GetV2Screens( string dataSourceName )
    {
      Guard.StringIsNotNullOrWhitespace( dataSourceName, nameof( dataSourceName ) );

      DatabaseContext context = GetNewDatabaseContext( dataSourceName );
      // Filters on editor version 2 and keeps the SCREENID order of the query. ToList creates all
      // the screens now, so the caller gets a filled list rather than a deferred query.
      List<ILegacyScreen> retList = context.Execute( _getLegacyScreensByVersion, 2L )
        .Select( o => _helperObjectFactory.CreateLegacyScreen( dataSourceName, o.GetDataObject<rmscreen>() ) ).ToList();
      return retList;
    }

    /// <summary>
    /// Gets the V3 screens.
    /// </summary>
    /// <param name="dataSourceName">The data source name.</param>
    /// <returns></returns>
    IReadOnlyList<IV3Component> IViewUpdaterDataAccess.GetV3Screens( string dataSourceName )
    {
      Guard.StringIsNotNullOrWhitespace( dataSourceName, nameof( dataSourceName ) );

      // V3 screens are profile-screen components, returned with their properties, styles and
      // scripts already attached.
      return retrieveComponentListForType( dataSourceName, ComponentType.ProfileScreen );
    }

    /// <summary>
    /// Gets the V2 client scripts for a passed in screen
    /// </summary>
    /// <param name="dataSourceName">The data source name</param>
    /// <param name="screenId">The screen Id</param>
    /// <returns>The v2 Client Scripts</returns>
    ICoreObjectList<IClientScript> IViewUpdaterDataAccess.GetV2ClientScriptsForScreen( string dataSourceName, long screenId )
    {
      // Passes the call straight to the client script provider. dataSourceName is not checked
      // here, unlike in the view variant.
      return _clientScriptProvider.GetClientScriptsForScreen( dataSourceName, screenId );
    }

    /// <summary>
    /// Get all of the active screens
    /// </summary>
    /// <returns>All of the screens</returns>
    IEnumerable<IScreen> IViewUpdaterDataAccess.GetActiveScreens( string dataSourceName )
    {
      Guard.StringIsNotNullOrWhitespace( dataSourceName, nameof( dataSourceName ) );

      DatabaseContext context = GetNewDatabaseContext( dataSourceName );
      CoreObjectList<IScreen> screens = new CoreObjectList<IScreen>();
      var factory = _helperObjectFactory;

      // Profile-screen components come first. Each is turned into its runtime component by the
      // component factory and cast to IScreen, and a factory result that is not an IScreen throws
      // InvalidCastException.
      foreach ( var component in retrieveComponentListForType( dataSourceName, ComponentType.ProfileScreen ) )
      {
        screens.Add( (IScreen)_componentFactory.GetComponent( component ) );
      }

      // Legacy version 2 screens are added next, then version 1 screens, each through
      // AddNewOnlyRange. The Select is deferred, so the screens are created only as
      // AddNewOnlyRange enumerates them.
      IEnumerable<ILegacyScreen> moreScreens = context.Execute( _getLegacyScreensByVersion, 2L )
        .Select( o => factory.CreateLegacyScreen( dataSourceName, o.GetDataObject<rmscreen>() ) );

      screens.AddNewOnlyRange( moreScreens );

      moreScreens = context.Execute( _getLegacyScreensByVersion, 1L )
        .Select( o => factory.CreateLegacyScreen( dataSourceName, o.GetDataObject<rmscreen>() ) );

      screens.AddNewOnlyRange( moreScreens );

      return screens;
    }

    /// <summary>
    /// Gets the V2 views.
    /// </summary>
    /// <param name="dataSourceName">The data source name.</param>
    /// <returns></returns>
    IEnumerable<ILegacyView> IViewUpdaterDataAccess.GetV2Views( string dataSourceName )
    {
      Guard.StringIsNotNullOrWhitespace( dataSourceName, nameof( dataSourceName ) );

      // Row loading is left to the command data access, which is given the rmview type argument
      // and this callback to turn each aggregate row into a legacy view.
      Func<AggregateDataObject, ILegacyView> createFn =
        delegate ( AggregateDataObject aggObj )
        {
          return _helperObjectFactory.CreateLegacyView( dataSourceName, aggObj.GetDataObject<rmview>() );
        };

      return _dBCommandDataAccess.GetDataObjects<ILegacyView, rmview>( dataSourceName, createFn );
    }

    /// <summary>
    /// Gets the V3 views.
    /// </summary>
    /// <param name="dataSourceName">The data source name.</param>
    /// <returns></returns>
    IReadOnlyList<IV3Component> IViewUpdaterDataAccess.GetV3Views( string dataSourceName )
    {
      Guard.StringIsNotNullOrWhitespace( dataSourceName, nameof( dataSourceName ) );

      // V3 views are saved-view components, loaded the same way as V3 screens.
      return retrieveComponentListForType( dataSourceName, ComponentType.SavedView );
    }

    /// <summary>
    /// Gets the V2 client scripts for a passed in view
    /// </summary>
    /// <param name="dataSourceName">The data source name</param>
    /// <param name="viewId">The View Id</param>
    /// <returns>The v2 Client Scripts</returns>
    ICoreObjectList<IClientScript> IViewUpdaterDataAccess.GetV2ClientScriptsForView( string dataSourceName, long viewId )
    {
      Guard.StringIsNotNullOrWhitespace( dataSourceName, nameof( dataSourceName ) );

      return _clientScriptProvider.GetClientScriptsForView( dataSourceName, viewId );
    }

    /// <summary>
    /// Saves out the view, does not save the items.
    /// </summary>
    /// <param name="dataSourceName">The name of the data source that is being acted upon.</param>
    /// <param name="view">The view.</param>
    void IViewUpdaterDataAccess.SaveView( string dataSourceName, ILegacyView view )
    {
      Guard.StringIsNotNullOrWhitespace( dataSourceName, nameof( dataSourceName ) );

      DatabaseContext context = GetNewDatabaseContext( dataSourceName );
      string ext = ".html";

      // LastModified is assigned before the ID check. A view with ID 0 or less gets the new time
      // on the object, but no row is written.
      view.LastModified = GetDatabaseTime( dataSourceName );

      // Only views with a positive ID are updated; this method has no insert path.
      if ( view.ID > 0 )
      {
        // A view without a stylesheet path gets one built from its ID. For example, ID 42 gives
        // "42.html".
        if ( string.IsNullOrEmpty( view.StyleSheetPath ) )
        {
          view.StyleSheetPath = view.ID.ToString() + ext;
        }
        context.Update( view.GetDataObjectCopy() );
      }
    }

    /// <summary>
    /// Get all of the view items for the view
    /// </summary>
    /// <param name="dataSourceName">The data source name.</param>
    /// <param name="viewId">The view id.</param>
    /// <returns>View Items</returns>
    ICoreObjectList<IViewItem> IViewUpdaterDataAccess.GetV2ViewItemsForView( string dataSourceName, long viewId )
    {
      Guard.StringIsNotNullOrWhitespace( dataSourceName, nameof( dataSourceName ) );

      DatabaseContext context = GetNewDatabaseContext( dataSourceName );
      CoreObjectList<IViewItem> items = new CoreObjectList<IViewItem>();

      // Each joined row is passed whole to the helper factory. Rows for which it returns null are
      // dropped, so the list can be shorter than the number of view items in the view.
      foreach ( AggregateDataObject obj in context.Execute( _getViewItemsForView, viewId ) )
      {
        IV2ViewItem item = _helperObjectFactory.GetViewItemFromDataObject( dataSourceName, obj );
        if ( item != null )
        {
          items.Add( item );
        }
      }

      return items;
    }

    /// <summary>
    /// Save a List of View Item Label.  Used when the View Label is incorrectly saved when
    /// saving the View Item
    /// </summary>
    void IViewUpdaterDataAccess.SaveViewItemList( string dataSourceName, IEnumerable<IV2ViewItemLabel> labels )
    {
      Guard.StringIsNotNullOrWhitespace( dataSourceName, nameof( dataSourceName ) );

      // Saving is delegated to the V2 view item data access once the data source name has passed
      // the guard.
      _v2ViewItemDataAccess.SaveViewItemList( dataSourceName, labels );
    }

    /// <summary>
    /// Gets all of the IV2Style for the View Item passed in
    /// </summary>
    /// <param name="dataSourceName">The data source name.</param>
    /// <param name="viewId">The view Id</param>
    /// <returns>List of View Items</returns>
    ICoreObjectList<IV2Style> IViewUpdaterDataAccess.GetV2StylesForView( string dataSourceName, long viewId )
    {
      Guard.StringIsNotNullOrWhitespace( dataSourceName, nameof( dataSourceName ) );

      DatabaseContext context = GetNewDatabaseContext( dataSourceName );
      CoreObjectList<IV2Style> retList = new CoreObjectList<IV2Style>();

      // The VIEWID filter returns styles for all items of the view in one query, rather than one
      // query per item.
      foreach ( var obj in context.Execute( _getAllStylesForView, viewId ) )
      {
        retList.Add( _helperObjectFactory.CreateV2Style( dataSourceName, obj.GetDataObject<rmstyle>() ) );
      }

      return retList;
    }

    /// <summary>
    /// Gets the styles for view item.
    /// </summary>
    /// <param name="dataSourceName">The data source name.</param>
    /// <param name="viewItemId">The view item id.</param>
    /// <returns></returns>
    ICoreObjectList<IV2Style> IViewUpdaterDataAccess.GetStylesForViewItem( string dataSourceName, long viewItemId )
    {
      Guard.StringIsNotNullOrWhitespace( dataSourceName, nameof( dataSourceName ) );

      DatabaseContext context = GetNewDatabaseContext( dataSourceName );
      CoreObjectList<IV2Style> retList = new CoreObjectList<IV2Style>();

      // Returns only the styles joined to this one view item id. An unknown id gives an empty
      // list.
      foreach ( var obj in context.Execute( _getStylesForViewItem, viewItemId ) )
      {
        retList.Add( _helperObjectFactory.CreateV2Style( dataSourceName, obj.GetDataObject<rmstyle>() ) );
      }

      return retList;
    }

    List<rmresourcexresource> IViewUpdaterDataAccess.GetResourceXResources(string dataSourceName, long parentId, ObjectType parentType)
    {
      Guard.StringIsNotNullOrWhitespace( dataSourceName, nameof( dataSourceName ) );

      DatabaseContext context = GetNewDatabaseContext( dataSourceName );
      // Values are passed in the query's placeholder order, parent type then parent id, with the
      // enum cast to long to match the column. ToList runs the query before returning.
      return context.Execute( _getResourceXResourcesQuery, (long) parentType, parentId )
        .Select( o => o.GetDataObject<rmresourcexresource>() ).ToList();
    }

    IAttribute IViewUpdaterDataAccess.GetAttribute( string dataSourceName, long attrId )
    {
      Guard.StringIsNotNullOrWhitespace( dataSourceName, nameof( dataSourceName ) );

      // Uses the provider's non-cached lookup, so each call asks for the attribute again.
      IAttribute attr = _attributeProvider.FromIDNonCache( dataSourceName, attrId );
      return attr;
    }

    IFilter IViewUpdaterDataAccess.GetFilter( string dataSourceName, long filterId )
    {
      Guard.StringIsNotNullOrWhitespace( dataSourceName, nameof( dataSourceName ) );
     
      // The filter lookup is delegated to the filter data access by id.
      var foo = _filterDataAccess.GetFilterByID( dataSourceName, filterId );
     
      return foo;
    }

    /// <summary>
    /// The IResourceDataAccess members all forward to the injected resource data access with the
    /// same arguments and add no checks of their own.
    /// </summary>
    IResource IResourceDataAccess.GetResource( string dataSourceName, long resourceId )
    {
      return _resourceDataAccess.GetResource( dataSourceName, resourceId );
    }

    IResource IResourceDataAccess.GetFromResourceFileName( string dataSourceName, string resourceFileName )
    {
      return _resourceDataAccess.GetFromResourceFileName( dataSourceName, resourceFileName );
    }

    string IResourceDataAccess.GetStyleSheetPath( string dataSourceName )
    {
      return _resourceDataAccess.GetStyleSheetPath( dataSourceName );
    }

    string IResourceDataAccess.GetResourcePath( string dataSourceName )
    {
      return _resourceDataAccess.GetResourcePath( dataSourceName );
    }

    string IResourceDataAccess.GetResourceBackupPath( string dataSourceName )
    {
      return _resourceDataAccess.GetResourceBackupPath( dataSourceName );
    }
    #endregion

    #endregion

    #region Private Members
    /// <summary>
    /// Wraps the rmcomponent part of an aggregate row as a V3 component through the helper factory.
    /// </summary>
    private IV3Component CreateComponent( string dataSourceName, AggregateDataObject aggObj )
    {
      return _helperObjectFactory.CreateV3Component( dataSourceName, aggObj.GetDataObject<rmcomponent>() );
    }

    /// <summary>
    /// Builds the full component list for one type in a fixed order. It loads the components,
    /// indexes them by ID and gives each empty Properties, Styles and Scripts lists, then fills
    /// those lists. The fill steps call Add on these lists, so the empty lists must exist before
    /// any of them runs.
    /// </summary>
    private List<IV3Component> retrieveComponentListForType( string dataSourceName, ComponentType componentType )
    {
      DatabaseContext context = GetNewDatabaseContext( dataSourceName );
      var componentList = new List<IV3Component>();
      // The component type is the single value of the component query.
      componentList.AddRange( context.Execute( _getComponentsByType, componentType ).Select( o => CreateComponent( dataSourceName, o ) ) );

      // Sized to the component count. Dictionary.Add throws ArgumentException if two loaded
      // components share an ID.
      var componentId2Component = new Dictionary<long, IV3Component>( componentList.Count );
      foreach ( var component in componentList )
      {
        componentId2Component.Add( component.ID, component );
        component.Properties = new List<IComponentProp>();
        component.Styles = new List<IComponentStyle>();
        component.Scripts = new List<IComponentScript>();
      }

      // Each fill step fetches data for the whole type at once. One type therefore costs four
      // fetches in total (components, properties, styles and scripts), however many components
      // there are.
      setComponentProps( dataSourceName, componentId2Component, componentType );
      setComponentStyles( dataSourceName, componentId2Component, componentType );
      setComponentScripts( dataSourceName, componentId2Component, componentType );

      return componentList;
    }

    private void setComponentProps( string dataSourceName, Dictionary<long, IV3Component> componentId2Component, ComponentType componentType )
    {
      DatabaseContext context = GetNewDatabaseContext( dataSourceName );
      // One query returns every property of every component of this type.
      var results = context.Execute( _getComponentPropsByType, componentType );
      foreach ( var obj in results )
      {
        //because we are converting to the COF we don't want to use the DataObjectRegistrationClass.CreateDataObject
        var componentProp = _helperObjectFactory.CreateComponentProp( dataSourceName, obj.GetDataObject<rmcomponentprop>() );
        // The dictionary indexer throws KeyNotFoundException for a property whose ComponentID is
        // not among the loaded components.
        componentId2Component[componentProp.ComponentID].Properties.Add( componentProp );
      }
    }

    private void setComponentScripts( string dataSourceName, Dictionary<long, IV3Component> componentId2Component, ComponentType componentType )
    {
      // The script provider returns all scripts for the type, and each is attached to its
      // component by ComponentID.
      foreach ( IComponentScript script in _componentScriptProvider.GetComponentScriptsForComponentType( dataSourceName, componentType ) )
      {
        // A script whose ComponentID is not among the loaded components throws
        // KeyNotFoundException here.
        componentId2Component[script.ComponentID].Scripts.Add( script );
      }
    }

    private void setComponentStyles( string dataSourceName, Dictionary<long, IV3Component> componentId2Component, ComponentType componentType )
    {
      // The style provider takes a sequence of types, so the one type is passed through
      // AsEnumerable.
      foreach ( IComponentStyle style in _componentStyleProvider.GetComponentStylesByTypeList( dataSourceName, componentType.AsEnumerable() ) )
      {
        // A style whose ComponentID is not among the loaded components throws KeyNotFoundException
        // here.
        componentId2Component[style.ComponentID].Styles.Add( style );
      }
    }

    #endregion
  }
}

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Meldanix.Common.Core;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;
using Meldanix.Workflow.Attributes;
using Meldanix.Workflow.DatabaseFlags;
using Meldanix.Workflow.Providers;
using Meldanix.Workflow.Services;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;
using Microsoft.Extensions.DependencyInjection;

namespace Meldanix.Workflow.Core.Data
{
  /// <summary>
  /// Performs data access calls related to <see cref="ILifeCycle"/> and <see cref="ILifeCycleShape"/>
  /// </summary>
  [ExcludeFromUnitTestCodeCoverage( "We cannot abstract away Meldanix.Data" )]
  [DependencyInjected( ServiceLifetime.Singleton, typeof( Meldanix.Workflow.Data.ILifeCycleDataAccess ) )]
  internal class LifeCycleDataAccess : DataAccessBase, Meldanix.Workflow.Data.ILifeCycleDataAccess
  {
    /// <summary>
    /// Creates a new instance of this class
    /// </summary>
    /// <param name="serviceProvider">
    /// The service provider from which to resolve instances of <see cref="ILifeCycle"/>
    /// </param>
    public LifeCycleDataAccess( IServiceProvider serviceProvider )
    {
      Guard.VerifyArgumentNotNull( serviceProvider, nameof( serviceProvider ) );

      _serviceProvider = serviceProvider;

      // The provider and permission service are resolved on first use rather than in the
      // constructor, so this singleton can be built before they are resolvable. PublicationOnly
      // means concurrent first calls may each resolve an instance, but all callers then see the
      // one that was published first.
      _lifeCycleProvider = new Lazy<ILifeCycleProvider>( () => _serviceProvider.GetRequiredService<ILifeCycleProvider>(), LazyThreadSafetyMode.PublicationOnly );
      _permissionService = new Lazy<IPermissionService>( () => _serviceProvider.GetRequiredService<IPermissionService>(), LazyThreadSafetyMode.PublicationOnly );
    }

    /// <summary>
    /// Gets all life cycles in the data source
    /// </summary>
    /// <param name="dataSourceName">
    /// The name of the data source
    /// </param>
    /// <returns>
    /// All life cycles in the data source
    /// </returns>
    public ICoreObjectList<ILifeCycle> GetAllLifeCycles( string dataSourceName )
    {
      Guard.StringIsNotNullOrWhitespace( dataSourceName, nameof( dataSourceName ) );

      DatabaseContext databaseContext = NewDatabaseContext( dataSourceName );
      CoreObjectList<ILifeCycle> lifeCycles = new CoreObjectList<ILifeCycle>();

      foreach( lifecycle lifeCycleDO in databaseContext.Execute( _getAllLifeCyclesQuery ).Select( o => o.GetDataObject<lifecycle>() ) )
      {
        // The Unity flag decides which implementation is built. Every row becomes exactly one life
        // cycle, so the list keeps the query's ordering by name.
        if( FlagUtility.IsFlagSet( lifeCycleDO.flags, LifeCycleFlags.Unity ) )
        {
          lifeCycles.Add( ActivatorUtilities.CreateInstance<UnityLifeCycle>( _serviceProvider, dataSourceName, lifeCycleDO ) );
        }
        else
        {
          lifeCycles.Add( ActivatorUtilities.CreateInstance<LegacyLifeCycle>( _serviceProvider, dataSourceName, lifeCycleDO ) );
        }
      }

      return lifeCycles;
    }

    /// <summary>
    /// Gets all life cycle shapes in the data source
    /// </summary>
    /// <param name="dataSourceName">
    /// The name of the data source
    /// </param>
    /// <returns>
    /// All life cycle shapes in the data source
    /// </returns>
    public IDictionary<long, ICoreObjectList<ILifeCycleShape>> GetAllLifeCycleShapes( string dataSourceName )
    {
      Guard.StringIsNotNullOrWhitespace( dataSourceName, nameof( dataSourceName ) );

      DatabaseContext databaseContext = NewDatabaseContext( dataSourceName );
      List<ILifeCycleShape> lifeCycles = new List<ILifeCycleShape>();

      foreach( lifecycleshape lifeCycleShapeDO in databaseContext.Execute( _getAllLifeCycleShapes ).Select( o => o.GetDataObject<lifecycleshape>() ) )
      {
        lifeCycles.Add( new LifeCycleShape( dataSourceName, lifeCycleShapeDO ) );
      }

      // Shapes are keyed by life cycle id. A life cycle with no shapes has no entry, so callers
      // must handle a missing key and not expect an empty list.
      return lifeCycles.GroupBy( o => o.LifeCycleID ).ToDictionary( o => o.Key, o => (ICoreObjectList<ILifeCycleShape>)new CoreObjectList<ILifeCycleShape>( o.ToList() ) );
    }

    /// <summary>
    /// Gets all graphical styles in the data source
    /// </summary>
    /// <param name="dataSourceName">
    /// The name of the data source
    /// </param>
    /// <returns>
    /// All graphical styles in the data source
    /// </returns>
    public IDictionary<Tuple<IDType, long>, ICoreObjectList<IGraphicalStyle>> GetAllGraphicalStyles( string dataSourceName )
    {
      Guard.StringIsNotNullOrWhitespace( dataSourceName, nameof( dataSourceName ) );

      DatabaseContext databaseContext = NewDatabaseContext( dataSourceName );
      List<IGraphicalStyle> graphicalStyles = new List<IGraphicalStyle>();

      foreach( wfgfxstyle graphicalStyleDO in databaseContext.Execute( _getAllGraphicalStyles ).Select( o => o.GetDataObject<wfgfxstyle>() ) )
      {
        graphicalStyles.Add( new GraphicalStyle( dataSourceName, graphicalStyleDO ) );
      }

      // Styles are keyed by the pair of scope type and scope. Tuple compares by value, so lookups
      // with a newly created tuple find matching entries. A scope with no styles has no key.
      return graphicalStyles.GroupBy( o => Tuple.Create( o.ScopeType, o.Scope ) ).ToDictionary( o => o.Key, o => (ICoreObjectList<IGraphicalStyle>)new CoreObjectList<IGraphicalStyle>( o.ToList() ) );
    }

    /// <summary>
    /// Gets a mapping of Legacy Life Cycle ids to their associated item types (stored in ITEMTYPELC table)
    /// </summary>
    /// <param name="dataSourceName">The name of the data source</param>
    public IReadOnlyDictionary<long, LifeCycleAssociatedItemType[]> GetLegacyLifeCycleIdToAssociatedItemTypes( string dataSourceName )
    {
      Guard.StringIsNotNullOrWhitespace( dataSourceName, nameof( dataSourceName ) );

      DatabaseContext databaseContext = NewDatabaseContext( dataSourceName );
      Dictionary<long, LifeCycleAssociatedItemType[]> lifeCycleIdToItemTypes = new Dictionary<long, LifeCycleAssociatedItemType[]>();

      // Rows are grouped by life cycle number, so each key is added to the dictionary only once
      // and Add cannot throw for a duplicate key. A life cycle with no rows gets no entry.
      foreach( IGrouping<long, itemtypelc> docTypeToLifeCycle in databaseContext.Execute( _getDocumentTypesAssociatedWithLifeCyclesQuery ).Select( o => o.GetDataObject<itemtypelc>() ).GroupBy( o => o.lcnum ) )
      {
        List<LifeCycleAssociatedItemType> lifeCycleAssociatedItemTypes = new List<LifeCycleAssociatedItemType>();

        foreach( itemtypelc itemtypelc in docTypeToLifeCycle )
        {
          // This table has no flags column in the query, so every associated item type gets flags
          // of 0.
          lifeCycleAssociatedItemTypes.Add( new LifeCycleAssociatedItemType( docTypeToLifeCycle.Key, itemtypelc.itemtypenum, 0 ) );
        }

        lifeCycleIdToItemTypes.Add( docTypeToLifeCycle.Key, lifeCycleAssociatedItemTypes.ToArray() );
      }

      return lifeCycleIdToItemTypes;
    }

    /// <summary>
    /// Gets a mapping of Unity Life Cycle ids to their associated item types (stored in DOCTYPELC table)
    /// </summary>
    /// <param name="dataSourceName">The name of the data source</param>
    public IReadOnlyDictionary<long, LifeCycleAssociatedItemType[]> GetUnityLifeCycleIdToAssociatedItemTypes( string dataSourceName )
    {
      Guard.StringIsNotNullOrWhitespace( dataSourceName, nameof( dataSourceName ) );

      DatabaseContext databaseContext = NewDatabaseContext( dataSourceName );
      Dictionary<long, LifeCycleAssociatedItemType[]> lifeCycleIdToItemTypes = new Dictionary<long, LifeCycleAssociatedItemType[]>();

      foreach( IGrouping<long, workitemtypelc> itemTypeToLifeCycle in databaseContext.Execute( _getItemTypesAssociatedWithLifeCyclesQuery ).Select( o => o.GetDataObject<workitemtypelc>() ).GroupBy( o => o.lcnum ) )
      {
        List<LifeCycleAssociatedItemType> lifeCycleAssociatedItemTypes = new List<LifeCycleAssociatedItemType>();

        foreach( workitemtypelc workitemtypelc in itemTypeToLifeCycle )
        {
          // Unlike the legacy mapping, the flags stored on each row are passed through.
          lifeCycleAssociatedItemTypes.Add( new LifeCycleAssociatedItemType( itemTypeToLifeCycle.Key, workitemtypelc.itemtypenum, workitemtypelc.flags ) );
        }

        lifeCycleIdToItemTypes.Add( itemTypeToLifeCycle.Key, lifeCycleAssociatedItemTypes.ToArray() );
      }

      return lifeCycleIdToItemTypes;
    }

    /// <summary>
    /// Gets all life cycles in the data source that the given session's user can use
    /// </summary>
    /// <param name="session">
    /// The session
    /// </param>
    /// <returns>
    /// All life cycles in the data source that the given session's user can use
    /// </returns>
    public ICoreObjectList<ILifeCycle> GetAllLifeCyclesForSession( ISession session )
    {
      Guard.VerifyArgumentNotNull( session, nameof( session ) );

      // Both the workflow-client access check and the per-life-cycle access check are switched off
      // in the options, so only the remaining checks in the permission service apply.
      PermissionOptions options = new PermissionOptions
      {
        IncludeCheckForUserAccessToWorkflowClient = false,
        IncludeCheckForUserAccessToLifeCycle = false
      };

      CoreObjectList<ILifeCycle> lifeCycles = new CoreObjectList<ILifeCycle>();
      DatabaseContext databaseContext = NewDatabaseContext( session.DataSourceName );

      // The query keeps the life cycles reachable through any user group the user belongs to.
      // Distinct collapses duplicates when the user reaches the same life cycle through several
      // groups, and the results arrive ordered by life cycle name.
      foreach( AggregateDataObject lifeCycleAggregateDO in databaseContext.Execute( _getLifecycleIDsForUserQuery, session.User.ID ) )
      {
        lifecycle lifeCycleDO = lifeCycleAggregateDO.GetDataObject<lifecycle>();

        var lifeCycleData = _lifeCycleProvider.Value.GetLifeCycle( session.DataSourceName, lifeCycleDO.lcnum );
        // A life cycle is returned only if the provider knows it, it is enabled, it is designed
        // for Core, and the permission service allows it in the client. Rows that fail any test
        // are skipped silently, so the result can be empty even when the query returns rows.
        if( lifeCycleData !=  null 
          && !lifeCycleData.IsDisabled 
          && lifeCycleData.IsDesignedForCore 
          && _permissionService.Value.CanUseLifeCycleInClient( session, lifeCycleData.ID, options ) )
        {
          lifeCycles.Add( lifeCycleData );
        }
      }

      return lifeCycles;
    }

    private static readonly IQuery _getAllLifeCyclesQuery =
      Select.From<lifecycle>()
            .OrderAscendingBy.Column( lifecycle.Columns.LIFECYCLENAME )
            .EndQuery;

    private static readonly IQuery _getAllLifeCycleShapes =
      Select.From<lifecycleshape>()
             .EndQuery;

    private static readonly IQuery _getAllGraphicalStyles =
      Select.From<wfgfxstyle>()
             .EndQuery;

    /// <summary>
    /// Only the two columns read below are selected. Any field read from the data object beyond
    /// these would not be loaded.
    /// </summary>
    private static readonly IQuery _getDocumentTypesAssociatedWithLifeCyclesQuery =
      Select.Columns( new[] { itemtypelc.Columns.LCNUM, itemtypelc.Columns.ITEMTYPENUM } ).From<itemtypelc>()
            .EndQuery;

    /// <summary>
    /// Flags is selected here because the Unity mapping passes it through, and the legacy query
    /// does not select it.
    /// </summary>
    private static readonly IQuery _getItemTypesAssociatedWithLifeCyclesQuery =
      Select.Columns( new[] { workitemtypelc.Columns.LCNUM, workitemtypelc.Columns.ITEMTYPENUM, workitemtypelc.Columns.FLAGS } ).From<workitemtypelc>()
            .EndQuery;

    /// <summary>
    /// The single Value placeholder takes the user id passed to Execute.
    /// </summary>
    private static IQuery _getLifecycleIDsForUserQuery =
      Select.Distinct.Columns( lifecycle.Columns.LCNUM, lifecycle.Columns.LIFECYCLENAME )
            .From<lifecycle>()
            .InnerJoin<userglc>()
              .On.Column( userglc.Columns.LCNUM ).Equals.Column( lifecycle.Columns.LCNUM )
            .InnerJoin<userxusergroup>()
              .On.Column( userxusergroup.Columns.USERGROUPNUM ).Equals.Column( userglc.Columns.USERGROUPNUM )
            .Where.Column( userxusergroup.Columns.USERNUM ).Equals.Value
            .OrderAscendingBy.Column( lifecycle.Columns.LIFECYCLENAME )
            .EndQuery;

    private readonly IServiceProvider _serviceProvider;
    private readonly Lazy<ILifeCycleProvider> _lifeCycleProvider;
    private readonly Lazy<IPermissionService> _permissionService;
  }
}

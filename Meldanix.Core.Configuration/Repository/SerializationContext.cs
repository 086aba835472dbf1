using Meldanix.Common.Core;
using Meldanix.Common.Core.Repository;
using Meldanix.Core.Configuration.Repository.Data;
using Meldanix.Core.Configuration.Repository.WorkView;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using System;
using System.Collections.Generic;

namespace Meldanix.Core.Configuration.Repository
{
   /// <summary>
   /// Class used to create a context for handling server configuration serialization/deserialization.
   /// Used to hold data access objects and what nots
   /// </summary>
   public class SerializationContext
   {
      public enum CacheKey
      {
         ActionProperties = 0,
         RuleProperties = 1,
         ActionxKeywordTypeList = 2,
         RulexKeywordTypeList = 3,
         PortfolioRelations = 4,
         PortfolioRelationMappings = 5,
      }

      #region Cache
      private Cache _cache = new Cache();
      public Cache Cache
      {
         get
         {
            return _cache;
         }
      }
      #endregion

      #region Docs Data
      /// <summary>
      /// Keyed by a data object type and a column name, then by a long value, giving the data
      /// objects that share that value. Only the shown declaration touches it, so what fills it
      /// lies beyond these lines.
      /// </summary>
      internal Dictionary<Tuple<Type, string>, Dictionary<long, List<DataObject>>> _dataTypeColName2Map = new Dictionary<Tuple<Type, string>, Dictionary<long, List<DataObject>>>();
      #endregion
      public bool IncludeRelationships
      {
         get;
         set;
      }
      public SerializationContext(Session session)
         : this(session.DataSourceName)
      { }
      /// <summary>
      /// Registers the repository data access under its own type so that GetDataAccess returns this
      /// same instance rather than building a second one.
      /// </summary>
      public SerializationContext(string dataSourceName)
      {
         _repositoryDataAccess = new RepositoryDataAccess(dataSourceName);
         _type2DataAccess.Add(typeof(RepositoryDataAccess), _repositoryDataAccess);
         IncludeRelationships = true;
      }

      /// <summary>
      /// Same as the data source constructor, but the repository data access is bound to the given
      /// transaction, and every data access built later joins it.
      /// </summary>
      public SerializationContext(TransactionScope transaction)
      {
         _repositoryDataAccess = new RepositoryDataAccess(transaction);
         _type2DataAccess.Add(typeof(RepositoryDataAccess), _repositoryDataAccess);
         IncludeRelationships = true;
      }

      /// <summary>
      /// Get a data access instance
      /// </summary>
      /// <typeparam name="Tdataaccess">Type of data access to get.</typeparam>
      /// <returns>Requested data access instance or an instance of  the first one built.</returns>
      public Tdataaccess GetDataAccess<Tdataaccess>() where Tdataaccess : DataAccessBase
      {
         // Each data access type is built once per context and then reused from the map. A second
         // request for the same type returns the cached instance.
         DataAccessBase rval;
         if (!_type2DataAccess.TryGetValue(typeof(Tdataaccess), out rval))
         {
            // The constructor chosen by reflection depends on the transaction. With none, the type
            // needs a constructor taking the repository data access. Otherwise it also needs one
            // taking the transaction, or CreateInstance throws.
            if (_repositoryDataAccess.Transaction == null)
            {
               rval = (DataAccessBase)Activator.CreateInstance(typeof(Tdataaccess), _repositoryDataAccess);
            }
            else
            {
               rval = (DataAccessBase)Activator.CreateInstance(typeof(Tdataaccess), _repositoryDataAccess, _repositoryDataAccess.Transaction);
            }
            _type2DataAccess.Add(typeof(Tdataaccess), rval);
         }
         // Types that share the cached entry are cast with "as", so a mismatched entry gives null
         // instead of throwing.
         return rval as Tdataaccess;
      }
      /// <summary>
      /// This is a Dictionary of LIST of items and their valid id's. If a type is present then
      /// only serialize things of that type with thier id in the ID list    
      /// </summary>
      private Dictionary<RepositoryItemType, HashSet<long>> _onlySerializeIdList = new Dictionary<RepositoryItemType, HashSet<long>>();
      /// <summary>
      /// Calls add up: IDs merge into the set for that item type, and duplicates collapse. An empty
      /// list still creates the entry, so the type ends up restricted to no IDs at all.
      /// </summary>
      public void RestrictItemTypeToOnlyIDs(RepositoryItemType itemType, IEnumerable<long> idList)
      {
         HashSet<long> ids;
         if (!_onlySerializeIdList.TryGetValue(itemType, out ids))
         {
            ids = new HashSet<long>();
            _onlySerializeIdList.Add(itemType, ids);
         }
         ids.AddRange(idList);
      }

      /// <summary>
      /// True only when RestrictItemTypeToOnlyIDs has been called for the type. The list may then
      /// be empty, which means nothing of that type qualifies.
      /// </summary>
      public bool TryGetRestrictToIdList(RepositoryItemType itemType, out IEnumerable<long> idList)
      {
         HashSet<long> ids;
         if (_onlySerializeIdList.TryGetValue(itemType, out ids))
         {
            idList = ids;
            return true;
         }
         idList = null;
         return false;
      }

      private Dictionary<Type, DataAccessBase> _type2DataAccess = new Dictionary<Type, DataAccessBase>();

      private RepositoryDataAccess _repositoryDataAccess;

   }
}

#region Using Directives

using Meldanix.Common.Core.Keywords;
using Meldanix.Core.Data;
using Meldanix.Data.Legacy;
using Meldanix.Keywords;
using FenteLor;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

#endregion

namespace Meldanix.Core
{
    #region Public Classes

    /// <summary>
    /// Multiple key sets allow a document type to have more than one keyword set associated with it.
    /// You can only set the value of one keyword set at a time. Once set, that particular keyword
    /// set has a CascadingDataSet keyword type that matches the available values for the level
    /// that the keyword set is at.
    /// </summary>
    public class CascadingDataSet : DataObjectContainer<multikeywordset>
    {
        #region Private Fields

        private readonly List<DocumentType> _docTypes;
        private readonly List<CdsKeywordTypeInfo> _kwTypes;
        private readonly List<FolderType> _flTypes;
        private string _dsname;

        #endregion

        /// <summary>
        /// Builds the set from three pre-grouped query results. kwList holds one row per level;
        /// dtList and ftList hold one row per document type or folder type that uses the set. The
        /// set's own header record is taken from the first keyword row.
        /// </summary>
        internal CascadingDataSet(string dsname, IEnumerable<Meldanix.Data.StaticQuery.AggregateDataObject> kwList,
                                  IEnumerable<Meldanix.Data.StaticQuery.AggregateDataObject> dtList,
                                  IEnumerable<Meldanix.Data.StaticQuery.AggregateDataObject> ftList)
        {
            _dsname = dsname;

            _kwTypes = new List<CdsKeywordTypeInfo>();
            _docTypes = new List<DocumentType>();
            _flTypes = new List<FolderType>();

            Meldanix.Data.StaticQuery.AggregateDataObject kwMku;
            // With an empty kwList no header record is assigned, so ID and Name would read from an
            // unset data object; callers are expected to pass at least one level row.
            if ((kwMku = kwList.FirstOrDefault()) != null)
            {
                dataObject = kwMku.GetDataObject<multikeywordset>(null);
            }

            // Levels are added in the order kwList yields them, and GetKeywordTypeInfoAtLevel
            // indexes this list by position, so that order has to match the level sequence.
            foreach (Meldanix.Data.StaticQuery.AggregateDataObject kwSet in kwList)
            {
                mulkeysetkeytype mt = kwSet.GetDataObject<mulkeysetkeytype>(null);
                // Find can return null for a keyword type number unknown to the data source; the
                // null is stored and would surface later when KeywordType is read.
                _kwTypes.Add(new CdsKeywordTypeInfo(KeywordType.GetKeywordTypes(dsname).Find(mt.keytypenum), mt));
            }

            foreach (Meldanix.Data.StaticQuery.AggregateDataObject dtSet in dtList)
            {
                doctypexmultikey dtmku = dtSet.GetDataObject<doctypexmultikey>(null);
                // A document type number not found in the data source adds a null entry here
                // rather than being skipped.
                _docTypes.Add(DocumentType.GetDocumentTypes(dsname).Find(dtmku.itemtypenum));
            }

            foreach (Meldanix.Data.StaticQuery.AggregateDataObject ftSet in ftList)
            {
                foldtypexmultikey ftmku = ftSet.GetDataObject<foldtypexmultikey>(null);
                _flTypes.Add(FolderType.GetFolderTypes(dsname).Find(ftmku.foldertypenum));
            }
        }

        #region Public Methods
        
        /// <inheritdoc />
        public bool Supports(ICascadingDataSetSupported icds)
        {
            // Membership uses List.Contains, which compares with the types' own equality, so the
            // instances passed in have to compare equal to the cached ones returned by
            // GetDocumentTypes and GetFolderTypes.
            if (icds is FolderType)
            {
                return _flTypes.Contains(icds as FolderType);
            }
            else if (icds is DocumentType)
            {
                return _docTypes.Contains(icds as DocumentType);
            }

            // Any other ICascadingDataSetSupported implementation is rejected instead of being
            // reported as unsupported, so a new supporter type needs its own branch here.
            throw new NotSupportedException("The object of type " + icds.GetType().FullName + " is currently not implemented for support by cascading data sets.");
        }
        
        #endregion

        #region Public Properties

        /// <summary>
        /// Gets the cascading data set's ID.
        /// </summary>
        /// <value>
        /// The ID.
        /// </value>
        public long ID
        {
            get { return dataObject.keysettablenum; }
        }
        
        /// <summary>
        /// Gets the multi key set's name.
        /// </summary>
        /// <value>
        /// The name.
        /// </value>
        public string Name
        {
            get { return dataObject.keysetname; }
        }
        
        /// <summary>
        /// Gets the document types which use this multiple key set.
        /// </summary>
        /// <value>
        /// The document types.
        /// </value>
        public IEnumerable<DocumentType> DocumentTypes
        {
            get { return _docTypes; }
        }

        /// <summary>
        /// Gets the keyword type info.
        /// </summary>
        /// <value>
        /// The keyword type info.
        /// </value>
        public IEnumerable<CdsKeywordTypeInfo> KeywordTypeInfo
        {
            get { return _kwTypes; }
        }

        /// <summary>
        /// Gets the specified folder types which use this cascading data set.
        /// </summary>
        /// <value>
        /// The folder types.
        /// </value>
        public IEnumerable<FolderType> FolderTypes
        {
            get { return _flTypes; }
        }


        #endregion

        #region Public Methods

        /// <summary>
        /// Get the keyword type information for the specified level.
        /// </summary>
        /// <returns></returns>
        /// <param name="l">The level to retrieve the keyword type information for.</param>
        /// <exception cref="T:System.ArgumentOutOfRangeException">A <see cref="T:System.ArgumentException"/> is thrown if the level specified is not defined for this cascading data set.</exception>
        public CdsKeywordTypeInfo GetKeywordTypeInfoAtLevel(int l)
        {
            // Levels are zero-based positions in the level list, not the seqnum values stored on
            // each level. For a set with 3 levels, 0 to 2 are valid and 3 throws.
            if (l < 0 || l >= _kwTypes.Count)
            {
                throw new System.ArgumentOutOfRangeException(string.Format("The specified level is out of the range of allowed values for the cascading data set with ID {0}.", ID));
            }

            return _kwTypes[l];
        }

        /// <summary>
        /// Navigate the cascading data set in order to find the ID of the unique data route. The root ID is the node value at index 0 within the values list.
        /// Extrapolate fine grained values to unique IDs.
        /// </summary>
        /// <returns></returns>
        /// <param name="values">The list of nodes to traverse -- a list of values</param>
        /// <param name="session">An active session</param>
        public long? NavigateToNode(Session session, List<string> values)
        {
            // A null values list is not checked and throws when Count is read.
            if (session == null)
            {
                throw new ArgumentException("Invalid session specified");
            }

            // An empty path yields node 0 rather than null, so callers can treat 0 as "no node
            // selected".
            if (values.Count == 0)
            {
                // This is not an error, a user can specify zero
                return 0;
            }

            // This overload builds the data access from the session itself, while the methods
            // below pass only its data source name.
            CascadingDataSetDataAccess cdsDa = new CascadingDataSetDataAccess(session);
            return cdsDa.NavigateNodes(ID, values);
        }

        /// <summary>
        /// Gets nodes for children of the specified parent.
        /// </summary>
        /// <returns></returns>
        /// <param name="session">The active session to use to retrieve the data.</param>
        /// <param name="parentId">The node ID whose children to retrieve.</param>
        /// <param name="filter">Partial match a keyword must have in order to be included in the resultset</param>
        /// <exception cref="T:System.ArgumentException">A <see cref="T:System.ArgumentException"/> is thrown if the specified session is not valid.</exception>
        public CascadingDataSetNodes GetChildrenOfParent(Session session, long parentId, Keyword filter)
        {
            if (session == null)
            {
                throw new ArgumentException("Invalid session specified");
            }

            CascadingDataSetDataAccess cdsDa = new CascadingDataSetDataAccess(session.DataSourceName);
            // The filter is passed as its normalized string, so a null Keyword throws here; there
            // is no way to ask for unfiltered children through this overload.
            return cdsDa.GetDataNodes(session, this, parentId, filter.NormalizedString);
        }

        /// <summary>
        /// Returns the entire cascading data set as a resultset. This collection is potentially large.
        /// </summary>
        /// <returns></returns>
        /// <param name="session">The session to use to retrieve the data.</param>
        /// <exception cref="T:System.ArgumentException">A <see cref="T:System.ArgumentException"/> is thrown if the specified session is null.</exception>
        public CascadingDataSetNodes ExpandData(Session session)
        {
            if (session == null)
            {
                throw new ArgumentException("Invalid session specified");
            }

            CascadingDataSetDataAccess cdsDa = new CascadingDataSetDataAccess(session.DataSourceName);
            return cdsDa.GetDataNodes(session, this);
        }

        #endregion

        #region Static Methods

        /// <summary>
        /// Gets the cascading data sets common to all of the specified document types.
        /// </summary>
        /// <returns></returns>
        /// <param name="docTypes">The document types.</param>
        public static CascadingDataSetInfoList ForDocumentTypes(IEnumerable<DocumentType> docTypes)
        {
            // Only a null collection throws. An empty collection reaches ForConfigTypes and gives
            // an empty list, because the intersection there has no inputs.
            if (docTypes == null)
            {
                throw new ArgumentNullException(nameof(docTypes), "Empty document type collection. Unable to find common cascading data sets.");
            }
            return ForConfigTypes(docTypes);
        }

        /// <summary>
        /// Gets the cascading data sets common to all of the specified folder types.
        /// </summary>
        /// <returns></returns>
        /// <param name="foldTypes">The folder types.</param>
        public static CascadingDataSetInfoList ForFolderTypes(IEnumerable<FolderType> foldTypes)
        {
            if (foldTypes == null)
            {
                throw new ArgumentNullException(nameof(foldTypes), "Empty document type collection. Unable to find common cascading data sets.");
            }
            return ForConfigTypes(foldTypes);
        }

        /// <summary>
        /// Returns the sets supported by every type in the collection. Each type contributes its
        /// own view of a set, possibly with fewer usable levels, and the shortest view of each
        /// common set is kept.
        /// </summary>
        private static CascadingDataSetInfoList ForConfigTypes<T>(IEnumerable<T> types) where T : ICascadingDataSetSupported
        {
            CascadingDataSetInfoList lst = new CascadingDataSetInfoList();
            List<IEnumerable<CascadingDataSetInfo>> cascdList = new List<IEnumerable<CascadingDataSetInfo>>();
            foreach (T type in types)
            {
                IEnumerable<CascadingDataSetInfo> info = type.CascadingDataSetInfos;

                // One type with no sets makes the intersection empty, so the loop exits early and
                // leaves the other types unread.
                if (info.Count() == 0)
                {
                    // Empty results. A cascading data set must support all object types.
                    return lst;
                }
                else
                {
                    cascdList.Add(info);
                }
            }

            // CdsComparer matches views by their CascadingDataSet alone, so this lambda decides
            // which view survives. For example, if one type can use 3 levels of a set and another
            // only 2, the 2-level view is kept because it is valid for both; on a tie the first is
            // kept.
            var intDs = EnumerableUtils.Intersection(cascdList, new CdsComparer(),
                (c1, c2) =>
                {
                    // Find the data set with the least number of keyword types
                    return c1.KeywordTypeInfo.Count <= c2.KeywordTypeInfo.Count ? c1 : c2;
                });

            lst.AddRange(intDs);

            return lst;
        }

        /// <summary>
        /// Gets the cascading data sets supported by the specified document type.
        /// </summary>
        /// <returns></returns>
        /// <param name="type">The document type.</param>
        public static IEnumerable<CascadingDataSetInfo> ForDocumentType(DocumentType type)
        {
            if (type == null)
            {
                throw new ArgumentNullException("Document type can not be null.");
            }
            return ForConfigType(type);
        }

        /// <summary>
        /// Gets the cascading data sets supported by the specified folder type.
        /// </summary>
        /// <returns></returns>
        /// <param name="type">The folder type.</param>
        public static IEnumerable<CascadingDataSetInfo> ForFolderType(FolderType type)
        {
            if (type == null)
            {
                throw new ArgumentNullException("Folder type can not be null.");
            }
            return ForConfigType(type);
        }

        /// <summary>
        /// Iterator method: nothing is checked or loaded until the caller enumerates, and every
        /// enumeration runs the whole pass again against the cached set list.
        /// </summary>
        private static IEnumerable<CascadingDataSetInfo> ForConfigType<T>(T type) where T : ICascadingDataSetSupported, IKeywordTypeContainer, IDatasourceState
        {
            foreach (CascadingDataSet cds in GetCascadingDataSets(type.DataSourceName))
            {
                if (cds.Supports(type))
                {
                    List<CdsKeywordTypeInfo> cdsInfo = new List<CdsKeywordTypeInfo>();

                    /* First, we have to decrement through the set of available keyword types
                     * within the keyword set. The keyword types at each level at the head of the set are
                     * implied. I.e., If I only specify that I will use a cascading data set with 2 levels lower
                     * than the available level count, when I select a keyword for either one of those levels,
                     * all levels above the head level count must be populated if they aren't already provided
                     * with their implied values. */

                    foreach (CdsKeywordTypeInfo info in cds.KeywordTypeInfo)
                    {
                        // Levels are taken from the top only while each keyword type belongs to
                        // the type. The first level it lacks ends the prefix, and deeper levels
                        // are dropped even if the type has them. For example, with levels A, B, C
                        // and a type holding A and C, only A is usable.
                        if (!((KeywordTypeList)type.KeywordTypes).Contains(info.KeywordType))
                        {
                            // We were provided with a malformed keyword type set. Levels all would cause a
                            // keyword type not in the set to be required in the set AFTERWARDS
                            break;
                        }

                        cdsInfo.Add(info);
                    }

                    // Do not break this logic into more than one function call so that the sequence
                    // just generated does not get discarded and a separate request to get the result
                    // is not necessary.
                    yield return new CascadingDataSetInfo() { CascadingDataSet = cds, KeywordTypeInfo = cdsInfo };
                }
            }
        }

        #region GetCascadingDataSet(s)

        /// <summary>
        /// Gets the cascading data sets defined for a given data source.
        /// </summary>
        /// <returns></returns>
        /// <param name="dsname">The name of the data source.</param>
        public static CascadingDataSets GetCascadingDataSets(string dsname)
        {
            // The list is loaded once per data source and then served from the cache under
            // CascadingDataSets, so later lookups return the same instances.
            return CoreUtility.GetDatasourceCollection<CascadingDataSets>(dsname,
                (ds) => { return new CascadingDataSetDataAccess(ds).GetCascadingDataSets(); },
                CacheKey.CascadingDataSets);
        }

        /// <summary>
        /// Gets the cascading data set on the specified datasource with the specified ID.
        /// </summary>
        /// <returns></returns>
        /// <param name="dsname">The name of the data source.</param>
        /// <param name="id">The ID of the cascading data set.</param>
        public static CascadingDataSet GetCascadingDataSet(string dsname, long id)
        {
            return GetCascadingDataSets(dsname).Find(id);
        }

        #endregion

        #endregion
    }

    /// <summary>
    /// Class that represents a cascading data set node.
    /// </summary>
    public class CascadingDataSetNode : DataObjectContainer<multidataset>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CascadingDataSetNode"/> class.
        /// </summary>
        public CascadingDataSetNode()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CascadingDataSetNode"/> class.
        /// </summary>
        /// <param name="mds">The mds.</param>
        public CascadingDataSetNode(multidataset mds)
            : base(mds)
        { }

        /// <summary>
        /// Gets a value indicating whether this instance is root.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is root; otherwise, <c>false</c>.
        /// </value>
        public bool IsRoot
        {
            get;
            set;
        }

        /// <summary>
        /// Gets the ID.
        /// </summary>
        /// <value>
        /// The ID.
        /// </value>
        public long ID
        {
            get { return dataObject.multikeysetnum; }
        }

        /// <summary>
        /// Gets the parent id.
        /// </summary>
        /// <value>
        /// The parent id.
        /// </value>
        public long ParentId
        {
            get
            {
                return dataObject.parentnum;
            }
        }

        /// <summary>
        /// Gets the level.
        /// </summary>
        /// <value>
        /// The level.
        /// </value>
        public long Level
        {
            get
            {
                return dataObject.dslevel;
            }
        }

        /// <summary>
        /// Gets the keyword.
        /// </summary>
        /// <value>
        /// The keyword.
        /// </value>
        public Keyword Keyword
        {
            get;
            internal set;
        }
    }

    /// <summary>
    /// This class represents a set of keyword records returned from a cascading data set.
    /// </summary>
    public class CascadingDataSetNodes : DataObjectList<CascadingDataSetNode>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CascadingDataSetNodes"/> class.
        /// </summary>
        public CascadingDataSetNodes()
        {
        }
    }

    /// <summary>
    /// Class that represents a cascading data set information component.
    /// This object is returned from the document type and folder type objects for the cascading data sets supported by those objects.
    /// It is an abstraction of the keyword type information and cascading data set concepts so that all sets of
    /// related information can be retrieved in one shot.
    /// 
    /// If you have no interest in the keyword type level set, ignore this component entirely and just use the CascadingDataSet object on this object
    /// for your cascading data set needs.
    /// </summary>
    public class CascadingDataSetInfo
    {
        /// <summary>
        /// Gets or sets the keyword type information for the cascading data set.
        /// </summary>
        /// <value>
        /// The keyword type info.
        /// </value>
        public IList<CdsKeywordTypeInfo> KeywordTypeInfo
        {
            get;
            internal set;
        }

        /// <summary>
        /// Gets or sets the cascading data set that is defined in the system.
        /// </summary>
        /// <value>
        /// The cascading data set that is defined in the system.
        /// </value>
        public CascadingDataSet CascadingDataSet
        {
            get;
            internal set;
        }

        /// <summary>
        /// Navigate the cascading data set in order to find the ID of the unique data route. The root ID is the node value at index 0 within the values list.
        /// Extrapolate fine grained values to unique IDs.
        /// </summary>
        /// <returns></returns>
        /// <param name="values">The list of nodes to traverse -- a list of values</param>
        /// <param name="session">An active session</param>
        public long? NavigateToNode(Session session, List<string> values)
        {
            if (session == null)
            {
                throw new ArgumentException("Invalid session specified");
            }

            // Same rule as the set-level overload: an empty path gives node 0 rather than null.
            if (values.Count == 0)
            {
                // This is not an error, a user can specify zero
                return 0;
            }

            // The path may not be deeper than the levels this type can use. For example, 3 values
            // against a 2-level view throws, even when the underlying set has more levels.
            if (values.Count > KeywordTypeInfo.Count)
            {
                throw new ArgumentException("The number of node values supplied exceeds the number of keyword types available for this cascading data set information object.");
            }

            CascadingDataSetDataAccess cdsDa = new CascadingDataSetDataAccess(session);
            return cdsDa.NavigateNodes(CascadingDataSet.ID, values);
        }

        /// <summary>
        /// Gets nodes for children of the specified parent.
        /// </summary>
        /// <returns></returns>
        /// <param name="session">The active session to use to retrieve the data.</param>
        /// <param name="parentId">The node ID whose children to retrieve.</param>
        /// <param name="filter">Partial match a keyword must have in order to be included in the resultset</param>
        public CascadingDataSetNodes GetChildrenOfParent(Session session, long parentId, string filter)
        {
            if (session == null)
            {
                throw new ArgumentException("Invalid session specified");
            }

            // A view with no usable levels returns null rather than an empty node list, so callers
            // have to check for null.
            if (KeywordTypeInfo.Count == 0)
            {
                // Everything returned from a cascading data set must have at least one keyword type. This is basically
                // validating that the structure of the object is kosher and corresponds to reality in the back-end reporting database.
                return null;
            }

            CascadingDataSetDataAccess cdsDa = new CascadingDataSetDataAccess(session.DataSourceName);
            return cdsDa.GetDataNodes(session, this, parentId, filter);
        }
    }

    /// <summary>
    /// A list of cascading data set info. No special members on this object aside from being a strongly typed list. Does not derive from data object list
    /// base because there is no API necessity for it or its contents to, and it does not represent any of the back-end information needed to warrant it being
    /// a data object list base. It is just a throw away data structure to support removing intersections from the intersecting sets.
    /// </summary>
    public class CascadingDataSetInfoList : List<CascadingDataSetInfo>
    {
    }

    /// <summary>
    /// A comparer class to help easily compute intersections between lists of cascading data set information.
    /// </summary>
    public class CdsComparer : IEqualityComparer<CascadingDataSetInfo>
    {
        /// <summary>
        /// Determines whether the specified objects are equal.
        /// </summary>
        /// <returns>
        /// true if the specified objects are equal; otherwise, false.
        /// </returns>
        /// <param name="x">The first object of type <paramref name="T"/> to compare.</param><param name="y">The second object of type <paramref name="T"/> to compare.</param>
        public bool Equals(CascadingDataSetInfo x, CascadingDataSetInfo y)
        {
            // Here we're returning equality based on the notion that both cds infos may
            // have a KW set with more than one level below their parent.
            return x.CascadingDataSet == y.CascadingDataSet;
        }

        /// <summary>
        /// Returns a hash code for the specified object.
        /// </summary>
        /// <returns>
        /// A hash code for the specified object.
        /// </returns>
        /// <param name="obj">The <see cref="T:System.Object"/> for which a hash code is to be returned.</param><exception cref="T:System.ArgumentNullException">The type of <paramref name="obj"/> is a reference type and <paramref name="obj"/> is null.</exception>
        public int GetHashCode(CascadingDataSetInfo obj)
        {
            // Has to hash on the same member Equals compares, so equal views fall into the same
            // bucket.
            return obj.CascadingDataSet.GetHashCode();
        }
    }

    /// <summary>
    /// Class that encapsulates information about a cascading data set and its level.
    /// </summary>
    public class CdsKeywordTypeInfo
    {
        #region Private Fields

        private mulkeysetkeytype _data;
        private KeywordType _kt;

        #endregion

        internal CdsKeywordTypeInfo(KeywordType kt, mulkeysetkeytype data)
        {
            _kt = kt;
            _data = data;
        }

        #region Public Properties

        /// <summary>
        /// Gets the level of this cascading data set.
        /// </summary>
        /// <value>
        /// The level.
        /// </value>
        public long Level
        {
            get
            {
                // This is the stored sequence number, not the position in the level list that
                // GetKeywordTypeInfoAtLevel uses.
                return _data.seqnum;
            }
        }

        /// <summary>
        /// Gets the keyword type definition for this cascading data set.
        /// </summary>
        /// <value>
        /// The type of the keyword.
        /// </value>
        public KeywordType KeywordType
        {
            get
            {
                return _kt;
            }
        }

        /// <summary>
        /// Gets the flags of this cascading data set level.
        /// </summary>
        /// <value>
        /// The flags.
        /// </value>
        public CDSFlags Flags
        {
            get { return (CDSFlags)(_data.flags); }
        }
        #endregion
    }

    /// <summary>
    /// An object that represents a collection of iteratable cascading data sets.
    /// </summary>
    public class CascadingDataSets : System.Collections.ObjectModel.ReadOnlyCollection<CascadingDataSet>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CascadingDataSets"/> class.
        /// </summary>
        /// <param name="datasets">The datasets.</param>
        public CascadingDataSets(IList<CascadingDataSet> datasets)
            : base(datasets)
        {
        }

        /// <summary>
        /// Finds the cascading data set with the specified unique ID.
        /// </summary>
        /// <returns></returns>
        /// <param name="id">The unique ID of the vds.</param>
        /// <exception cref="T:System.IndexOutOfRangeException">Thrown if the ID is less than or equal to 0.</exception> 
        public CascadingDataSet Find(long id)
        {
            // Ids must be positive, and anything 0 or below throws; an unknown positive id returns
            // null instead.
            if (id <= 0)
            {
                throw new IndexOutOfRangeException("Invalid cascading data set ID specified");
            }

            foreach (CascadingDataSet ds in this)
            {
                if (ds.ID == id)
                {
                    return ds;
                }
            }

            return null;
        }
    }
    #endregion

    #region Public Static Classes
    /// <summary>
    /// Extensions used to retrieve cascading data set IDs.
    /// </summary>
    public static class CascadingDataSetExtensions
    {
        /// <summary>
        /// Gets the cascading data set ID from the specified cascading data set supporter if assigned to the specified keyword type.
        /// </summary>
        /// <returns>Returns 0 if the specified object is null.</returns>
        /// <param name="cdsSupporter">A document type or folder type supporter.</param>
        /// <param name="keywordType">Type of the keyword.</param>
        public static long GetCascadingDataSetID(this ICascadingDataSetSupported cdsSupporter, KeywordType keywordType)
        {
            if (cdsSupporter == null)
            {
                return 0;
            }
            else
            {
                return cdsSupporter.CascadingDataSetInfos.GetCascadingDataSetID(keywordType);
            }
        }

        /// <summary>
        /// Get the cascading data set ID from the cascading data set infos if the specified keyword type exists within any.
        /// </summary>
        /// <returns>Returns 0 if the infos specified are null.</returns>
        /// <param name="infos">The infos.</param>
        /// <param name="keywordType">Type of the keyword.</param>
        public static long GetCascadingDataSetID(this IEnumerable<CascadingDataSetInfo> infos,  KeywordType keywordType)
        {
            if (infos == null)
            {
                return 0;
            }

            // The first info holding a level with the given keyword type wins, and 0 means none
            // did. The match is by keyword type ID, so a null keywordType throws once any info has
            // a level.
            foreach (CascadingDataSetInfo info in infos)
            {
                foreach (var x in info.KeywordTypeInfo)
                {
                    if (x.KeywordType.ID == keywordType.ID)
                    {
                        return info.CascadingDataSet.ID;
                    }
                }
            }

            return 0;
        }
    }
    #endregion
}

using System;
using System.Collections;
using System.Collections.Generic;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Data.Legacy;
using Meldanix.WorkView.FilterQuery;
using Meldanix.WorkView.FilterQuery.DynamicQuery;
using Meldanix.WorkView.Services;

namespace Meldanix.WorkView.Core
{
    /// <nodoc />
    public class QueryResults : IEnumerable<IViewData>, IQueryResults
    {
        private IDataObjectHelper _dataObjectHelper;
        private Meldanix.ISession _session;
        private IClass _wvClass;
        private IFilter _filter;
        protected IFilterQuery _filterQuery;
        protected IDynamicQueryBase dynamicQuery;
        protected GenericDataObjectList _rdoList;
        protected IList<Dictionary<string, object>> _columnsList;
        private bool _truncateTextFields = true;

        private int _gObjIndex;
        private long _baseClassId;
        private long _baseObjectId;
        protected IList<string> _transientRequiredAddresses;
        protected string _tag;
        protected bool _editable;
        private bool _compress;
        private CoreObjectList<IFilterViewAttribute> _filterViewAttributes;
        private long? _assocAttrId;
        private long? _otherassocAttrId;

        #region Constructors

        /// <nodoc/>
        public QueryResults( IDataObjectHelper dataObjectHelper, Meldanix.ISession session, IFilter filter, IClass wvClass, GenericDataObjectList rdoList, IFilterQuery filterQuery )
        {
            Guard.VerifyArgumentNotNull( dataObjectHelper, nameof(dataObjectHelper) );
            Guard.VerifyArgumentNotNull( session, nameof(session) );
            Guard.VerifyArgumentNotNull( filter, nameof( filter ) );
            Guard.VerifyArgumentNotNull( wvClass, nameof( wvClass ) );
            Guard.VerifyArgumentNotNull( rdoList, nameof( rdoList ) );
            Guard.VerifyArgumentNotNull( filterQuery, nameof( filterQuery ) );

            _dataObjectHelper = dataObjectHelper;
            _session = session;
            _filter = filter;
            _filterQuery = filterQuery;
            _rdoList = rdoList;
            _wvClass = wvClass;

            Compress = true;

            _columnsList = new List<Dictionary<string, object>>();

            // Copy the DataObjectList data into temporary memory.  This allows the original data returned by query call to be released to OS
            foreach ( GenericDataObject gdo in _rdoList )
            {
                object value = null;
                // Column names are matched ignoring case, so a row with two names that differ only
                // by case would throw on Add.
                var columns = new Dictionary<string, object>( StringComparer.OrdinalIgnoreCase );
                foreach ( string key in gdo.ColumnNames )
                {
                    gdo.TryGetValue( key, out value );
                    columns.Add( key, value );
                }

                _columnsList.Add( columns );
            }

            dynamicQuery = ( filterQuery as IClassFilterQuery )?.DynamicQuery;
            if ( dynamicQuery != null )
            {
                // The check for id adjustments below depends on this flag being set first, so the
                // order of these steps matters.
                ObjectIDIsRequested = dynamicQuery.ObjectIDIsDisplayColumn;
            }

            // The cast assumes that every IClass given here also implements IClassProperties; one
            // that does not throws InvalidCastException.
            ObjectIDMayRequireSpecialAttention = ( ( (IClassProperties)_wvClass ).IsExternal && wvClass.HasCompositeKey );
            if ( ObjectIDMayRequireSpecialAttention )
            {
                checkForObjectIDAdjustments();
            }
        }

        /// <nodoc/>
        public QueryResults( IDataObjectHelper dataObjectHelper, Meldanix.ISession session, IFilter filter, IClass wvClass, IList<Dictionary<string, object>> columnsList, IFilterQuery filterQuery )
        {
            Guard.VerifyArgumentNotNull( dataObjectHelper, nameof(dataObjectHelper) );
            Guard.VerifyArgumentNotNull( session, nameof(session) );
            Guard.VerifyArgumentNotNull( filter, nameof( filter ) );
            Guard.VerifyArgumentNotNull( wvClass, nameof( wvClass ) );
            Guard.VerifyArgumentNotNull( columnsList, nameof( columnsList ) );
            Guard.VerifyArgumentNotNull( filterQuery, nameof( filterQuery ) );

            _dataObjectHelper = dataObjectHelper;
            _session = session;
            _filter = filter;
            _filterQuery = filterQuery;
            _rdoList = new GenericDataObjectList();
            foreach ( Dictionary<string, object> item in columnsList )
            {
                var gdo = new GenericDataObject();
                foreach ( KeyValuePair<string, object> keyValuePair in item )
                {
                    gdo[keyValuePair.Key] = keyValuePair.Value;
                }
                _rdoList.Add( gdo );
            }

            // Populate with either the same data or create new one from the given GenericDataObjectList
            if ( columnsList.Count > 0 )
            {
                _columnsList = columnsList;
            }
            else
            {
                _columnsList = new List<Dictionary<string, object>>();
                // Copy the DataObjectList data into temporary memory.  This allows the original data returned by query call to be released to OS
                foreach ( GenericDataObject gdo in _rdoList )
                {
                    object value = null;
                    var columns = new Dictionary<string, object>( StringComparer.OrdinalIgnoreCase );
                    foreach ( string key in gdo.ColumnNames )
                    {
                        gdo.TryGetValue( key, out value );
                        columns.Add( key, value );
                    }

                    _columnsList.Add( columns );
                }
            }

            _wvClass = wvClass;

            Compress = true;

            dynamicQuery = ( filterQuery as IClassFilterQuery )?.DynamicQuery;
            if ( dynamicQuery != null )
            {
                ObjectIDIsRequested = dynamicQuery.ObjectIDIsDisplayColumn;
            }

            ObjectIDMayRequireSpecialAttention = ( ( (IClassProperties)_wvClass ).IsExternal && wvClass.HasCompositeKey );
            if ( ObjectIDMayRequireSpecialAttention )
            {
                checkForObjectIDAdjustments();
            }
        }
        #endregion

        #region Properties
        private ICompositeKeyService CompositeKeyService => _dataObjectHelper.ServiceAccess.CompositeKeyService;

        /// <nodoc/>
        public long BaseClassId
        {
            get => _baseClassId;
            set => _baseClassId = value;
        }

        /// <nodoc/>
        public long BaseObjectId
        {
            get => _baseObjectId;
            set => _baseObjectId = value;
        }

        /// <nodoc/>
        public bool Compress
        {
            get => _compress;
            set
            {
                // The tag is derived from the flag and stored alongside it, so the two always
                // change together.
                _tag = ( value ) ? "it" : "DataItem";
                _compress = value;
            }
        }

        /// <nodoc/>
        public int Count => _rdoList.Count;

        /// <nodoc/>
        public bool Editable
        {
            get => _editable;
            set
            {
                _editable = value;
            }
        }

        /// <nodoc/>
        public IFilter Filter => _filter;


        /// <nodoc/>
        public bool FilterIsDisplayingSameClassAssociation => ( _filterQuery.SameClassAssociationInformation != null );

        /// <nodoc/>
        public ICoreObjectList<IFilterViewAttribute> FilterViewAttributes
        {
            get
            {
                // On WebAPI, am not able to just use or modify the base collection for the Filter ViewAttributes.
                // I'm getting a strangely repeatable issue where the iterator for the colleciton gets lost somehow.
                // It seems to have something to do with a concurrency issue in the .net framework
                // when we're in a WebAPI environment, and have an async method utilizing a Task.
                // (the exact same lines of code work without issue on exe).
                // We don't apply any of our overrides to it within this process, though, and instead
                // just make a copy of that list into a private field list in this class,
                // and use that list instead of the base one in all cases (other than iterating over it in the .ctor).
                // This makes the filter objects returned stable, and not 'expire' halfway through.
                // I don't know if it's safer to clone the filter itself (before or after applying overrides?),
                // but the habit has been to actually use/modify the base list for the extensive
                // amount of work applied in the meldanix processes, and we obviously don't need to worry about
                // the concurrency issues at that point, outside of WebAPI.

                // If someone can later determine a way to mitigate this both, or figure out why this colleciton
                // expires, we can go back using that instead.
                if ( _filterViewAttributes == null )
                {
                    _filterViewAttributes = new CoreObjectList<IFilterViewAttribute>();
                    // The attributes are copied once, on first read; later calls return that same
                    // copy, so columns added to it stay visible.
                    foreach ( IFilterViewAttribute fva in (IEnumerable<IFilterViewAttribute>)_filterQuery.ViewAttributes )
                    {
                        _filterViewAttributes.Add( fva );
                    }
                }

                return _filterViewAttributes;
            }
            set
            {
                // Setting the value stores a new list made from the given attributes instead of
                // keeping a reference to the caller's list.
                _filterViewAttributes = new CoreObjectList<IFilterViewAttribute>( (IEnumerable<IFilterViewAttribute>)value );
            }
        }

        /// <nodoc/>
        public bool IsAssociation => _filter.IsAssociation;

        /// <summary>
        /// True if the query results was created within UnityAPI.
        /// When this value is True, the TruncateTextFields property should also be true
        /// </summary>
        /// <value>True if Unity, false otherwise.</value>
        public bool IsFromUnityApi { get; set; }

        /// <nodoc/>
        public bool ObjectIDIsRequested { get; set; }

        /// <nodoc />
        public bool ObjectIDMayRequireSpecialAttention { get; set; }

        /// <nodoc/>
        public long OpenAsClass => _filter.OpenAsClass;

        /// <nodoc/>
        public ISameClassAssociationFilterQueryInformation SameClassAssociationFilterQueryInformation => _filterQuery.SameClassAssociationInformation;

        /// <nodoc/>
        public Meldanix.ISession Session => _session;

        /// <summary>
        /// Set to true to truncate text fields added to this QueryResult. Text fields will be truncated to 255 chars by default.
        /// </summary>
        /// <value>true to truncate text fields, false to include text fields in full.</value>
        public bool TruncateTextFields
        {
            get => _truncateTextFields;
            set => _truncateTextFields = value;
        }

        /// <nodoc/>
        public IClass WVClass => _wvClass;

        /// <nodoc/>
        public GenericDataObjectList GenericDataObjectList => _rdoList;

        /// <nodoc/>
        public IList<Dictionary<string, object>> ColumnsList => _columnsList;

        /// <nodoc/>
        public IList<string> TransientRequiredAddresses
        {
            get => _transientRequiredAddresses;
            set => _transientRequiredAddresses = value;
        }

        /// <nodoc/>
        public long AssociationAttributeID
        {
            get
            {
                // The lookup result is cached, but a miss leaves the cache empty, so the
                // attributes are scanned again on every call until a match turns up; 0 means no
                // match was found.
                if ( _assocAttrId == null )
                {
                    foreach ( IAttribute attribute in (IEnumerable<IAttribute>)_wvClass.Attributes )
                    {
                        if ( attribute.RelatedClassID == OpenAsClass )
                        {
                            _assocAttrId = attribute.ID;
                            break;
                        }
                    }
                }
                if ( _assocAttrId == null )
                {
                    return 0;
                }
                else
                {
                    return (long)_assocAttrId;
                }
            }
        }

        /// <nodoc/>
        public long OtherAssociationAttributeID
        {
            get
            {
                if ( _otherassocAttrId == null )
                {
                    foreach ( IAttribute attribute in (IEnumerable<IAttribute>)_wvClass.Attributes )
                    {
                        // BaseClassId is read on the first lookup that finds a match. If it is set
                        // after that, the cached result does not change.
                        if ( attribute.RelatedClassID != 0 && attribute.RelatedClassID != BaseClassId )
                        {
                            _otherassocAttrId = attribute.ID;
                            break;
                        }
                    }
                }
                if ( _otherassocAttrId == null )
                {
                    return 0;
                }
                else
                {
                    return (long)_otherassocAttrId;
                }
            }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Adds a new column of data to the this QueryResult.
        /// </summary>
        /// <param name="displayName"></param>
        public void AddColumn( string displayName, AttributeType type )
        {
            if ( string.IsNullOrEmpty( displayName ) )
            {
                return;
            }

            long nextFreeSequence = GetNextSequenceForDynamicallyAddedFilterViewAttribute();

            var viewAttribute = new FilterViewAttribute( _session.DataSourceName, _dataObjectHelper )
            {
                FilterID = _filter.ID,
                DataAddress = nextFreeSequence.ToString(),
                HeadingName = displayName,
                Flags = 0,
                SequenceID = nextFreeSequence,
                IsDynamicAttribute = true,
                AttributeType = type
            };

            // The private copy of the attributes is used directly, so it has to exist already.
            // Reading FilterViewAttributes inside
            // GetNextSequenceForDynamicallyAddedFilterViewAttribute creates it just before this
            // line.
            _filterViewAttributes.Add( viewAttribute );

            for ( int i = 0; i < Count; i++ )
            {
                // Every row gets the new column as an empty string, so UpdateColumnValue can find
                // the column with ContainsColumn and fill it in later. Sequence 101 gives the
                // column "_101".
                this._rdoList[i][GetAliasFromDottedAddress( viewAttribute.DataAddress )] = string.Empty;
            }
        }

        /// <nodoc/>
        public IEnumerator<IViewData> GetEnumerator()
        {
            // Enumeration is driven by the shared read position, so it yields only the rows not
            // yet taken by an earlier call.
            IViewData vd = GetNextViewData();
            while ( vd != null )
            {
                yield return vd;
                vd = GetNextViewData();
            }
        }

        /// <nodoc/>
        public GenericDataObject GetNextGenericDataObject()
        {
            GenericDataObject gdo = null;

            if ( _gObjIndex < Count )
            {
                // The read position only ever moves forward, and nothing shown here resets it.
                // Enumerating a second time, or mixing this call with GetEnumerator, carries on
                // from where the last read stopped.
                gdo = this._rdoList[_gObjIndex++];
            }

            return gdo;
        }

        /// <nodoc/>
        public GenericDataObjectList GetNextGenericDataObjects( long maxResults )
        {
            // The whole list is returned whatever maxResults is, and the read position is left
            // unchanged.
            return _rdoList;
        }

        /// <nodoc/>
        public IViewData GetNextViewData()
        {
            IViewData iViewData = null;
            GenericDataObject gdo = GetNextGenericDataObject();

            if ( gdo != null )
            {
                iViewData = _dataObjectHelper.ProviderAccess.ViewDataProvider.CreateViewData( _session, _wvClass, gdo, _filter );
            }

            return iViewData;
        }

        /// <nodoc/>
        public GenericDataObjectList MoveNext( long count )
        {
            var results = new GenericDataObjectList();

            // The loop starts at the current read position but stops at the absolute index count,
            // not at position plus count. It does not move the read position forward.
            for ( int index = _gObjIndex; ( index < Count ) && ( index < count ); ++index )
            {
                results.Add( _rdoList[index] );
            }

            return results;
        }

        /// <nodoc/>
        public List<long> ToIDList( long maxResults = -1 )
        {
            // -1 means no limit.
            if ( maxResults == -1 )
            {
                maxResults = long.MaxValue;
            }

            ulong i = 0;
            var idList = new List<long>();
            // The counter is unsigned, so comparing it with the cast limit cannot overflow. A
            // limit of 0 returns an empty list.
            for ( int index = 0; ( index < _rdoList.Count ) && ( i++ < (ulong)maxResults ); ++index )
            {
                // Every row must hold a numeric id in column "_1"; a missing or non-numeric value
                // throws while being converted.
                string id = System.Convert.ToString( _rdoList[index]["_1"] );
                idList.Add( System.Convert.ToInt64( id ) );
            }

            return idList;
        }

        public void UpdateColumnValue(int row, string displayName, object value)
        {
            // A row at or past Count is ignored without an error, but a negative row is not
            // checked here.
            if ( row >= Count )
            {
                return;
            }

            foreach ( IFilterViewAttribute attribute in FilterViewAttributes )
            {
                // for dynamic columns, the display name and headingname will equal
                // for regular columns, the 'NamedDataAddress' still returns the displayname if there is one,
                //     and we don't allow changes there.  instead, re-do our logic to check the 'HeadingName'
                bool foundit = false;
                FilterViewAttribute fva = attribute as FilterViewAttribute;
                if ( fva != null && fva.IsDynamicAttribute )
                {
                    // The match is case-sensitive, because ignoreCase is passed as false.
                    if ( string.Compare( fva.HeadingName, displayName, false ) == 0 )
                    {
                        foundit = true;
                    }
                }
                else
                {
                    // if they're trying to update a column that already existed from the view,
                    // we will throw an exception.
                    // this is permitted for the new columns we create via AddColumn.
                    // it causes issues on a tablecolumn when we modify data without also modifying its datasource
                    // to stay on the safe side, we're just going to make this illegal on a column that already
                    // existed in a view, because we have no known use case, and we could cause unexpected behavior.
                    if ( string.Compare( attribute.NamedDataAddress, displayName, false ) == 0 )
                    {
                        // A name that matches a column coming from the view throws, even if a
                        // dynamic column with the same heading appears later in the list.
                        throw new Exception( "QueryResults: Modification of preexisting view attribute '" + displayName + "' is forbidden." );
                    }
                }

                if ( foundit )
                {
                    string dataColumn = this.GetAliasFromDottedAddress( attribute.DataAddress );
                    GenericDataObject gdo = _rdoList[row];
                    // If the matching dynamic column is missing from the row, the search stops and
                    // nothing is written.
                    if ( gdo == null || !gdo.ContainsColumn( dataColumn ) )
                    {
                        break;
                    }
                    gdo[dataColumn] = value;
                    return;
                }
            }
        }

        public bool ShouldViewAttributeBeIncludedInResults( string dottedAddress )
        {
            // Columns that were added only to support the same-class association, or that are
            // listed as transient required addresses, are held back from the results.
            if ( FilterIsDisplayingSameClassAssociation && this.SameClassAssociationFilterQueryInformation.AddedViewAttributes.Contains( dottedAddress ) )
            {
                return false;
            }

            if ( _transientRequiredAddresses != null && _transientRequiredAddresses.Contains( dottedAddress ) )
            {
                return false;
            }

            return true;
        }

        /// <nodoc/>
        public ICoreObjectList<IFilterDisplayColumn> GetDisplayColumns( FilterExecutionContext context )
        {
            FilterDisplayColumnList fdcl = new FilterDisplayColumnList( _session, this.FilterViewAttributes, false );

            // The query result context handles its own overrides, so they are only applied for the other contexts.
            if ( context != FilterExecutionContext.QueryResult )
            {
                fdcl.ApplyOverrides( context );
            }

            return fdcl.FilterDisplayColumns;
        }

        /// <nodoc/>
        public bool IsAssociatedObjectIDValueValid( object id )
        {
            if ( id == null )
            {
                return true;
            }

            if ( String.IsNullOrEmpty( System.Convert.ToString( id ) ) )
            {
                return true;
            }

            return false;
        }

        /// <nodoc/>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }

        #endregion

        #region Private

        private long GetNextSequenceForDynamicallyAddedFilterViewAttribute()
        {
            // Dynamic columns are numbered from 101 upward by how many have been added beyond the
            // filter's own view attributes. With 5 base attributes and 7 in the copy, the next
            // sequence is 103. The sequence also serves as the data address, which is why it must
            // stay unique.
            return this.FilterViewAttributes.Count - _filter.ViewAttributes.Count + 101;
        }

        private string GetAliasFromDottedAddress( string dottedAddress )
        {
            // Dots become underscores and a leading underscore is added, so "12.34" maps to the
            // column "_12_34". This is the same "_" + id form used for the plain attribute
            // columns.
            return "_" + dottedAddress.Replace( ".", "_" );
        }

        private void checkForObjectIDAdjustments()
        {
            if ( !ObjectIDMayRequireSpecialAttention )
            {
                return;
            }
            if ( _rdoList == null || _rdoList.Count == 0 )
            {
                return;
            }
            bool containsComponent = true;
            // Only the first row is checked for the key component columns, on the rule that every
            // row of one result has the same column set. A component with ID 12 must appear as
            // column "_12".
            foreach ( IAttribute attr in _wvClass.CompositeKeyComponents )
            {
                if ( !_rdoList[0].ContainsColumn( "_" + attr.ID.ToString() ) )
                {
                    containsComponent = false;
                    break;
                }
            }
            // This repeats the constructor's composite-key test, so the method stays correct if it
            // is ever called from another place.
            if ( !WVClass.HasCompositeKey )
            {
                return;
            }
            if ( !containsComponent )
            {
                return;
            }
            // Ids are only resolved or issued when the dynamic query shows the object id as a
            // display column; otherwise the rows are left as returned.
            if ( !ObjectIDIsRequested )
            {
                return;
            }

            // Rows still lacking an id after the lookup are gathered so ids can be issued for them
            // in a single bulk call below.
            List<GenericDataObject> needObjIDs = new List<GenericDataObject>();
            // Each row gets its composite key set before its "_1" value is read, so the key mash
            // and the "_compositeKey" column used further down exist for every row.
            for ( var gdoIndex = 0; gdoIndex < _rdoList.Count; gdoIndex++ )
            {
                var gdo = _rdoList[gdoIndex];

                CompositeKeyService.SetCompositeKeyValue( gdo, _wvClass );
                long oID = 0;
                object oIDString = gdo["_1"];
                if ( oIDString != null )
                {
                    long.TryParse( oIDString.ToString(), out oID );
                }

                // A missing, unparsable or zero "_1" all leave oID at 0, so each of these cases
                // falls through to the external id lookup.
                if ( oID == 0 )
                {
                    string mash = CompositeKeyService.CreateCompositeKeyMash( WVClass, gdo );
                    long objID = CompositeKeyService.GetExternalObjectID( Session, WVClass, mash, true );
                    if ( objID == 0 )
                    {
                        needObjIDs.Add( gdo );
                    }
                    else
                    {
                        gdo["_1"] = objID;
                    }
                }
            }

            long minObjectID = 0;
            if ( needObjIDs.Count > 0 )
            {
                // The bulk call returns the first id of a block sized to the number of rows
                // needing one; rows then take consecutive ids from it in list order, so 3 rows
                // with a start of 500 get 500, 501 and 502.
                minObjectID = CompositeKeyService.GenerateBulkIDsForCompositeKeyClass( Session.DataSourceName, WVClass, needObjIDs.Count );
                foreach ( var prop in needObjIDs )
                {
                    // This relies on SetCompositeKeyValue having written "_compositeKey" into the
                    // row earlier in this method; a row without it would throw here.
                    string key = prop["_compositeKey"].ToString();
                    long newID = CompositeKeyService.CreateNewCompositeKeyReference( Session.DataSourceName, WVClass, key, minObjectID++, true );
                    prop["_1"] = newID;
                }
            }
        }
        #endregion
    }
}

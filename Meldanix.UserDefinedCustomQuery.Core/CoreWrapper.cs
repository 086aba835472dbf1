/*
 * Adapts the core library's session-bound objects to the model interfaces of the user-defined
 * custom query feature. Nested wrapper classes hold core objects. Methods that take wrapper
 * interfaces cast them back to those concrete wrappers to reach CoreObject, so a caller must pass
 * wrappers made by this class. To build a query, CreateCustomQueryProperties starts a properties
 * object, the Add methods fill it, and CreateUserDefinedCustomQuery or
 * UpdateUserDefinedCustomQuery saves it through the session. Reads go through convertToQuery and
 * GetQueryKeywordRecordConfiguration. Every core call reads Session from the one stored context,
 * and many results are lazy sequences that do their work only when enumerated.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using Meldanix;
using Meldanix.Core;
using Meldanix.Core.UserDefinedCustomQuery;
using Meldanix.UserDefinedCustomQuery.Models;
using Meldanix.UserDefinedCustomQuery.Models.Enumerations;
using Meldanix.UserDefinedCustomQuery.Models.Wrappers;
using Meldanix.Common.Core.Keywords;
using Meldanix.Core.License;
using Meldanix.Common;
using Meldanix.Data.Legacy;

namespace Meldanix.UserDefinedCustomQuery.Core
{
    /// <summary>
    /// The only state is the stored context. Methods that accept wrapper interfaces cast them with
    /// direct casts, so an argument from another implementation throws InvalidCastException rather
    /// than being converted.
    /// </summary>
    public class CoreWrapper : ICoreWrapper
    {
        #region Core Wrappers
        /// <summary>
        /// Base of all core wrappers: it keeps one core object, set once in the constructor, which
        /// CoreWrapper methods unwrap after casting an interface argument back to the concrete
        /// wrapper.
        /// </summary>
        public abstract class CoreObjectWrapper<T> where T : class
        {
            public T CoreObject { get; }

            public CoreObjectWrapper( T obj )
            {
                // Every wrapper requires a non-null core object, so CoreObject can be read without
                // null checks.
                Guard.VerifyArgumentNotNull( obj, typeof( T ).Name );
                CoreObject = obj;
            }
        }

        /// <summary>
        /// Exposes the core keyword type's ID and encryption flag through the model interface;
        /// AddDisplayItemKeywordType, AddSortKeywordType and AddKeywordRecord unwrap it again.
        /// </summary>
        public class KeywordTypeWrapper : CoreObjectWrapper<Meldanix.Common.Core.Keywords.KeywordType>, IKeywordTypeWrapper
        {
            public KeywordTypeWrapper( Meldanix.Common.Core.Keywords.KeywordType keywordType ) : base( keywordType ) { }

            public long ID => CoreObject.ID;

            public bool IsEncrypted => CoreObject.IsEncrypted;

            /// <summary>
            /// Returns the same instance as CoreObject, typed as object.
            /// </summary>
            public object Object => CoreObject;
        }

        /// <summary>
        /// Wraps a keyword record type for the configuration returned by
        /// createCoreKeywordRecordConfiguration, where the wrapped record type has already had its
        /// encrypted keyword types removed.
        /// </summary>
        public class KeywordRecordTypeWrapper : CoreObjectWrapper<KeywordRecordType>, IKeywordRecordTypeWrapper
        {
            public KeywordRecordTypeWrapper( KeywordRecordType keywordRecordType ) : base( keywordRecordType ) { }

            public long ID => CoreObject.ID;

            public string Name => CoreObject.Name;

            /// <summary>
            /// New wrappers are made each time this is enumerated, so repeated enumeration gives
            /// different wrapper instances.
            /// </summary>
            public IEnumerable<IKeywordTypeWrapper> KeywordTypes => CoreObject.KeywordTypes.Select( kt => new KeywordTypeWrapper( kt ) );

            public object Object => CoreObject;
        }

        /// <summary>
        /// Has no members of its own; it only carries a UserDefinedQueryKeyword from
        /// CreateUserDefinedQueryKeyword to CreateQueryKeyword, which unwraps it.
        /// </summary>
        public class UserDefinedQueryKeywordWrapper : CoreObjectWrapper<UserDefinedQueryKeyword>, IUserDefinedQueryKeywordWrapper
        {
            public UserDefinedQueryKeywordWrapper( UserDefinedQueryKeyword userDefinedQueryKeyword ) : base( userDefinedQueryKeyword ) { }
        }

        /// <summary>
        /// Carries the core QueryKeyword made by CreateQueryKeyword; AddKeyword unwraps it and adds
        /// it to the properties.
        /// </summary>
        public class QueryKeywordWrapper : CoreObjectWrapper<QueryKeyword>, IQueryKeywordWrapper
        {
            public QueryKeywordWrapper( QueryKeyword queryKeyword ) : base( queryKeyword ) { }
        }

        /// <summary>
        /// Carries the core properties being built. Each Add method casts to this type and changes
        /// the same CoreObject, so successive calls add up on one properties object until it is
        /// saved.
        /// </summary>
        public class CustomQueryPropertiesWrapper : CoreObjectWrapper<Meldanix.Core.CustomQuery.CustomQueryProperties>, ICustomQueryPropertiesWrapper
        {
            public CustomQueryPropertiesWrapper( Meldanix.Core.CustomQuery.CustomQueryProperties customQueryProperties ) : base( customQueryProperties ) { }
        }

        /// <summary>
        /// Holds the core query placed in Query.CustomQuery by convertToQuery and returned by
        /// GetCustomQuery. The column, update and configuration methods cast it back to reach the
        /// core query.
        /// </summary>
        public class CustomQueryWrapper : CoreObjectWrapper<Meldanix.Core.CustomQuery>, Models.Wrappers.ICustomQueryWrapper
        {
            public CustomQueryWrapper( Meldanix.Core.CustomQuery customQuery ) : base( customQuery ) { }
            public long ID => CoreObject.ID;
        }

        /// <summary>
        /// Plain holder with settable sequences. createCoreKeywordRecordConfiguration fills it with
        /// lazy LINQ queries, so the filtering, sorting and wrapping run again each time a consumer
        /// enumerates them.
        /// </summary>
        public class CoreKeywordRecordConfiguration : ICoreKeywordRecordConfiguration
        {
            public IEnumerable<IKeywordTypeWrapper> KeywordTypes { get; set; }

            public IEnumerable<IKeywordRecordTypeWrapper> KeywordRecordTypes { get; set; }
        }
        #endregion

        #region Private Variables
        /// <summary>
        /// Session is read from this context on every call rather than cached, so each call uses
        /// whatever session the context returns at that moment.
        /// </summary>
        private readonly ICoreContext _coreContext;
        #endregion

        #region Constructors
        /// <summary>
        /// Read through the session on every access, like DataSourceName below.
        /// </summary>
        public long UserID => _coreContext.Session.UserID;

        public string DataSourceName => _coreContext.Session.DataSourceName;

        public CoreWrapper( ICoreContext coreContext )
        {
            // The context is not null-checked here; a null context fails only when a member first
            // reads Session.
            _coreContext = coreContext;
        }
        #endregion

        /// <summary>
        /// The token type is passed to the token wrapper as its numeric value, so
        /// CustomQueryTokenType numbers must match what the token wrapper compares against.
        /// </summary>
        public bool IsSpecifiedDisplayItem( IQueryTokenWrapper queryTokenWrapper, CustomQueryTokenType tokenType, IDisplayItem displayItem, string displayItemColInfo = null )
        {
            // If no column info is given, the display item's ItemID is read as a
            // DisplayItemAttribute and its enum name is used as the column info.
            return ((QueryTokenWrapper)queryTokenWrapper).IsSpecifiedDisplayItem( (long)tokenType, displayItemColInfo == null ? ((DisplayItemAttribute)displayItem.ItemID).ToString() : displayItemColInfo  );
        }

        /// <summary>
        /// Unlike IsSpecifiedDisplayItem, this passes the display item's ItemID unchanged, treated
        /// as a keyword type ID rather than turned into column info.
        /// </summary>
        public bool IsSpecifiedKeywordType( IQueryTokenWrapper queryTokenWrapper, CustomQueryTokenType tokenType, IDisplayItem displayItem )
        {
            return ((QueryTokenWrapper)queryTokenWrapper).IsSpecifiedKeywordType( (long)tokenType, displayItem.ItemID );
        }

        /// <summary>
        /// The token reports whether it is selected and puts its sequence number in the out
        /// parameter.
        /// </summary>
        public bool IsDisplayItemSelected( IQueryTokenWrapper queryTokenWrapper, out int sequenceNum )
        {
            return ((QueryTokenWrapper)queryTokenWrapper).IsSelected(out sequenceNum);
        }

        public IEnumerable<IQueryTokenWrapper> GetCurrentDisplayColumnsAsTokens( IQuery query )
        {
            // The columns are fetched only when enumeration starts, because this method is an
            // iterator.
            var columns = ((IDisplayColumnInternalHelp)new DisplayColumnInternalHelp( _coreContext.Session )).GetCurrentDisplayColumns( ((CustomQueryWrapper)query.CustomQuery).CoreObject );
            // Each column is wrapped in a new QueryTokenWrapper, the type that the IsSpecified,
            // IsDisplayItemSelected and sort methods cast their token argument back to.
            foreach( IQueryDisplayItem column in columns )
            {
                yield return new QueryTokenWrapper( column );
            }
        }

        /// <summary>
        /// Works like GetCurrentDisplayColumnsAsTokens but over the query's sort columns, and it is
        /// also an iterator, so the sort columns are fetched only when enumeration starts.
        /// </summary>
        public IEnumerable<IQueryTokenWrapper> GetCurrentSortColumnsAsTokens( IQuery query )
        {
            var columns = ((IDisplayColumnInternalHelp)new DisplayColumnInternalHelp( _coreContext.Session )).GetCurrentSortColumns( ((CustomQueryWrapper)query.CustomQuery).CoreObject );
            foreach( IQueryDisplayItem column in columns )
            {
                yield return new QueryTokenWrapper( column );
            }
        }

        /// <summary>
        /// The token gives the result and puts its sort position in the out parameter.
        /// </summary>
        public bool GetSortSequence( IQueryTokenWrapper existingSort, out int sequenceNum )
        {
            return ((QueryTokenWrapper)existingSort).GetSortSequence(out sequenceNum);
        }

        /// <summary>
        /// The token's sort order is cast to SortOrder by numeric value, so the two enums must
        /// number their members alike.
        /// </summary>
        public SortOrder GetDisplayItemSortOrder( IQueryTokenWrapper queryToken )
        {
            return (SortOrder)((QueryTokenWrapper)queryToken).GetDisplayItemSortOrder();
        }

        /// <summary>
        /// The document properties are fetched when this method is called, but the Select is
        /// deferred, so each property becomes a display item only as the result is enumerated.
        /// </summary>
        public IEnumerable<IDisplayItem> GetDocumentProperties()
        {
            return ((IDisplayColumnInternalHelp)new DisplayColumnInternalHelp( _coreContext.Session )).GetDocumentProperties().Select( dp => convertQueryTokenToDisplayItem(dp) );
        }

        public string GetColumnInfoFromDisplayAttributeNum( int displayItemID )
        { 
            // It returns null for any exception, including an ID that is not a known attribute, so
            // the callers must handle null.
            try
            {
                // Item2 of the pair returned for the attribute is the column info; Item1 is not
                // used.
                return QueryDisplayItem.ColumnInfoFromAttribute((DisplayItemAttribute)displayItemID).Item2;
            } catch( Exception )
            {
                return null;
            }
        }

        /// <summary>
        /// Works in the opposite direction from GetColumnInfoFromDisplayAttributeNum: it turns a
        /// property's column name into its DisplayItemAttribute number and stores that number as
        /// ItemID, with the type fixed as DocumentProperty.
        /// </summary>
        private IDisplayItem convertQueryTokenToDisplayItem( IQueryPropertyWrapper queryProperty )
        {
            return new Models.DisplayItem()
            {
                ItemTypeID = DisplayItemTokenType.DocumentProperty,
                Name = queryProperty.DisplayName,
                ItemID = (long)QueryDisplayItem.AttributeFromName( queryProperty.ColumnName )
            };
        }

        /// <summary>
        /// The name, the date options and then the flags are set in that order. addDocumentDate
        /// throws ArgumentException for an invalid or incomplete date, and then no wrapper is
        /// returned.
        /// </summary>
        public ICustomQueryPropertiesWrapper CreateCustomQueryProperties( string name, IDocumentDate documentDate, CustomQueryFlags flags )
        {
            var customQueryProperties = new Meldanix.Core.CustomQuery.CustomQueryProperties();
            customQueryProperties.Name = name;
            addDocumentDate( customQueryProperties, documentDate );
            customQueryProperties.Flags = flags;

            return new CustomQueryPropertiesWrapper( customQueryProperties );
        }

        /// <summary>
        /// The group is found by ID in a list of all groups, and that list is reloaded from the
        /// session on every call.
        /// </summary>
        public void AddDocumentTypeGroup( ICustomQueryPropertiesWrapper customQueryProperties, Models.IDocumentTypeGroup documentTypeGroup )
        {
            var coreDocumentTypeGroup = this.GetCoreDocumentTypeGroup( documentTypeGroup.DocumentTypeGroupID );
            ((CustomQueryPropertiesWrapper)customQueryProperties).CoreObject.AddDocumentTypeGroup( (Meldanix.Core.DocumentTypeGroup)coreDocumentTypeGroup );
        }

        /// <summary>
        /// The document type is found by ID in a list of all document types, which is reloaded from
        /// the session on every call.
        /// </summary>
        public void AddDocumentType( ICustomQueryPropertiesWrapper customQueryProperties, Models.IDocumentType documentType )
        {
            var coreDocumentType = this.GetCoreDocumentType( documentType.DocumentTypeID );
            ((CustomQueryPropertiesWrapper)customQueryProperties).CoreObject.AddDocumentType( (Meldanix.Core.DocumentType)coreDocumentType );
        }

        /// <summary>
        /// The document type is resolved by ID through a fresh load of all document types before
        /// the group IDs are compared.
        /// </summary>
        public bool HasDocumentTypeGroup( ICustomQueryPropertiesWrapper customQueryProperties, Models.IDocumentType documentType )
        {
            var coreDocumentType = this.GetCoreDocumentType( documentType.DocumentTypeID );
            // It tests whether the query already holds the group that the given document type
            // belongs to, not the type itself.
            return ((CustomQueryPropertiesWrapper)customQueryProperties).CoreObject.GetDocumentTypeGroups().Any(
                dtg => dtg.ID == coreDocumentType.DocumentTypeGroupID
            );
        }

        public void AddKeywordRecord( ICustomQueryPropertiesWrapper customQueryProperties, IKeywordRecord keywordRecord )
        {
            // Each keyword record becomes one QueryRecord. Each keyword in it is resolved to its
            // core type, given a normalized value, and added with its own operator and relation.
            var queryRecord = new QueryRecord( _coreContext.Session as Session, keywordRecord.KeywordRecordTypeID, Meldanix.Keywords.KeyQueryType.UserDefinedQuery, keywordRecord.Relation );
            foreach( IKeyword keyword in keywordRecord.Keywords )
            {
                // GetCoreKeywordType throws for an unknown keyword type ID. The record is added to
                // the properties only after the loop, so a failure on any keyword leaves the
                // properties without this record.
                var keywordType = ((KeywordTypeWrapper)GetCoreKeywordType( keyword.KeywordTypeID )).CoreObject;
                var keywordValue = CreateCoreKeywordValue( (Meldanix.Common.Core.Keywords.KeywordType)keywordType );
                // The result of TrySetNormalizedValue is not checked, so a value that fails
                // normalization is still added.
                keywordValue.TrySetNormalizedValue( keyword.Value, FailureOptions.Default );
                // The filled value is bound to the session as a core keyword of the resolved type
                // before it joins the record.
                var newKeyword = ((Meldanix.Common.Core.Keywords.KeywordType)keywordType).CreateKeyword( _coreContext.Session as Session, keywordValue );
                queryRecord.AddKeyword( newKeyword, keyword.Operator, keyword.Relation );
            }

            ((CustomQueryPropertiesWrapper)customQueryProperties).CoreObject.AddKeywordRecordValue( queryRecord );
        }

        /// <summary>
        /// Handles a single keyword outside any record. It goes from IKeyword to
        /// UserDefinedQueryKeyword and then through the core factory to a QueryKeyword, which is
        /// added as a keyword value rather than a record value.
        /// </summary>
        public void AddKeyword( ICustomQueryPropertiesWrapper customQueryProperties, IKeyword keyword )
        {
            var userQueryKeyword = CreateUserDefinedQueryKeyword( keyword );
            var queryKeyword = ((QueryKeywordWrapper)CreateQueryKeyword( userQueryKeyword )).CoreObject;
            ((CustomQueryPropertiesWrapper)customQueryProperties).CoreObject.AddKeywordValue( queryKeyword );
        }

        /// <summary>
        /// The ItemID is cast straight to DisplayItemAttribute, so it must be an attribute number,
        /// such as the ItemIDs made by convertQueryTokenToDisplayItem.
        /// </summary>
        public void AddDisplayItemAttribute( ICustomQueryPropertiesWrapper customQueryProperties, IDisplayItem displayItem )
        {
            ((CustomQueryPropertiesWrapper)customQueryProperties).CoreObject.AddDisplayAttribute( (DisplayItemAttribute)displayItem.ItemID );
        }

        /// <summary>
        /// Uses the keyword type overload of AddDisplayAttribute, so the column shows a keyword
        /// type rather than a fixed document attribute.
        /// </summary>
        public void AddDisplayItemKeywordType( ICustomQueryPropertiesWrapper customQueryProperties, IKeywordTypeWrapper keywordType )
        {
            ((CustomQueryPropertiesWrapper)customQueryProperties).CoreObject.AddDisplayAttribute( ((KeywordTypeWrapper)keywordType).CoreObject );
        }

        /// <summary>
        /// The sort order goes through long into DisplayItemOrder, so the value of each member is
        /// kept: an Order whose number is 1 becomes the DisplayItemOrder numbered 1.
        /// </summary>
        public void AddSortAttribute( ICustomQueryPropertiesWrapper customQueryProperties, ISort sort )
        {
            ((CustomQueryPropertiesWrapper)customQueryProperties).CoreObject.AddSortAttribute( (DisplayItemAttribute)sort.ItemID, (DisplayItemOrder)((long)sort.Order) );
        }

        /// <summary>
        /// Same order conversion as AddSortAttribute, but the sort column is a keyword type rather
        /// than an attribute number.
        /// </summary>
        public void AddSortKeywordType( ICustomQueryPropertiesWrapper customQueryProperties, IKeywordTypeWrapper keywordType, ISort sort )
        {
            ((CustomQueryPropertiesWrapper)customQueryProperties).CoreObject.AddSortAttribute( ((KeywordTypeWrapper)keywordType).CoreObject, (DisplayItemOrder)((long)sort.Order) );
        }

        /// <summary>
        /// convertToQuery turns a null core query into a null result, so an unknown ID gives null
        /// here.
        /// </summary>
        public IQuery GetUserDefinedCustomQuery( long customQueryID )
        {
            var customQuery = Meldanix.Core.CustomQuery.GetUserDefinedCustomQueryByID( _coreContext.Session as Session, customQueryID );
            return convertToQuery( customQuery );
        }

        /// <summary>
        /// The core query is wrapped directly, so a null result from the lookup is rejected by the
        /// wrapper's Guard instead of giving null as GetUserDefinedCustomQuery does.
        /// </summary>
        public ICustomQueryWrapper GetCustomQuery( long customQueryID )
        {
            return new CustomQueryWrapper( Meldanix.Core.CustomQuery.GetUserDefinedCustomQueryByID( _coreContext.Session as Session, customQueryID ) );
        }

        /// <summary>
        /// This is an iterator, so the query's groups are read only when enumeration starts, and
        /// again on each new enumeration.
        /// </summary>
        public IEnumerable<long> GetQueryDocumentTypeGroupIDs( ICustomQueryWrapper customQuery )
        {
            var documentTypeGroupList = ((CustomQueryWrapper)customQuery).CoreObject.GetDocumentTypeGroups();
            foreach( Meldanix.Core.DocumentTypeGroup documentTypeGroup in documentTypeGroupList )
            {
                yield return documentTypeGroup.ID;
            }
        }

        /// <summary>
        /// Iterator over the IDs of the document types chosen directly on the query; types reached
        /// only through a group are not included.
        /// </summary>
        public IEnumerable<long> GetQueryDocumentTypeIDs( ICustomQueryWrapper customQuery )
        {
            var documentTypeList = ((CustomQueryWrapper)customQuery).CoreObject.GetDocumentTypes();
            foreach( Meldanix.Core.DocumentType documentType in documentTypeList )
            {
                yield return documentType.ID;
            }
        }

        /// <summary>
        /// This is an iterator, so the group list is loaded when enumeration starts, and each new
        /// enumeration loads it again.
        /// </summary>
        public IEnumerable<Models.IDocumentTypeGroup> GetDocumentTypeGroups()
        {
            var coreDocumentTypeGroups = Meldanix.Core.DocumentTypeGroup.GetDocumentTypeGroups( _coreContext.Session as Session );
            foreach( Meldanix.Core.DocumentTypeGroup coreDocumentTypeGroup in coreDocumentTypeGroups )
            {
                // The document types of each group are copied into a list right away, so a group's
                // types are loaded when that group is yielded.
                yield return new Models.DocumentTypeGroup()
                {
                    DocumentTypeGroupID = coreDocumentTypeGroup.ID,
                    Name = coreDocumentTypeGroup.Name,
                    DocumentTypes = new List<Models.IDocumentType>( this.GetDocumentTypes( coreDocumentTypeGroup ) )
                };
            }
        }

        /// <summary>
        /// Iterator that maps each core document type in the group to a model, keeping the group ID
        /// that the core type reports.
        /// </summary>
        public IEnumerable<Models.IDocumentType> GetDocumentTypes( Meldanix.Core.DocumentTypeGroup documentTypeGroup )
        {
            var documentTypes = documentTypeGroup.GetDocumentTypes( _coreContext.Session as Session );
            foreach( Meldanix.Core.DocumentType documentType in documentTypes )
            {
                yield return new Models.DocumentType()
                {
                    DocumentTypeID = documentType.ID,
                    DocumentTypeGroupID = documentType.DocumentTypeGroupID,
                    Name = documentType.Name
                };
            }
        }

        /// <summary>
        /// Covers every document type of the session, with no filter, before the record types are
        /// sorted into stand-alone keyword types and record groups.
        /// </summary>
        public ICoreKeywordRecordConfiguration GetKeywordRecordConfiguration()
        {
            var keywordRecordTypes = getCoreKeywordRecordTypes();
            return createCoreKeywordRecordConfiguration( keywordRecordTypes );
        }

        /// <summary>
        /// Limits the configuration to the record types of the chosen document types and of every
        /// type in the chosen groups.
        /// </summary>
        public ICoreKeywordRecordConfiguration GetKeywordRecordConfiguration( IEnumerable<Models.IDocumentTypeGroup> documentTypeGroups, IEnumerable<Models.IDocumentType> documentTypes )
        {
            var keywordRecordTypes = getCoreKeywordRecordTypes( documentTypeGroups, documentTypes );
            return createCoreKeywordRecordConfiguration( keywordRecordTypes );
        }

        /// <summary>
        /// Unlike GetKeywordRecordConfiguration, this neither leaves out encrypted keyword types
        /// nor sorts by name; it only maps the stand-alone keyword types to models, lazily.
        /// </summary>
        public IEnumerable<IKeywordType> GetKeywordTypes()
        {
            var keywordRecordTypes = getCoreKeywordRecordTypes();
            return getCoreStandAloneKeywordTypes( keywordRecordTypes ).Select( kt => createKeywordTypeModel( kt ) );
        }

        /// <summary>
        /// Fills the list right away. The record types are made distinct, but their keyword types
        /// are not, so a keyword type held by two record groups is listed once for each.
        /// </summary>
        public IEnumerable<IKeywordType> GetKeywordRecordGroupTypes()
        {
            var keywordRecordTypes = getCoreKeywordRecordTypes();
            var keywordTypes = new List<IKeywordType>();
            return getKeywordsFromRecordGroup( keywordTypes, keywordRecordTypes );
        }

        /// <summary>
        /// Same as the unfiltered GetKeywordTypes, limited to the chosen groups and document types.
        /// </summary>
        public IEnumerable<IKeywordType> GetKeywordTypes( IEnumerable<Models.IDocumentTypeGroup> documentTypeGroups, IEnumerable<Models.IDocumentType> documentTypes )
        {
            var keywordRecordTypes = getCoreKeywordRecordTypes( documentTypeGroups, documentTypes );
            return getCoreStandAloneKeywordTypes( keywordRecordTypes ).Select( kt => createKeywordTypeModel( kt ) );
        }

        /// <summary>
        /// Same as the unfiltered GetKeywordRecordGroupTypes, limited to the chosen groups and
        /// document types.
        /// </summary>
        public IEnumerable<IKeywordType> GetKeywordRecordGroupTypes( IEnumerable<Models.IDocumentTypeGroup> documentTypeGroups, IEnumerable<Models.IDocumentType> documentTypes )
        {
            var keywordRecordTypes = getCoreKeywordRecordTypes( documentTypeGroups, documentTypes );
            var keywordTypes = new List<IKeywordType>();
            return getKeywordsFromRecordGroup( keywordTypes, keywordRecordTypes );
        }

        /// <summary>
        /// It appends into the list it is given and returns that same list, so the callers pass a
        /// fresh list each time.
        /// </summary>
        private IEnumerable<IKeywordType> getKeywordsFromRecordGroup( List<IKeywordType> keywordTypes, IEnumerable<KeywordRecordType> keywordRecordTypes )
        {
            // This loop enumerates the lazy record type chain, so any document type lookups behind
            // it run here.
            foreach( var keywordRecordType in getCoreKeywordRecordGroupTypes( keywordRecordTypes ) )
            {
                foreach( Meldanix.Common.Core.Keywords.KeywordType keywordType in keywordRecordType.KeywordTypes )
                {
                    keywordTypes.Add( createKeywordTypeModel( keywordType ) );
                }
            }

            return keywordTypes;
        }

        /// <summary>
        /// Loads every document type of the session; the overload below collects their record
        /// types.
        /// </summary>
        private IEnumerable<KeywordRecordType> getCoreKeywordRecordTypes()
        {
            var documentTypeList = Meldanix.Core.DocumentType.GetDocumentTypes( _coreContext.Session as Session );
            return this.getCoreKeywordRecordTypes( documentTypeList );
        }

        private IEnumerable<KeywordRecordType> getCoreKeywordRecordTypes( IEnumerable<Models.IDocumentTypeGroup> documentTypeGroups, IEnumerable<Models.IDocumentType> documentTypes )
        {
            // These are lazy queries, so each GetCoreDocumentType or GetCoreDocumentTypeGroup
            // lookup runs again every time the result is enumerated.
            var directDocTypes = documentTypes.Select( dt => this.GetCoreDocumentType( dt.DocumentTypeID ) );
            var groupDocTypeIDs = documentTypeGroups.Select( dtg => this.GetCoreDocumentTypeGroup( dtg.DocumentTypeGroupID ) );
            // Union removes duplicates, so a document type chosen directly and also through its
            // group is counted once. This relies on the equality the core document type objects
            // provide.
            var allDocTypes = directDocTypes.Union( groupDocTypeIDs.SelectMany( dtg => this.getCoreDocumentTypes( dtg ) ) );

            // The combined sequence goes to the overload taking IDocumentType, which casts each
            // element to the concrete core document type.
            return getCoreKeywordRecordTypes( allDocTypes );
        }

        /// <summary>
        /// The record types of all document types are joined without removing duplicates. A record
        /// type shared by several document types appears once for each until the Distinct in
        /// getCoreStandAloneKeywordTypes or getCoreKeywordRecordGroupTypes.
        /// </summary>
        private IEnumerable<KeywordRecordType> getCoreKeywordRecordTypes( IEnumerable<IDocumentType> documentTypes )
        {
            return documentTypes.SelectMany( dt => ((Meldanix.Core.DocumentType)dt).KeywordRecordTypes );
        }

        /// <summary>
        /// Stand-alone keyword types are filtered to non-encrypted ones, sorted by localized name
        /// and wrapped. Each record group is rebuilt as a new KeywordRecordType with the same ID
        /// and name, holding only its non-encrypted keyword types. A group with plain type A and
        /// encrypted type B thus comes out holding only A.
        /// </summary>
        private ICoreKeywordRecordConfiguration createCoreKeywordRecordConfiguration( IEnumerable<KeywordRecordType> keywordRecordTypes )
        {
            return new CoreKeywordRecordConfiguration()
            {
                KeywordTypes = this.getCoreStandAloneKeywordTypes( keywordRecordTypes ).Where( kt => !kt.IsEncrypted ).OrderBy( kt => kt.NameLocalized ).Select( kt => new KeywordTypeWrapper( kt ) ),
                KeywordRecordTypes = this.getCoreKeywordRecordGroupTypes( keywordRecordTypes ).OrderBy( krt => krt.NameLocalized ).Select( krt => new KeywordRecordType( krt.ID, krt.Name, new KeywordTypeList( krt.KeywordTypes.Where( kt => !kt.IsEncrypted ) ) ) ).Select( krt => new KeywordRecordTypeWrapper( krt ) )
            };
        }

        private IEnumerable<Meldanix.Common.Core.Keywords.KeywordType> getCoreStandAloneKeywordTypes( IEnumerable<KeywordRecordType> keywordRecordTypes )
        {
            // Only stand-alone record types give individual keyword types. Distinct merges a
            // keyword type that several document types share.
            return keywordRecordTypes.Where( krt => krt.Type == Meldanix.Keywords.KeywordStorageType.StandAlone ).SelectMany( krt => krt.KeywordTypes ).Distinct();
        }

        /// <summary>
        /// Distinct relies on the equality of the core record type objects. A record type of any
        /// storage type other than these two appears neither here nor in the stand-alone list.
        /// </summary>
        private IEnumerable<KeywordRecordType> getCoreKeywordRecordGroupTypes( IEnumerable<KeywordRecordType> keywordRecordTypes )
        {
            // Both row-grouped and column-grouped record types count as record groups.
            return keywordRecordTypes.Where( krt => krt.Type == Meldanix.Keywords.KeywordStorageType.GroupByRows || krt.Type == Meldanix.Keywords.KeywordStorageType.GroupByColumns ).Distinct();
        }

        /// <summary>
        /// The model's Name takes the localized name, not the raw core name.
        /// </summary>
        private IKeywordType createKeywordTypeModel( Meldanix.Common.Core.Keywords.KeywordType keywordType )
        {
            return new Models.KeywordType()
            {
                ID = keywordType.ID,
                Name = keywordType.NameLocalized
            };
        }

        public IQueryKeywordRecordConfiguration GetQueryKeywordRecordConfiguration( ICustomQueryWrapper customQuery )
        {
            IQueryKeywordRecordConfiguration configuration = new QueryKeywordRecordConfiguration();

            long queryID = customQuery.ID;
            // For an underlying list of keyword, encrypted keyword and record, the result holds
            // the keyword at sequence 0 and the record at sequence 2.
            long sequence = 0;

            // Keywords and keyword records come back in one mixed list, and their order sets each
            // item's sequence number.
            foreach( var keywordOrRecord in ((CustomQueryWrapper)customQuery).CoreObject.GetUserDefinedKeywords( _coreContext.Session as Session ) as IList)
            {
                if( keywordOrRecord is QueryKeyword )
                {
                    QueryKeyword queryKeyword = keywordOrRecord as QueryKeyword;
                    if( !queryKeyword.KeywordType.IsEncrypted )
                    {
                        // Encrypted keywords are left out of the returned configuration, matching
                        // the list of keyword types on offer, which also drops encrypted ones.
                        configuration.Keywords.Add( createKeyword( queryID, queryKeyword, sequence ) );
                    }
                }
                else if( keywordOrRecord is QueryRecord )
                {
                    QueryRecord queryRecord = keywordOrRecord as QueryRecord;
                    configuration.KeywordRecords.Add( createQueryKeywordRecord( queryID, queryRecord, sequence ) );
                }

                // The sequence is advanced for every item, including skipped encrypted keywords
                // and items of other types. So sequence numbers can have gaps, and they keep the
                // item's position in the query's full list.
                sequence++;
            }

            return configuration;
        }

        /// <summary>
        /// KeywordRecordID is always 0 here, including for keywords built inside a record by
        /// createQueryKeywordRecord. Value is the keyword's localized string, not its raw stored
        /// value.
        /// </summary>
        private IKeyword createKeyword( long queryID, QueryKeyword queryKeyword, long sequence )
        {
            return new Models.Keyword()
            {
                CurrencyFormatID = queryKeyword.KeywordType.CurrencyFormatID,
                KeywordRecordID = 0,
                KeywordTypeID = queryKeyword.KeywordType.ID,
                Operator = queryKeyword.Operator,
                QueryID = queryID,
                Relation = queryKeyword.Relation,
                Sequence = sequence,
                Value = queryKeyword.Keyword.GetLocalizedString()
            };
        }

        private IKeywordRecord createQueryKeywordRecord( long queryID, QueryRecord queryRecord, long sequence )
        {
            // It starts at -1 because the pre-increment in the Select makes the first keyword in a
            // record 0. The count restarts inside each record and covers only the keywords kept.
            long keywordSequence = -1;

            // A record holding keywords X, encrypted Y and Z gives X sequence 0 and Z sequence 1.
            // This differs from the outer sequence, which keeps gaps. ToList runs the Select at
            // once, so each kept keyword increments keywordSequence exactly once.
            return new Models.KeywordRecord()
            {
                KeywordRecordTypeID = queryRecord.KeywordGroup.ID,
                Relation = queryRecord.Relation,
                Sequence = sequence,
                QueryID = queryID,
                Keywords = queryRecord.Keywords.Where( k => !k.KeywordType.IsEncrypted ).Select( k => this.createKeyword( queryID, k, ++keywordSequence ) ).ToList()
            };
        }

        /// <summary>
        /// The core query is created through the session from the unwrapped properties, and the
        /// result goes through convertToQuery, which gives null if the core call returns null.
        /// </summary>
        public IQuery CreateUserDefinedCustomQuery( ICustomQueryPropertiesWrapper customQueryProperties )
        {
            var customQuery = Meldanix.Core.CustomQuery.CreateUserDefinedCustomQuery( _coreContext.Session as Session, ((CustomQueryPropertiesWrapper)customQueryProperties).CoreObject );
            return convertToQuery( customQuery );
        }

        public void UpdateUserDefinedCustomQuery( IQuery query, ICustomQueryPropertiesWrapper customQueryProperties )
        {
            var existing = ((CustomQueryWrapper)query.CustomQuery).CoreObject;
            // This checks only the wrapped core object. A query whose CustomQuery is not a
            // CustomQueryWrapper throws InvalidCastException at the cast above before this check
            // is reached.
            if( existing == null )
            {
                throw new ArgumentException( "customQuery", "Invalid Custom Query object specified." );
            }

            // The existing core query is updated through the session from the new unwrapped
            // properties.
            Meldanix.Core.CustomQuery.UpdateUserDefinedCustomQuery( _coreContext.Session as Session, existing, ((CustomQueryPropertiesWrapper)customQueryProperties).CoreObject );
        }

        /// <summary>
        /// This is an iterator, so the current user's queries are loaded when enumeration starts,
        /// and each one is converted as it is yielded.
        /// </summary>
        public IEnumerable<IQuery> GetUserDefinedCustomQueries()
        {
            var queryList = Meldanix.Core.CustomQuery.GetUserDefinedCustomQueriesForUser( _coreContext.Session as Session );
            foreach( Meldanix.Core.CustomQuery customQuery in queryList )
            {
                var query = convertToQuery( customQuery );
                yield return query;
            }
        }

        public void ValidateKeywordTypes( IEnumerable<long> documentTypeGroupIDs, IEnumerable<long> documentTypeIDs, IEnumerable<IKeywordRecord> keywordRecords, IEnumerable<IKeyword> keywords )
        {
            // Nothing is checked when no document type is configured, either directly or through a
            // group, so any keyword or record is then accepted.
            var configuredDocumentTypes = getDocumentTypesFromDocumentTypeGroup( documentTypeGroupIDs ).Union( this.getDocumentTypes( documentTypeIDs ) );
            // configuredDocumentTypes is a lazy Union, so this Any and each Any inside the loops
            // enumerate it again, reloading groups and document types from the session each time.
            if( configuredDocumentTypes.Any() )
            {
                if( keywordRecords.Any() )
                {
                    foreach( IKeywordRecord keywordRecord in keywordRecords )
                    {
                        // A record type passes if any one configured document type carries it; it
                        // need not belong to all of them.
                        if( !configuredDocumentTypes.Any( dt => dt.KeywordRecordTypes.ContainsID( keywordRecord.KeywordRecordTypeID ) ) )
                        {
                            // Checking stops at the first failing record. Keywords are checked
                            // only after every record has passed.
                            throw new ArgumentException( $"Keyword Record Type {keywordRecord.KeywordRecordTypeID} not found in configured Document Types.", "KeywordType" );
                        }
                    }
                }

                if( keywords.Any() )
                {
                    foreach( IKeyword keyword in keywords )
                    {
                        // A keyword type passes if any one configured document type carries it,
                        // the same rule as for records.
                        if( !configuredDocumentTypes.Any( dt => dt.KeywordTypes.ContainsID( keyword.KeywordTypeID ) ) )
                        {
                            throw new ArgumentException( $"Keyword Type {keyword.KeywordTypeID} not found in configured Document Types.", "KeywordType" );
                        }
                    }
                }
            }
        }
        #region COM_Backlog
        /// <summary>
        /// Loads all groups of the session and finds the one with the given ID.
        /// </summary>
        private IDocumentTypeGroup GetCoreDocumentTypeGroup( long documentTypeGroupID )
        {
            return this.GetCoreDocumentTypeGroups().Find( documentTypeGroupID );
        }

        private DocumentTypeGroupList GetCoreDocumentTypeGroups()
        {
            return Meldanix.Core.DocumentTypeGroup.GetDocumentTypeGroups( _coreContext.Session as Session );
        }
        
        /// <summary>
        /// Loads all document types of the session on each call and finds the one with the given
        /// ID.
        /// </summary>
        public IDocumentType GetCoreDocumentType( long documentTypeID )
        {
            return this.GetCoreDocumentTypes().Find( documentTypeID );
        }

        public DocumentTypeList GetCoreDocumentTypes()
        {
            return Meldanix.Core.DocumentType.GetDocumentTypes( _coreContext.Session as Session );
        }

        /// <summary>
        /// The group must be a concrete core DocumentTypeGroup, as the groups returned by
        /// GetCoreDocumentTypeGroup are.
        /// </summary>
        private DocumentTypeList getCoreDocumentTypes( IDocumentTypeGroup documentTypeGroup )
        {
            return ((Meldanix.Core.DocumentTypeGroup)documentTypeGroup).GetDocumentTypes( _coreContext.Session as Session );
        }

        public IKeywordTypeWrapper GetCoreKeywordType( long keywordTypeID )
        {
            // If the ID is not in the data source's keyword types, Find's result goes to the
            // wrapper constructor, which rejects null through Guard.
            return new KeywordTypeWrapper( Meldanix.Common.Core.Keywords.KeywordType.GetKeywordTypes( _coreContext.Session.DataSourceName ).Find( keywordTypeID ) );
        }

        /// <summary>
        /// Makes an empty value bound to the session; AddKeywordRecord fills it through
        /// TrySetNormalizedValue.
        /// </summary>
        public IKeywordValue CreateCoreKeywordValue( Meldanix.Common.Core.Keywords.KeywordType keywordType )
        {
            return keywordType.CreateKeywordValue( _coreContext.Session );
        }

        /// <summary>
        /// Copies the model field by field; KeywordTypeID becomes KeyTypeID and KeywordRecordID
        /// becomes RecordID.
        /// </summary>
        public IUserDefinedQueryKeywordWrapper CreateUserDefinedQueryKeyword( IKeyword keyword )
        {
            return new UserDefinedQueryKeywordWrapper( new UserDefinedQueryKeyword()
            {
                CurrencyFormatID = keyword.CurrencyFormatID,
                KeyTypeID = keyword.KeywordTypeID,
                Operator = keyword.Operator,
                QueryID = keyword.QueryID,
                RecordID = keyword.KeywordRecordID,
                Relation = keyword.Relation,
                Sequence = keyword.Sequence,
                Value = keyword.Value
            } );
        }

        /// <summary>
        /// The core factory builds the QueryKeyword with the same user-defined query type that
        /// AddKeywordRecord uses for its records.
        /// </summary>
        public IQueryKeywordWrapper CreateQueryKeyword( IUserDefinedQueryKeywordWrapper userDefinedQueryKeyword )
        {
            var wrapper = (UserDefinedQueryKeywordWrapper)userDefinedQueryKeyword;
            return new QueryKeywordWrapper( QueryKeyword.CreateQueryKeyword( _coreContext.Session as Session, wrapper.CoreObject, Meldanix.Keywords.KeyQueryType.UserDefinedQuery ) );
        }
        #endregion
        #region Validation
        /// <summary>
        /// Group IDs that match no group of the session are skipped without error, so only known
        /// IDs add document types.
        /// </summary>
        private IEnumerable<Meldanix.Core.DocumentType> getDocumentTypesFromDocumentTypeGroup( IEnumerable<long> documentTypeGroupIDs )
        {
            return this.GetCoreDocumentTypeGroups()
                .Where( dtg => documentTypeGroupIDs.Contains( dtg.ID ) )
                .SelectMany( dtg => dtg.GetDocumentTypes( _coreContext.Session as Session ) );
        }

        /// <summary>
        /// Unknown IDs are skipped here too. If every given ID is unknown, the result is empty and
        /// ValidateKeywordTypes checks nothing.
        /// </summary>
        private IEnumerable<Meldanix.Core.DocumentType> getDocumentTypes( IEnumerable<long> documentTypeIDs )
        {
            return this.GetCoreDocumentTypes()
                .Where( dt => documentTypeIDs.Contains( dt.ID ) );
        }
        #endregion
        #region AWP_Backlog

        private IQuery convertToQuery( Meldanix.Core.CustomQuery customQuery )
        {
            // A null core query, for example when an ID is not found, gives null rather than an
            // exception.
            if( customQuery != null )
            {
                // Most fields are copied one to one. DisplayName takes the localized name while
                // Name keeps the raw one, and Type is cast to CustomQueryType by numeric value.
                return new Models.Query()
                {
                    CustomQuery = new CustomQueryWrapper( customQuery ),
                    AllowTextSearch = customQuery.AllowTextSearch,
                    BinaryOperator = customQuery.BinaryOperator,
                    DropDown = customQuery.DropDown,
                    FolderFilter = customQuery.FolderFilter,
                    HTML = customQuery.HTML,
                    IconID = customQuery.IconID,
                    ID = customQuery.ID,
                    Instructions = customQuery.Instructions,
                    KeywordDropDown = customQuery.KeywordDropDown,
                    MobileReady = customQuery.MobileReady,
                    Name = customQuery.Name,
                    DisplayName = customQuery.NameLocalized,
                    QueryWarningLevel = customQuery.QueryWarningLevel,
                    RawFlags = customQuery.RawFlags,
                    SmallIconID = customQuery.SmallIconID,
                    SortByDocumentType = customQuery.SortByDocumentType,
                    SortByFolderType = customQuery.SortByFolderType,
                    SortOrder = customQuery.SortOrder,
                    Type = (CustomQueryType)customQuery.Type,
                    UnaryOperator = customQuery.UnaryOperator,
                    UseKeywordEdit = customQuery.UseKeywordEdit,
                    UseOrForDuplicates = customQuery.UseOrForDuplicates,
                    WorkflowFilterOnly = customQuery.WorkflowFilterOnly
                };
            }

            return null;
        }

        private void addDocumentDate( Meldanix.Core.CustomQuery.CustomQueryProperties customQueryProperties, IDocumentDate documentDate )
        {
            // Each case sets DateOptions (none, dynamic or static) together with the default date
            // type; any DateType not listed here throws.
            switch( documentDate.DateType )
            {
                // No date: the date options and the default date type are both set to their
                // no-date constants.
                case DateType.None:
                    customQueryProperties.DateOptions = Meldanix.Core.CustomQuery.CQDateConstant.NO_CQ_DATE;
                    customQueryProperties.SetDefaultDateType( Meldanix.Core.User.DefaultDate.NO_DATE );
                    break;
                case DateType.Today:
                case DateType.StartOfWeek:
                case DateType.EndOfWeek:
                case DateType.StartOfMonth:
                case DateType.EndOfMonth:
                case DateType.StartOfYear:
                case DateType.EndOfYear:
                    // Relative dates such as today or the start of the month are stored as dynamic
                    // dates.
                    customQueryProperties.DateOptions = Meldanix.Core.CustomQuery.CQDateConstant.DYNAMIC_DATE;
                    // DateType and DefaultDate must keep matching numbers and names for these
                    // members; convertEnumValue throws at save time if either enum is renumbered
                    // or renamed.
                    customQueryProperties.SetDefaultDateType( this.convertEnumValue<Meldanix.Core.User.DefaultDate, DateType>( (long)documentDate.DateType ) );
                    break;
                case DateType.DayOfWeek:
                    if( !documentDate.DayOfWeek.HasValue )
                    {
                        throw new ArgumentException( $"Document Date Type specified as Day of Week but no value was specified for day of week.", "DayOfWeek" );
                    }

                    customQueryProperties.DateOptions = Meldanix.Core.CustomQuery.CQDateConstant.DYNAMIC_DATE;
                    // Day-of-week dates pass the stored day value straight through instead of
                    // going through convertEnumValue, so they need no matching DefaultDate name.
                    customQueryProperties.SetDefaultDateType( documentDate.DayOfWeek.Value );
                    break;
                case DateType.SpecifiedDate:
                case DateType.SpecifiedWeek:
                case DateType.SpecifiedMonth:
                case DateType.SpecifiedYear:
                    // A chosen date, week, month or year is stored as a static date, mapped
                    // through convertEnumValue with no span.
                    customQueryProperties.DateOptions = Meldanix.Core.CustomQuery.CQDateConstant.STATIC_DATE;
                    customQueryProperties.SetDefaultDateType( this.convertEnumValue<Meldanix.Core.User.DefaultDate, DateType>( (long)documentDate.DateType ) );
                    break;
                case DateType.SpecifiedLastNDays:
                case DateType.SpecifiedLastNWeeks:
                case DateType.SpecifiedLastNMonths:
                case DateType.SpecifiedLastNYears:
                    if( !documentDate.Span.HasValue )
                    {
                        // The parameter name reported is always SpecifiedLastNDays, even when the
                        // week, month or year variant was requested.
                        throw new ArgumentException( $"The Document Date Type specified requires a number 'N', which was not specified.", DateType.SpecifiedLastNDays.ToString() );
                    }

                    customQueryProperties.DateOptions = Meldanix.Core.CustomQuery.CQDateConstant.STATIC_DATE;
                    // The span N is passed with the date type, so "last 3 weeks" is
                    // SpecifiedLastNWeeks with Span 3.
                    customQueryProperties.SetDefaultDateType( this.convertEnumValue<Meldanix.Core.User.DefaultDate, DateType>( (long)documentDate.DateType ), documentDate.Span.Value );
                    break;
                default:
                    throw new ArgumentException( $"Invalid Document Date Type assigned to Query.", "documentDateType" );
            }
        }

        /// <summary>
        /// Maps one enum to another by numeric value, and only when both enums give that value the
        /// same name. If the names differ or the destination has no such value, it throws rather
        /// than map silently to the wrong member.
        /// </summary>
        private DestinationEnum convertEnumValue<DestinationEnum, SourceEnum>( long sourceValueID )
            where DestinationEnum : struct, IComparable, IFormattable, IConvertible
            where SourceEnum : struct, IComparable, IFormattable, IConvertible
        {
            // If DateType and DefaultDate both name value n "Today", the result is
            // DefaultDate.Today. If DefaultDate names n differently, or has no member n, an
            // ArgumentException is thrown.
            var destinationType = typeof( DestinationEnum );
            // Enum.GetName returns null when the destination enum has no member with this number,
            // which sends control to the else branch.
            var destinationValueName = Enum.GetName( destinationType, sourceValueID );
            if( destinationValueName != null )
            {
                var sourceType = typeof( SourceEnum );
                var sourceValueName = Enum.GetName( sourceType, sourceValueID );
                // string.Compare is case-sensitive and culture-aware here, so a member named
                // differently only by case in the two enums is rejected.
                if( string.Compare( sourceValueName, destinationValueName ) != 0 )
                {
                    throw new ArgumentException( $"The name of source enum value {sourceType}.{sourceValueName} ({sourceValueID}) differed from the destination enum value name {destinationType}.{destinationValueName}.", sourceType.ToString() );
                }
            }
            else
            {
                throw new ArgumentException( $"The source enum value '{sourceValueID}' was not found in the destination enum '{destinationType}'.", typeof( SourceEnum ).ToString() );
            }

            // Reached only after the destination enum has a member with this number and the source
            // enum gives it the same name.
            return Enum<DestinationEnum>.Parse( sourceValueID );
        }

        public bool IsUserDefinedCustomQueriesLicensed()
        {
            // The license manager is looked up by the data source name of the session.
            var licenseManager = LicenseManager.GetLicenseManager( _coreContext.Session.DataSourceName );
            // The product is checked against the license manager of the session's data source.
            return licenseManager.IsProductLicensed( (Meldanix.ProductType)744 );
        }

        public bool HasDocumentInformationPrivilege()
        {
            // It returns false instead of throwing when the context's session is not a core
            // Session.
            Session session = _coreContext.Session as Session;
            // The null check comes first, so the permission check is never called without a core
            // Session.
            return session != null && User.AccessPermissionsWithOverrides( session, ClientPrivilege.UseDocumentInformation );
        }
        #endregion
    }
}

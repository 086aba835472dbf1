/*
 * Wraps one docpackettemplate data row as a read-only template. Static factories load templates
 * through DocumentPacketDataAccess, and instance properties decode the row's flag, watermark and
 * file type columns. Related data is loaded on first access under one shared lock and cached on
 * the instance: keyword patterns, custom queries, item sets and the date filter keyword type.
 * GetItemSetsAndItems walks the cached item sets in order and asks each one for its work items
 * against a primary item.
 */
using System;
using Meldanix.Common.Core.Keywords;
using System.Collections.Generic;
using System.Linq;

using Meldanix.Common;
using Meldanix.Core.DocumentPackets.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Logging;
using FenteLor;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.DocumentPackets
{
    using Workflow = Meldanix.Workflow;

    public class DocPacketTemplate
        : CoreDataObjectContainerDataSourceBased< docpackettemplate >, IDataIndexed,
        IDataIndexedById, IDataIndexedByName, IEquatable< DocPacketTemplate >
    {
        /// <summary>
        /// Checks that session is not null and id is above zero. It then builds a new data access
        /// object for this one lookup and returns whatever that lookup gives for the template
        /// number.
        /// </summary>
        public static DocPacketTemplate FromID( Session session, long id )
        {
            Guard.VerifyArgumentNotNull( session, "session" );
            Guard.VerifyArgumentGreaterThanZero( id, "id" );

            var dataAccess = new DocumentPacketDataAccess( session );
            return ( dataAccess.GetDocumentPacketTemplate( id ) );
        }

        /// <summary>
        /// Goes through FromID with ADHOC_TEMPLATENUM (1), so it runs the same checks and a fresh
        /// lookup on every call.
        /// </summary>
        public static DocPacketTemplate GetAdHocTemplate( Session session )
        {
            return ( FromID( session, ADHOC_TEMPLATENUM ) );
        }

        /// <summary>
        /// The session's user is passed along with the query, not just the session's data source.
        /// </summary>
        public static DocPacketTemplateList AllDocPacketTemplates( Session session )
        {
            Guard.VerifyArgumentNotNull( session, "session" );

            var dataAccess = new DocumentPacketDataAccess( session );
            return ( dataAccess.GetAllDocPacketTemplates( session.User ) );
        }

        public static DocPacketTemplateList DocPacketTemplatesForDocTypeID( Session session, long doctypeid )
        {
            Guard.VerifyArgumentNotNull( session, "session" );
            Guard.VerifyArgumentGreaterThanZero( doctypeid, "doctypeid" );

            var dataAccess = new DocumentPacketDataAccess( session );
            return ( dataAccess.GetDocPacketTemplatesForDocTypeID( doctypeid, session.User ) );
        }

        public const long ADHOC_TEMPLATENUM = 1;

        /// <summary>The canvas services' name of <see cref="ADHOC_TEMPLATENUM"/>.</summary>
        public const long AdHocTemplateID = ADHOC_TEMPLATENUM;


        /// <summary>
        /// Obsolete with error set to true, so any direct call in source fails to compile. No data
        /// source name is set here.
        /// </summary>
        [Obsolete("The parameterless constructor is to be used only by Meldanix.Data", true)]
        public DocPacketTemplate()
        {
        }

        /// <summary>
        /// The data source name is kept because the lazy properties below use it, not a session, to
        /// reach KeywordType.FromID and DocumentPacketDataAccess.
        /// </summary>
        internal DocPacketTemplate( string dataSourceName, docpackettemplate dataobject )
            : base( dataobject )
        {
            Guard.VerifyArgumentNotNull( dataobject, "dataobject" );
            Guard.VerifyArgumentNotNull( dataSourceName, "dataSourceName" );
            this.DataSourceName = dataSourceName;
        }

        public long ID
        {
            get { return ( this.dataObject.docpackettmplnum ); }
        }

        public string Name
        {
            get { return ( this.dataObject.docpackettmplname ); }
        }

        /// <summary>
        /// Compares template numbers only, so two separately loaded instances of the same row are
        /// equal even if their other columns differ.
        /// </summary>
        public bool Equals( DocPacketTemplate other )
        {
            return ( ID.Equals( other.ID ) );
        }

        public long DocTypeID 
        {
            get { return ( this.dataObject.itemtypenum ); }
        }

        /// <summary>
        /// Returns the filetypenum column cast to DocPacketFileType until the internal setter
        /// stores a nonzero value, and from then on returns that stored value. Setting it back to
        /// zero brings back the column value.
        /// </summary>
        public DocPacketFileType FileType
        {
            get
            {
                if ( _fileType == 0 )
                {
                    lock (_lock)
                    {
                        if ( _fileType == 0 )
                        {
                            return ( (DocPacketFileType)this.dataObject.filetypenum );
                        }
                    }
                }
                return ( _fileType );
            }
            internal set
            {
                _fileType = value;
            }
        }

        public long MaxItemSetItems
        {
            get { return ( this.dataObject.maxcontentsetitems ); }
        }

        public string HeaderText
        {
            get { return ( this.dataObject.headertext ); }
        }

        public string FooterText
        {
            get { return ( this.dataObject.footertext ); }
        }

        /// <summary>
        /// Only the watermark property that matches this type returns its column; the other two
        /// return an empty string or 0.
        /// </summary>
        public WatermarkType WatermarkType
        {
            get { return ( (WatermarkType)this.dataObject.watermarktype ); }
        }

        public string WatermarkText
        {
            get
            {
                // Any type other than Text hides the stored text, including a number that matches
                // no enum member.
                if ( this.WatermarkType != WatermarkType.Text )
                {
                    return ( string.Empty );
                }
                return ( this.dataObject.watermarktext );
            }
        }

        public string WatermarkFilePath
        {
            get
            {
                if ( this.WatermarkType != WatermarkType.File )
                {
                    return ( string.Empty );
                }
                return ( this.dataObject.watermarkfilepath );
            }
        }

        /// <summary>
        /// 0 is returned whenever the watermark type is not Document, even if watermarkitemnum
        /// holds a number.
        /// </summary>
        public long WatermarkDocHandle
        {
            get
            {
                if ( this.WatermarkType != WatermarkType.Document )
                {
                    return ( 0 );
                }
                return ( this.dataObject.watermarkitemnum );
            }
        }

        /// <summary>
        /// Each capability property from here to DisableDocumentRetrieval casts the raw
        /// privilegesflags value to PrivilegesFlags and tests a single flag with HasFlag.
        /// Privileges exposes the raw number.
        /// </summary>
        public bool CanChangeDefaultFileType
        {
            get
            {
                return ( ( (PrivilegesFlags)this.dataObject.privilegesflags ).HasFlag( PrivilegesFlags.ChangeDefaultFileType ) );
            }
        }

        public bool CanDisplayUI
        {
            get
            {
                return ( ( (PrivilegesFlags)this.dataObject.privilegesflags ).HasFlag( PrivilegesFlags.DisplayUI ) );
            }
        }

        public bool CanChangeKeywordValues
        {
            get
            {
                return ( ( (PrivilegesFlags)this.dataObject.privilegesflags ).HasFlag( PrivilegesFlags.ChangeKeywordValues ) );
            }
        }

        public bool CanReorderDocuments
        {
            get
            {
                return ( ( (PrivilegesFlags)this.dataObject.privilegesflags ).HasFlag( PrivilegesFlags.ReorderDocuments ) );
            }
        }

        public bool CanReorderPages
        {
            get
            {
                return ( ( (PrivilegesFlags)this.dataObject.privilegesflags ).HasFlag( PrivilegesFlags.ReorderPages ) );
            }
        }

        public bool SupportsInteractiveDocComp
        {
            get
            {
                return ( ( (PrivilegesFlags)this.dataObject.privilegesflags ).HasFlag( PrivilegesFlags.InteractiveDocComp ) );
            }
        }

        public bool DisableDocumentRetrieval
        {
            get
            {
                return ( ( (PrivilegesFlags)this.dataObject.privilegesflags ).HasFlag( PrivilegesFlags.DisableDocRetrieval ) );
            }
        }

        public long Privileges
        {
            get { return ( this.dataObject.privilegesflags ); }
        }

        /// <summary>
        /// Same pattern as the privilege properties, but over the separate flags column cast to
        /// TemplateFlags. Flags exposes that raw value.
        /// </summary>
        public bool DisplayFinalPacketAfterGeneration
        {
            get
            {
                return ( ( (TemplateFlags)this.dataObject.flags ).HasFlag( TemplateFlags.DisplayFinalPacket ) );
            }
        }

        public bool UseDateRangeForPacketContent
        {
            get
            {
                return ( ( (TemplateFlags)this.dataObject.flags ).HasFlag( TemplateFlags.UseDateRangeForPortfolioContent ) );
            }
        }

        public bool IncludeDocumentNotes
        {
            get
            {
                return ( ( (TemplateFlags)this.dataObject.flags ).HasFlag( TemplateFlags.IncludeDocumentNotes ) );
            }
        }

        public bool PreventDuplicateDocs
        {
            get
            {
                return ( ( (TemplateFlags)this.dataObject.flags ).HasFlag( TemplateFlags.PreventDuplicateDocs ) );
            }
        }

        public bool CanGenerateWithScheduler
        {
            get
            {
                return ( ( (TemplateFlags)this.dataObject.flags ).HasFlag( TemplateFlags.GenerateWithScheduler ) );
            }
        }

        /// <summary>
        /// Tests GenerateWithoutScheduler, not the flag CanGenerateWithScheduler tests. The two
        /// properties are computed independently of each other.
        /// </summary>
        public bool CanGenerateWithAppServer
        {
            get
            {
                return ( ( (TemplateFlags)this.dataObject.flags ).HasFlag( TemplateFlags.GenerateWithoutScheduler ) );
            }
        }

        public long Flags
        {
            get { return ( this.dataObject.flags ); }
        }

        public long DateRangeKeyTypeNum
        {
            get { return ( this.dataObject.daterangekeytypenum ); }
        }

        /// <summary>
        /// Returns null without a lookup when DateRangeKeyTypeNum is zero or negative. Otherwise
        /// the first read resolves the keyword type in this template's data source and caches it.
        /// An unknown number throws InvalidConfigurationException and caches nothing, so later
        /// reads repeat the lookup.
        /// </summary>
        public KeywordType DateFilterKeywordType
        {
            get
            {
                if ( ( DateRangeKeyTypeNum > 0 ) && ( _dateFilterKeywordType == null ) )
                {
                    lock (_lock)
                    {
                        // Checked again inside the lock because another thread may have finished
                        // the lookup while this one waited.
                        if ( _dateFilterKeywordType == null )
                        {
                            KeywordType keytype = KeywordType.FromID( this.DataSourceName, DateRangeKeyTypeNum );
                            if ( keytype == null )
                            {
                                throw new InvalidConfigurationException( string.Format( "Invalid Keyword Type {0}", DateRangeKeyTypeNum ) );
                            }
                            _dateFilterKeywordType = keytype;
                        }
                    }
                }
                return ( _dateFilterKeywordType );
            }
        }

        /// <summary>
        /// Loaded once per instance. Each pair holds a keyword type number and its value pattern,
        /// in the order the data access returns the rows. Callers get the cached list itself, so
        /// any change one caller makes is seen by all later callers.
        /// </summary>
        public List< KeyValuePair< long, string > > DocPacketKeywordTemplates
        {
            get
            {
                if ( _docPacketKeywordTemplates == null )
                {
                    lock (_lock)
                    {
                        if ( _docPacketKeywordTemplates == null )
                        {
                            var dataAccess = new DocumentPacketDataAccess( this.DataSourceName );
                            // The list is filled before it is assigned, so a caller outside the
                            // lock never sees it while it is still being filled.
                            var keywordTemplates = new List< KeyValuePair< long, string > >();
                            foreach ( DocPacketTemplateKeyType keytype in dataAccess.GetKeyTypesForDocPacketTemplate( this.ID ) )
                            {
                                keywordTemplates.Add( new KeyValuePair< long, string >( keytype.KeywordTypeID, keytype.KeyValuePattern ) );
                            }
                            _docPacketKeywordTemplates = keywordTemplates;
                        }
                    }
                }
                return ( _docPacketKeywordTemplates );
            }
        }

        /// <summary>
        /// On first read, queries the custom queries for this template number and caches them. The
        /// internal setter replaces the cache directly, so a loader can supply the list without a
        /// query. Assigning null makes the next read query again.
        /// </summary>
        public List< Tuple< DocPacketTemplateCustomQuery, string > >  CustomQueries
        {
            get
            {
                if ( _customQueries == null )
                {
                    lock (_lock)
                    {
                        if ( _customQueries == null )
                        {
                            var dataAccess = new DocumentPacketDataAccess( this.DataSourceName );
                            _customQueries = dataAccess.GetCustomQueriesForTemplate( this.ID );
                        }
                    }
                }
                return ( _customQueries );
            }
            internal set
            {
                _customQueries = value;
            }
        }

        /// <summary>
        /// Same lazy, locked load as CustomQueries. The order of this list is the order in which
        /// GetItemSetsAndItems returns its pairs.
        /// </summary>
        public DocPacketTemplateItemSetList ItemSets
        {
            get
            {
                if ( _itemSets == null )
                {
                    lock (_lock)
                    {
                        if ( _itemSets == null )
                        {
                            var dataAccess = new DocumentPacketDataAccess( this.DataSourceName );
                            _itemSets = dataAccess.GetItemSetsForDocPacketTemplate( this.ID );
                        }
                    }
                }
                return ( _itemSets );
            }
            internal set
            {
                _itemSets = value;
            }
        }

        /// <summary>
        /// Returns one pair per item set, in ItemSets order. It throws InvalidOperationException
        /// before touching any set when Utility.GetItem returns null for the primary id. Table of
        /// contents sets are paired with null, and GetItems is not called for them. When the
        /// template both displays UI and supports interactive composition, document template sets
        /// get an empty sequence and nothing is composed. Every other set calls GetItems, which may
        /// compose a document or run a portfolio query.
        /// </summary>
        public IEnumerable< KeyValuePair< DocPacketTemplateItemSet, IEnumerable< Workflow.IWorkItem > > > GetItemSetsAndItems( Session session, long primarydocid, string xmlForDocComp )
        {
            Guard.VerifyArgumentNotNull( session, "session" );

            var primaryItem = Utility.GetItem( session, primarydocid );
            if ( primaryItem == null )
            {
                throw new System.InvalidOperationException( string.Format( "Template {0}: Invalid Doc Packet Primary Id {1}", ToString(), primarydocid ) );
            }

            var itemsets = new List< KeyValuePair< DocPacketTemplateItemSet, IEnumerable< Workflow.IWorkItem > > >();
            foreach ( DocPacketTemplateItemSet itemset in this.ItemSets )
            {
                if( itemset.IsTableOfContents )
                {
                    itemsets.Add( new KeyValuePair< DocPacketTemplateItemSet, IEnumerable< Workflow.IWorkItem > >( itemset, null ) );
                }
                else
                {
                    IEnumerable < Workflow.IWorkItem > items;
                    if ( this.CanDisplayUI && this.SupportsInteractiveDocComp && itemset.ItemSetType == ItemSetType.DocTemplate )
                    {
                        items = Enumerable.Empty< Workflow.IWorkItem >();
                    }
                    else
                    {

                        items = itemset.GetItems( session, primaryItem, xmlForDocComp );
                    }
                    itemsets.Add( new KeyValuePair< DocPacketTemplateItemSet, IEnumerable< Workflow.IWorkItem > >( itemset, items ) );
                }
            }

            // The outer list is fully built, but portfolio sets return a LINQ Cast, which converts
            // items only when the caller enumerates it.
            return ( itemsets );
        }

        /// <summary>
        /// Gives the number, then the quoted name. For example, template 5 named Claims gives 5
        /// 'Claims'. The exception message above uses this.
        /// </summary>
        public override string ToString()
        {
            return ( string.Format( "{0} '{1}'", this.ID, this.Name ) );
        }


        /// <summary>
        /// One lock guards all four lazy loads, so one load waits for any other load already in
        /// progress on this instance.
        /// </summary>
        private readonly object _lock = new object();
        private List< KeyValuePair< long, string > > _docPacketKeywordTemplates;

        private DocPacketTemplateItemSetList _itemSets;
        private List< Tuple< DocPacketTemplateCustomQuery, string > > _customQueries;

        /// <summary>
        /// Zero means no override has been stored, and FileType then falls back to the column.
        /// </summary>
        private DocPacketFileType _fileType;

        private KeywordType _dateFilterKeywordType;
    }
}

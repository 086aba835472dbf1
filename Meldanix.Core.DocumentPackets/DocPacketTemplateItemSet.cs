/*
 * Wraps one docpacketitemset row: a numbered step in a packet template that says where its work
 * items come from. GetItems switches on the set's type and returns one of four things: the primary
 * item itself, one document composed from a composition template, or the documents reached from
 * the primary item through a portfolio relation or a portfolio type. ItemSetTypeID holds the
 * composition template, relation or type number, and a bad number raises
 * InvalidConfigurationException. Date filter settings are decoded here, and DATERANGE_DONTFILTER
 * marks a set excluded from filtering.
 */
using System;
using Meldanix.Common.Core.Keywords;
using System.Collections.Generic;
using System.Linq;

using Meldanix.Common;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Logging;
using FenteLor;
using Meldanix.Workflow.Portfolios;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.DocumentPackets
{
    using Workflow = Meldanix.Workflow;

    public class DocPacketTemplateItemSet
        : CoreDataObjectContainerDataSourceBased< docpacketitemset >, IDataIndexed,
        IDataIndexedById, IDataIndexedByName, IEquatable< DocPacketTemplateItemSet >
    {
        /// <summary>
        /// Together with the OverrideDateRangeKeyword flag, this value means no date filtering.
        /// Because it is below zero, DateFilterKeywordType returns null for it.
        /// </summary>
        public const long DATERANGE_DONTFILTER = -2;


        public DocPacketTemplateItemSet()
        {
        }

        public long ID
        {
            get { return ( this.dataObject.packetitemsetnum ); }
        }

        public string Name
        {
            get { return ( this.dataObject.packetitemsetname ); }
        }

        /// <summary>
        /// Compares item set numbers only.
        /// </summary>
        public bool Equals( DocPacketTemplateItemSet other )
        {
            return ( ID.Equals( other.ID ) );
        }

        public long DocPacketTemplateID
        {
            get { return ( this.dataObject.docpackettmplnum ); }
        }

        public ItemSetType ItemSetType
        {
            get { return ( (ItemSetType)this.dataObject.packetitemsettype ); }
        }

        public long ItemSetTypeID
        {
            get { return ( this.dataObject.packetitemsettypeid ); }
        }

        public long SeqNum
        {
            get { return ( this.dataObject.seqnum ); }
        }

        public long NumCopies
        {
            get { return ( this.dataObject.numcopies ); }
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
        /// Zero, negative numbers and DATERANGE_DONTFILTER give null without a lookup. Any other
        /// number is resolved once and cached. An unknown number throws
        /// InvalidConfigurationException without caching, so the next read tries again.
        /// </summary>
        public KeywordType DateFilterKeywordType
        {
            get
            {
                if ( ( DateRangeKeyTypeNum > 0 ) && ( _dateFilterKeywordType == null ) )
                {
                    lock (_lock)
                    {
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

        public bool Required
        {
            get
            {
                return ( ( (ItemSetFlags)this.dataObject.flags ).HasFlag( ItemSetFlags.Required ) );
            }
        }

        public bool OverrideDateRangeKeywordType
        {
            get
            {
                return ( ( (ItemSetFlags)this.dataObject.flags ).HasFlag( ItemSetFlags.OverrideDateRangeKeyword ) );
            }
        }

        /// <summary>
        /// GetItems has no TableOfContents case, so such a set falls to its default branch and
        /// throws. Callers test this property first.
        /// </summary>
        public bool IsTableOfContents
        {
            get { return ( this.dataObject.packetitemsettype == ( (long)ItemSetType.TableOfContents ) ); }
        }

        public long PaperSize
        {
            get { return ( this.dataObject.papersize ); }
        }

        /// <summary>
        /// Returns the work items this set contributes for the primary item. The query options are
        /// built on every call, but only the two portfolio cases use them.
        /// </summary>
        public IEnumerable< Workflow.IWorkItem > GetItems( Session session, Workflow.IWorkItem primary, string xmlForDocComp )
        {
            Guard.VerifyArgumentNotNull( session, "session" );
            Guard.VerifyArgumentNotNull( primary, "primary" );

            IEnumerable< Workflow.IWorkItem > items = null;
            var queryoptions = new Workflow.Core.Portfolios.RelatedItemQueryOptions();
            switch ( this.ItemSetType )
            {
                case ItemSetType.Self:
                    // A one-element list holding the primary item as given.
                    items = new List< Workflow.IWorkItem >() { primary };
                    break;

                // Here ItemSetTypeID is the composition template number. The as cast passes null
                // to composeDocument when primary is not a Document, which fails its not-null
                // check. A null composition result, already logged, becomes an
                // InvalidOperationException rather than an empty list.
                case ItemSetType.DocTemplate:
                    if ( ItemSetTypeID <= 0  )
                    {
                        throw new InvalidConfigurationException( string.Format( "Doc Packet Template {0} Item Set {1}: Invalid Doc Composition Template Id {2}", DocPacketTemplateID, ID, ItemSetTypeID ) );
                    }
                    var composedDoc = composeDocument( session, primary as Document, ItemSetTypeID, xmlForDocComp );
                    if ( composedDoc == null )
                    {
                        throw new System.InvalidOperationException( string.Format( "Doc Packet Template {0} Item Set {1} Doc Comp Template {2}: failed to compose", DocPacketTemplateID, ID, ItemSetTypeID ) );
                    }
                    items = new List< Workflow.IWorkItem >() { composedDoc };
                    break;

                case ItemSetType.PortfolioRelation:
                    if ( ItemSetTypeID <= 0 )
                    {
                        throw new InvalidConfigurationException( string.Format( "Doc Packet Template {0} Item Set {1}: Invalid Portfolio Relation Id {2}", DocPacketTemplateID, ID, ItemSetTypeID ) );
                    }
                    var relation = Workflow.Core.Portfolios.PortfolioRelation.FromID( this.DataSourceName, ItemSetTypeID );
                    if ( relation == null )
                    {
                        throw new InvalidConfigurationException( string.Format( "Doc Packet Template {0} Item Set {1}: Invalid Portfolio Relation {2}", DocPacketTemplateID, ID, ItemSetTypeID ) );
                    }
                    // Only relations whose source type is Document or None pass; any other type
                    // throws before a query runs.
                    if ( !isValidContentType( relation.SourceWorkItemType ) )
                    {
                        throw new System.InvalidOperationException( string.Format( "Doc Packet Template {0} Item Set {1}: Portfolio Relation {2} has incorrect Source Content Type {3})", DocPacketTemplateID, ID, relation.ToString(), relation.SourceWorkItemType ) );
                    }

                    // The same Document-only list fills both content type arguments. Cast is
                    // deferred, so items are converted only when enumerated.
                    items = new Workflow.Core.Portfolios.PortfolioQuery( session, relation, queryoptions, _allowedContentTypes, _allowedContentTypes ).GetItems( primary ).Cast< Workflow.IWorkItem >();
                    break;

                case ItemSetType.PortfolioType:
                    if ( ItemSetTypeID <= 0 )
                    {
                        throw new InvalidConfigurationException( string.Format( "Doc Packet Template {0} Item Set {1}: Invalid Portfolio Type Id {2}", DocPacketTemplateID, ID, ItemSetTypeID ) );
                    }
                    // The portfolio type comes from the registered IPortfolioTypeProvider service
                    // and must pass the same source type check as a relation.
                    var type = Meldanix.Common.Core.ServiceProvider.GetRequiredService< Workflow.Providers.IPortfolioTypeProvider >().GetPortfolioType( this.DataSourceName, ItemSetTypeID );
                    if ( type == null )
                    {
                        throw new InvalidConfigurationException( string.Format( "Doc Packet Template {0} Item Set {1}: Invalid Portfolio Type {2}", DocPacketTemplateID, ID, ItemSetTypeID ) );
                    }
                    if ( !isValidContentType( type.SourceContentType ) )
                    {
                        throw new System.InvalidOperationException( string.Format( "Doc Packet Template {0} Item Set {1}: Portfolio Type {2} has incorrect Source Content Type {3})", DocPacketTemplateID, ID, type.ToString(), type.SourceContentType ) );
                    }
                    items = new Workflow.Core.Portfolios.PortfolioQuery( session, type, queryoptions, _allowedContentTypes, _allowedContentTypes ).GetItems( primary ).Cast< Workflow.IWorkItem >();

                    break;

                default:
                    // Any other value ends here, including TableOfContents and numbers that match
                    // no enum member.
                    throw new InvalidConfigurationException( string.Format( "Doc Packet Template {0} Item Set {1} Unknown Type {2}", DocPacketTemplateID, ID, this.ItemSetType ) );
            }

            return ( items );
        }

        public override string ToString()
        {
            return ( string.Format( "{0} '{1}'", this.ID.ToString(), this.Name ) );
        }

        /// <summary>
        /// True only when the override flag is set and the keyword number is exactly -2. Either
        /// condition on its own returns false.
        /// </summary>
        public bool IsExcludeFromDateFiltering()
        {
            return ( this.OverrideDateRangeKeywordType && ( DateRangeKeyTypeNum == DATERANGE_DONTFILTER ) );
        }

        #region Private Methods

        private bool isValidContentType( Meldanix.Workflow.WorkItemType contenttype )
        {
            return ( ( contenttype == Workflow.WorkItemType.Document ) || ( contenttype == Workflow.WorkItemType.None ) );
        }

        /// <summary>
        /// Submits one batch composition request for the primary document and the composition
        /// template, then loads the composed document. Failure does not throw here: a Success that
        /// is null or false, or a composed id that does not load, is written to the error viewer,
        /// and null is returned.
        /// </summary>
        private Document composeDocument( Session session, Document primarydocument, long dctemplateid, string xml )
        {
            Guard.VerifyArgumentNotNull( session, "session" );
            Guard.VerifyArgumentNotNull( primarydocument, "primarydocument" );
            Guard.VerifyArgumentGreaterThanZero( dctemplateid, "dctemplateid" );

            Document composeddoc = null;
            var request = new Meldanix.DocumentComposition.Core.Modules.BatchModule( session ).AddBatchRequest( primarydocument.ID, 0, xml, true, true, dctemplateid, false, null );

            // A missing Success value counts as failure, the same as false.
            if ( ( !request.Success.HasValue ) || !request.Success.Value )
            {
                ErrorViewerWriter.WriteMessage( "Doc Packet Template {0} Item Set {1} Primary {2} Doc Comp Template Id {3}: Composition Failed", DocPacketTemplateID, ID, primarydocument.ID, dctemplateid );
            }
            else
            {
                composeddoc = Utility.GetDocument( session, request.ComposedDocument.ID );
                if ( composeddoc == null )
                {
                    ErrorViewerWriter.WriteMessage( "Doc Packet Template {0} Item Set {1} Primary {2} Doc Comp Template Id {3}: Invalid Composed Doc Id {4}", DocPacketTemplateID, ID, primarydocument.ID, dctemplateid, request.ComposedDocument.ID );
                }
            }

            return ( composeddoc );
        }

        #endregion

        private readonly object _lock = new object();

        private KeywordType _dateFilterKeywordType;

        /// <summary>
        /// Static and shared by all instances. It holds only Document, which is narrower than
        /// isValidContentType, since that also accepts None.
        /// </summary>
        private static readonly List< Meldanix.Workflow.WorkItemType > _allowedContentTypes = new List< Meldanix.Workflow.WorkItemType >() { Meldanix.Workflow.WorkItemType.Document };
    }
}

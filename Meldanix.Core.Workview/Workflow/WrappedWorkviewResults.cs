/*
 * Presents a WorkView query's data reader as a sequence of work items. The base class turns each
 * reader row into an IWorkViewWorkItem through a factory from the service provider, passes only
 * displayed columns into item construction, and can re-run its query to replace the reader on
 * Refresh. The derived class adds auto-feed and auto-work state and hands MoveNext, Refresh and
 * lock release to shared WorkItemResultsUtils helpers, passing its locked item and reuse flag by
 * reference so those helpers can change them. Enumeration is forward-only over one reader, so
 * Reset throws.
 */
using Meldanix.Keywords;
using Meldanix.Localization;
using Meldanix.Logging;
using Meldanix.Types;
using Meldanix.WorkView;
using Meldanix.Workflow;
using Meldanix.Workflow.Core.WorkItemQuery.Query;
using Meldanix.Workflow.CoreAbstractions.Meldanix.Core;
using Meldanix.Workflow.Providers;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.Dynamic;
using System.Linq;
namespace Meldanix.Core.Workview.Workflow
{
    public class WrappedWorkviewResults : WrappedWorkviewResultsBase
    {

        private bool _reuseLockedItem;    // set to false if app requested release of item, else set to true.
        /// <summary>
        /// Backing values for the AutoFeed and AutoWork overrides; both are passed to the helper on
        /// every MoveNext, and AutoFeed also on Refresh.
        /// </summary>
        private bool _autoFeed, _autoWork;

        // _lockedItem set to the WorkSignal.Item lock-loaded in MoveNext, else null.
        private IWorkItem _lockedItem;

        private bool _isDisposed;
        /// <summary>
        /// Starts true, so disposal calls CommonReleaseAutoFeedLock unless a caller sets the
        /// property to false.
        /// </summary>
        private bool _releaseAutoFeedLockOnDispose = true;

        /// <summary>
        /// All setup happens in the base constructor; the auto flags start false and _lockedItem
        /// starts null.
        /// </summary>
        public WrappedWorkviewResults( Meldanix.ISession session, IDataReader results, List<QueryDisplayItem> querydisplayitems, Dictionary<string, IAttribute> mapOfEncryptedAttributes )
            : base( session, results, querydisplayitems, mapOfEncryptedAttributes ) { }





        /// <summary>
        /// These overrides store the value, where the base setters throw because the base
        /// RetrieveAssignments is false.
        /// </summary>
        public override bool AutoWork { get => _autoWork; set => _autoWork = value; }

        public override bool AutoFeed { get => _autoFeed; set => _autoFeed = value; }
        public override bool ReleaseAutoFeedLockOnDispose { get => _releaseAutoFeedLockOnDispose; set => _releaseAutoFeedLockOnDispose = value; }

        /// <summary>
        /// Stays false, so items built by the base MoveNext are created without assignments.
        /// </summary>
        public override bool RetrieveAssignments
        {
            get { return false; }
        }

        /// <summary>
        /// The helper gets the base row-reading MoveNext and the Current accessors as callbacks;
        /// _lockedItem and _reuseLockedItem go by ref so its changes persist between calls.
        /// </summary>
        public override bool MoveNext()
        {
            return Meldanix.Workflow.Core.UnityLifeCycles.WorkItemResultsUtils.CommonMoveNext( Session, GetQueue, GetQuery, AutoFeed, AutoWork, ref _lockedItem, ref _reuseLockedItem, base.MoveNext, GetCurrent, SetCurrent );
        }

        public override void Refresh()
        {
            // Like MoveNext, the helper receives the base Refresh as a callback and may update the
            // locked-item state through the ref parameters.
            Meldanix.Workflow.Core.UnityLifeCycles.WorkItemResultsUtils.CommonRefresh( Session, GetQueue, AutoFeed, ref _lockedItem, ref _reuseLockedItem, base.Refresh, GetQuery );
        }

        protected override void Dispose( bool isDisposing )
        {
            // Repeated Dispose calls skip the lock release, but base.Dispose still runs each time
            // and applies its own guard.
            if( !_isDisposed )
            {
                if( isDisposing )
                {
                    // Failures during lock release are logged and not rethrown, so base.Dispose
                    // still runs and the reader is still disposed.
                    try
                    {
                        if( _releaseAutoFeedLockOnDispose ) Meldanix.Workflow.Core.UnityLifeCycles.WorkItemResultsUtils.CommonReleaseAutoFeedLock( Session, ref _lockedItem, ref _reuseLockedItem );
                    }

                    catch( ObjectDisposedException odEx )
                    {
                        string errorMsg;
                        // For this exception only the message and source are written, whereas
                        // other exceptions are passed to the writer whole.
                        errorMsg = string.Format( "ObjectDisposedException: Message [{0}] Source [{1}] ", odEx.Message, odEx.Source );
                        ErrorViewerWriter.Write( 0, errorMsg, Microsoft.Extensions.Logging.LogLevel.Error );
                    }

                    catch( Exception ex )
                    {
                        ErrorViewerWriter.Write( ex, null, Microsoft.Extensions.Logging.LogLevel.Error );
                    }
                }

                // Set even when isDisposing is false, so a later call does not attempt the
                // release.
                _isDisposed = true;
            }
            base.Dispose( isDisposing );
        }


    }

    /// <summary>
    /// Adapts an IDataReader of WorkView rows to the workflow result interfaces. Setters that need
    /// derived-class support throw here, and the display-column and sort methods do nothing.
    /// </summary>
    public class WrappedWorkviewResultsBase : Meldanix.Workflow.WorkItemQuery.Results.IWorkItemResultsBase, Meldanix.Workflow.Core.WorkItemQuery.Results.IWorkItemContentResults, Meldanix.Workflow.Core.WorkItemQuery.Results.IWorkItemInternal, Meldanix.Workflow.IWorkItemDisplay
    {
        private ISession _session;

        private Meldanix.Workflow.IQueue _queue;
        private IWorkItemQueryImpl _query;

        /// <summary>
        /// Holds only the display items whose Display flag is set; handed to the factory for every
        /// row.
        /// </summary>
        private readonly DocumentDisplayItemList _documentDisplayItems;
        /// <summary>
        /// Disposed and replaced by Refresh, and disposed again by Dispose.
        /// </summary>
        private IDataReader _backingResults;

        /// <summary>
        /// Null before the first MoveNext and after the reader runs out of rows.
        /// </summary>
        private IWorkViewWorkItem _currentBaseItem;


        private readonly Meldanix.Workflow.Providers.IQueueProvider _queueProvider;

        /// <summary>
        /// Wraps every query display item, visible or not, and is exposed through DisplayItems.
        /// </summary>
        private readonly ICoreObjectList<Meldanix.Workflow.CoreAbstractions.Meldanix.Core.ICoreAbsQueryDisplayItem> _queryDisplayItems;
        /// <summary>
        /// Passed unchanged to the factory for each row; may be null because the constructor does
        /// not check it.
        /// </summary>
        private readonly Dictionary<string, IAttribute> _mapOfEncryptedAttributes;
        private bool _isDisposed;

        /// <summary>
        /// Only the queue provider is resolved here; the reader and both display lists are assigned
        /// only by the other constructor, and Session must be set through its property.
        /// </summary>
        public WrappedWorkviewResultsBase()
        {
            _queueProvider = Meldanix.Common.Core.ServiceProvider.GetRequiredService<Meldanix.Workflow.Providers.IQueueProvider>();
        }

        public WrappedWorkviewResultsBase( ISession session, IDataReader backingResults, List<QueryDisplayItem> queryDisplayItems, Dictionary<string, IAttribute> mapOfEncryptedAttributes )
        {
            // Session and reader are required; the display list and the encrypted-attribute map
            // may be null.
            Meldanix.Common.Guard.VerifyArgumentNotNull( session, "session" );
            Meldanix.Common.Guard.VerifyArgumentNotNull( backingResults, "backingResults" );
            _queueProvider = Meldanix.Common.Core.ServiceProvider.GetRequiredService<Meldanix.Workflow.Providers.IQueueProvider>();

            _session = session;
            _backingResults = backingResults;


            

            // Example: three query items of which two have Display true give three entries in
            // DisplayItems and two in the list passed to the factory.
            if( queryDisplayItems != null && queryDisplayItems.HasItems() )
            {
                _queryDisplayItems = new Meldanix.Common.Core.CoreObjectList<Meldanix.Workflow.CoreAbstractions.Meldanix.Core.ICoreAbsQueryDisplayItem>( queryDisplayItems.Select( o => new CoreAbsQueryDisplayItem( o ) ) );

                List<DocumentDisplayItem> visibleDisplayItems = new List<DocumentDisplayItem>();
                foreach( var item in queryDisplayItems )
                {
                    if( item.Display )
                        visibleDisplayItems.Add( new DocumentDisplayItem( item ) );
                }

                _documentDisplayItems = new DocumentDisplayItemList( visibleDisplayItems );
            }
            else
            {
                // With no display items both lists are empty rather than null.
                _queryDisplayItems = new Meldanix.Common.Core.CoreObjectList<Meldanix.Workflow.CoreAbstractions.Meldanix.Core.ICoreAbsQueryDisplayItem>();
                _documentDisplayItems = new DocumentDisplayItemList( new List<DocumentDisplayItem>() );
            }



            _mapOfEncryptedAttributes = mapOfEncryptedAttributes;



        }


        public virtual Meldanix.Workflow.IQueue Queue
        {
            get
            {
                // A queue set directly or through Query wins; otherwise it is read from the reader
                // on each access and not cached.
                var adapter = new Meldanix.Workflow.Core.UnityLifeCycles.DataReaderAdapter( DataReader );

                if( _queue != null ) return _queue;
                else return Meldanix.Workflow.Core.UnityLifeCycles.WorkItemResultsUtils.GetQueueFromDataReader( Session, adapter );
            }

            set { _queue = value; }
        }

        public Meldanix.Workflow.Core.WorkItemQuery.Query.IWorkItemQueryImpl Query
        {
            get => _query;
            set
            {
                _query = value;

                // A queue is picked only when the strategy names exactly one queue id and a
                // session exists; with zero or several ids the previously set queue stays.
                if( _query != null && _query.Strategy != null && _query.Strategy.QueueIds.Count() == 1 && Session != null )
                {
                    this.Queue = _queueProvider.GetQueue( Session.DataSourceName, _query.Strategy.QueueIds.First() );
                }
            }
        }

        /// <summary>
        /// Always null; these results carry no legacy document results.
        /// </summary>
        public DocumentResults LegacyResults => null;

        public ISession Session { get => _session; set => _session = value; }




        public IDataReader DataReader => _backingResults;

        /// <summary>
        /// Setting an item that is not an IWorkViewWorkItem stores null because of the as cast.
        /// </summary>
        public virtual IWorkItem Current { get => _currentBaseItem; set => _currentBaseItem = value as IWorkViewWorkItem; }

        public IWorkItem GetCurrent() => Current;
        public void SetCurrent( IWorkItem item ) => Current = item as IWorkViewWorkItem;

        public Meldanix.Workflow.IQueue GetQueue() => Queue;
        public IWorkItemQueryImpl GetQuery() => Query;

        public virtual bool RetrieveAssignments
        {
            get { return false; }
        }

        public virtual bool AutoFeed
        {
            get { return false; }
            // Throws while RetrieveAssignments is false and otherwise ignores the value; the
            // getter stays false either way, as for AutoWork.
            set { if( !RetrieveAssignments ) throw new InvalidOperationException( string.Format( "WrappedWorkviewItemResultsBase.Autofeed.set for Queue {0} must be overridden in a derived class", Queue ) ); }
        }

        public virtual bool AutoWork
        {
            get { return false; }
            set { if( !RetrieveAssignments ) throw new InvalidOperationException( string.Format( "WrappedWorkviewItemResultsBase.AutoWork.set for Queue {0} must be overridden in a derived class", Queue ) ); }
        }

        public virtual bool ReleaseAutoFeedLockOnDispose
        {
            get { return true; }
            // Unlike AutoFeed and AutoWork, this setter throws whatever RetrieveAssignments
            // returns.
            set { throw new InvalidOperationException( string.Format( "WrappedWorkviewItemResultsBase.ReleaseAutoFeedLockOnDispose.set for Queue {0} must be overridden in a derived class", Queue ) ); }
        }

        /// <summary>
        /// Yields the current item after each successful virtual MoveNext, so an overriding
        /// MoveNext controls enumeration; rows already read are not revisited.
        /// </summary>
        public IEnumerator<IWorkItem> GetEnumerator()
        {
            while( this.MoveNext() )
                yield return _currentBaseItem;
        }


        /// <summary>
        /// Fixed at false; assigned values are discarded.
        /// </summary>
        public bool RespectSecurityKeywords { get => false; set { } }

        public virtual IList<System.Int64> CurrentAssignmentIDList => Meldanix.Workflow.Core.UnityLifeCycles.WorkItemResultsUtils.NoAssignments;


        /// <summary>
        /// The explicit interface enumerators return this object itself, so enumeration through the
        /// interfaces calls MoveNext and Current directly and shares one read position.
        /// </summary>
        IEnumerator<IWorkItem> IEnumerable<IWorkItem>.GetEnumerator() => this;
        IEnumerator IEnumerable.GetEnumerator() => this;

        IWorkItem IEnumerator<IWorkItem>.Current => GetCurrent();
        object IEnumerator.Current => _currentBaseItem;



        /// <summary>
        /// Reads one row and builds its item with a factory resolved on each call; returns false at
        /// end of data or when the factory returns null, leaving Current null in both cases.
        /// </summary>
        public virtual bool MoveNext()
        {
            bool hasRecord = _backingResults.Read();

            var factory = Meldanix.Common.Core.ServiceProvider.GetRequiredService<Meldanix.WorkView.IWorkViewWorkItemFactory>();
            _currentBaseItem = hasRecord ? factory.CreateWorkViewWorkItem( _session, _backingResults, _documentDisplayItems, this.RetrieveAssignments, _mapOfEncryptedAttributes ) : null;

            return hasRecord && _currentBaseItem != null;
        }



        void IEnumerator.Reset() => throw new NotSupportedException();

        /// <summary>
        /// Does nothing without a query. Otherwise the old reader is disposed before the query runs
        /// again, and the new reader is taken from the result, which must be
        /// WorkviewWorkItemResults for the cast to succeed; Current is not changed.
        /// </summary>
        public virtual void Refresh()
        {
            if( _query == null ) return;

            if( _backingResults != null ) _backingResults.Dispose();
            var refresh = _query.Execute();
            _backingResults = (refresh as WorkviewWorkItemResults).WorkviewResults.DataReader;
        }



        public Meldanix.ICoreObjectList<Meldanix.Workflow.CoreAbstractions.Meldanix.Core.ICoreAbsQueryDisplayItem> DisplayItems => _queryDisplayItems;





        /// <summary>
        /// Accepted and ignored, as is SortResults; these results keep their column layout and
        /// order.
        /// </summary>
        public void SaveDisplayColumns( ISession session, long sequenceNum, long width, long groupSequenceNum ) { }

        public void SortResults( Meldanix.Workflow.CoreAbstractions.Meldanix.Core.ICoreAbsQueryDisplayItem item, DisplayItemOrder order ) { }



        /// <summary>
        /// The virtual overload does the work, and finalization is suppressed once it has run.
        /// </summary>
        public void Dispose()
        {
            this.Dispose( true );
            GC.SuppressFinalize( this );
        }

        protected virtual void Dispose( bool isDisposing )
        {
            if( !_isDisposed )
            {
                if( isDisposing )
                {
                    // Only the reader is disposed here; the session is left alone.
                    if( _backingResults != null ) _backingResults.Dispose();
                }

                _isDisposed = true;
            }
        }


        /// <summary>
        /// Read-only view of one QueryDisplayItem through the workflow display-item interface;
        /// CoreObject returns the wrapped item itself.
        /// </summary>
        private class CoreAbsQueryDisplayItem : Meldanix.Workflow.CoreAbstractions.Meldanix.Core.ICoreAbsQueryDisplayItem
        {
            private readonly QueryDisplayItem _item;

            public CoreAbsQueryDisplayItem( QueryDisplayItem item )
            {
                this._item = item;
            }

            public object CoreObject => _item;

            public Meldanix.Keywords.KeywordDataType DataType => _item.DataType;
            public string Heading => _item.Heading;

            public long DisplayIndex => _item.DisplayIndex;

            public Meldanix.Keywords.IKeywordType KeywordType => _item.KeywordType;
            /// <summary>
            /// The token type enum is exposed as its long value.
            /// </summary>
            public long DisplayItemTokenType => (long)_item.Type;
            public Meldanix.DisplayItemAttribute TokenValue => _item.TokenValue;
        }


    }



}

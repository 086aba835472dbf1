/*
 * Presents a queue as an element of a graphical life cycle view, passing most values straight
 * through to the wrapped IQueue. Width, height and the graphical style are read once in the
 * constructor. X, Y and ZIndex come from a stored position, fetched on first access to any of them
 * and then cached. The rights check and the privileges are recomputed on every read.
 */
using System;
using System.Linq;
using Meldanix.Workflow.Core.Data;
using Meldanix.Workflow.LoadBalancer;
using Meldanix.Workflow.Providers;
using Meldanix.Workflow.Shared;
using Meldanix.Common.Core;

namespace Meldanix.Workflow.Core
{
    public class QueueGraphicElement : Meldanix.INameLocalized
    {
        private Meldanix.Core.Session _session;
        private IQueue _queue;
        private bool _loadedPosition;
        private long _x;
        private long _y;
        private long _width;
        private long _height;
        private long _zindex;
        private GraphicalStyle _graphicalStyle;

        /// <summary>
        /// Obsolete with error set to true, so code that calls it fails to compile. An instance
        /// built this way has no queue, so the members that read one cannot work.
        /// </summary>
        [Obsolete("The parameterless constructor is to be used only by Meldanix.Data", true)]
        public QueueGraphicElement()
        {
        }

        internal QueueGraphicElement(Meldanix.ISession session, IQueue queue)
        {
            Guard.DoNotVerify(session);
            Guard.DoNotVerify(queue);
            // The cast needs the concrete session type; any other ISession implementation fails
            // here with an InvalidCastException.
            _session = (Meldanix.Core.Session)session;
            _queue = queue;
            // A missing Width or Height property defaults to 0.
            _width = _queue.Properties.GetPropertyAsLong("Width", 0);
            _height = _queue.Properties.GetPropertyAsLong("Height", 0);
            // Takes the first style stored for this queue's ID in the session's data source, if
            // there is one.
            _graphicalStyle = (GraphicalStyle)Meldanix.Workflow.Core.GraphicalStyle.GetGraphicalStyles(session.DataSourceName, IDType.Queue, _queue.ID).FirstOrDefault();
        }

        public long ID => _queue.ID;

        public string Name => _queue.Name;

        public string NameLocalized => _queue.NameLocalized;

        internal long LargeImageID => _queue.LargeImageID;

        internal long SmallImageID => _queue.SmallImageID;

        internal long LifeCycleID => _queue.LifeCycleID;

        internal long X
        {
            get
            {
                this.LoadPosition();
                return this._x;
            }
        }

        internal long Y
        {
            get
            {
                this.LoadPosition();
                return this._y;
            }
        }

        internal long Width => _width;

        internal long Height => _height;

        internal long ZIndex
        {
            get
            {
                this.LoadPosition();
                return this._zindex;
            }
        }

        /// <summary>
        /// Resolves the queue provider on every read and asks it for this queue under the element's
        /// session; a null answer means no rights.
        /// </summary>
        internal bool HasRights => ServiceProvider.GetRequiredService<IQueueProvider>().GetQueue(_session, this.ID) != null;
        internal bool Hidden => _queue.IsHidden;

        internal bool ShowDisabled => _queue.ShowDisabled;

        internal long LoadBalanceTypeFlags => _queue.LoadBalanceTypeFlags;

        internal long LoadBalanceMemberTypeFlags => _queue.LoadBalanceMemberTypeFlags;

        internal long _QueueTypeFlags => _queue.QueueTypeFlags;

        internal bool HideCount => _queue.HideCount;

        internal bool AutoFeed => _queue.IsAutoFeed;

        internal long Flags => _queue.Flags;

        internal long DefaultFilterID => _queue.DefaultFilterID;

        internal string HelpText => this._queue.HelpText;

        internal LoadBalanceType LoadBalanceType => _queue.LoadBalanceType;

        internal LoadBalanceMemberType LoadBalanceMemberType => _queue.LoadBalanceMemberType;

        internal GraphicalStyle GraphicalStyle => _graphicalStyle;

        /// <summary>
        /// Computed from the queue for this session on every read, not cached.
        /// </summary>
        internal QueuePrivileges Privileges => _queue.GetPrivileges(this._session);

        internal bool SupportsOwnership => _queue.SupportsOwnership;

        internal bool IsLoadBalanced => _queue.IsLoadBalanced;

        /// <summary>
        /// Runs at most one query per element. The flag is set even when no stored position exists;
        /// in that case X, Y and ZIndex stay 0 and later reads do not query again.
        /// </summary>
        private void LoadPosition()
        {
            if (_loadedPosition)
                return;
            // The position is keyed by both the life cycle ID and the queue ID.
            var dataAccess = new WFDataAccess(_session.DataSourceName);
            var queueGraphicalPosition = dataAccess.GetQueueGraphicalPosition(this._queue.LifeCycleID, this._queue.ID);
            if (queueGraphicalPosition != null)
            {
                _x = queueGraphicalPosition.X;
                _y = queueGraphicalPosition.Y;
                _zindex = queueGraphicalPosition.ZIndex;
            }

            _loadedPosition = true;
        }
    }
}

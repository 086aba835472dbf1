using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Core.Batch.Routing;

namespace Meldanix.Core.Scanning
{
    /// <summary>
    /// A logical base class for all timer action types to inherit from.
    /// </summary>
    public abstract class TimerActionBase
    {
        #region Private Members

        /// <summary>
        /// Kept private so the identity properties below are read-only views over the supplied
        /// action.
        /// </summary>
        private ITimerAction _timerAction = null;

        /// <summary>
        /// The utility used to lock the items affected by the timer action.
        /// </summary>
        public IRoutingTimerActionLocking LockingUtility;
        #endregion Private Members

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="TimerActionBase"/> class.
        /// </summary>
        /// <param name="session">A <see cref="Session"/> instance for database connectivity.</param>
        /// <param name="action">The ITimerAction instance.</param>
        /// <param name="actionSettings">The timer action settings configured for the timer action.</param>
        public TimerActionBase(Session session, ITimerAction action, TimerActionSettings actionSettings, IRoutingTimerActionLocking lockingUtility = null)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(action, nameof(action));
            Guard.VerifyArgumentNotNull(actionSettings, nameof(actionSettings));

            this.Session = session;
            this._timerAction = action;
            this.ActionSettings = actionSettings;
            // Null is allowed here; only subclasses that lock need to supply a utility.
            this.LockingUtility = lockingUtility;
        }
        #endregion Constructors

        #region Public Methods and Properties

        /// <summary>
        /// Gets the session instance for database connectivity.
        /// </summary>
        /// <value>
        /// The session.
        /// </value>
        public Session Session { get; }

        /// <summary>
        /// Gets the timer action settings configured for this timer action.
        /// </summary>
        /// <value>
        /// The action settings.
        /// </value>
        public TimerActionSettings ActionSettings { get; } = new TimerActionSettings();

        /// <summary>
        /// Gets or sets the processed items.
        /// </summary>
        /// <value>
        /// The processed items.
        /// </value>
        public int ProcessedItems { get; set; }

        /// <summary>
        /// Gets the action identifier.
        /// </summary>
        /// <value>
        /// The action identifier.
        /// </value>
        public long ActionID
        {
            get { return this._timerAction.ActionID; }
        }
        /// <summary>
        /// Gets the name of the action.
        /// </summary>
        /// <value>
        /// The name of the action.
        /// </value>
        public string ActionName
        {
            get { return this._timerAction.ActionName; }
        }
        /// <summary>
        /// Gets the type of the parent.
        /// </summary>
        /// <value>
        /// The type of the parent.
        /// </value>
		public TimerActionParentType ParentType
        {
            get { return _timerAction.ParentType; }
        }
        /// <summary>
        /// Gets the parent identifier.
        /// </summary>
        /// <value>
        /// The parent identifier.
        /// </value>
        public long ParentID
        {
            get { return this._timerAction.ParentID; }
        }
        /// <summary>
        /// Gets the type of the timer action.
        /// </summary>
        /// <value>
        /// The type of the timer action.
        /// </value>
		public TimerActionType TimerActionType
        {
            get { return this._timerAction.TimerActionType; }
        }
        /// <summary>
        /// Gets the display order.
        /// </summary>
        /// <value>
        /// The display order.
        /// </value>
        public long DisplayOrder
        {
            get { return this._timerAction.DisplayOrder; }
        }
        /// <summary>
        /// Gets a value indicating whether this <see cref="TimerActionBase"/> is active.
        /// </summary>
        /// <value>
        ///   <c>true</c> if active; otherwise, <c>false</c>.
        /// </value>
        public bool Active
        {
            get { return this._timerAction.Active; }
        }
        /// <summary>
        /// Gets the obblob number.
        /// </summary>
        /// <value>
        /// The obblob number.
        /// </value>
        public long OBBlobNum
        {
            get { return this._timerAction.OBBlobNum; }
        }

        /// <summary>
        /// Determines whether this instance should execute.
        /// </summary>
        /// <returns>
        /// Boolean stating whether or not this timer action should be executed.
        /// </returns>
        public abstract bool ShouldExecute();

        /// <summary>
        /// Executes this instance.  You should call ShouldExecute() first to determine if this instance should execute.
        /// </summary>
        public abstract void Execute();
        #endregion Public Methods and Propertes
    }
}

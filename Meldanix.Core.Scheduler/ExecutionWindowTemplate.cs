using System;
using System.Linq;
using Meldanix.Common.Core.Scheduler.Flags;
using Meldanix.Core.AdvancedAdmin.Common;
using Meldanix.Core.Scheduler.Data;
using FenteLor;
using Meldanix.Types;
using Guard = Meldanix.Types.Guard;

namespace Meldanix.Core.Scheduler
{
    /// <summary>
    /// Class for Execution Window Templates - "Defines one or more periods during which a task executes."
    /// The Execution Window Templates contain individual <see cref="ExecutionWindowItem">ExecutionWindowItems</see> that each represent a
    /// combination of days and a window of time on those days.
    /// </summary>
    public class ExecutionWindowTemplate : IEquatable<ExecutionWindowTemplate>
    {
        #region Private Fields

        private readonly schedexecwindtemplate dataObject;
        private readonly Meldanix.Data.DatabaseContext _dbContext;
        /// <summary>
        /// Built lazily on first use, which loads the items from the database once; after that it
        /// is cached for the life of this template.
        /// </summary>
        private ExecutionWindowsByDayOfWeek _executionWindowsByDayOfWeek = null;

        #endregion

        #region ctor

        /// <summary>
        /// Gets an ExecutionWindowTemplate for the given ID.
        /// </summary>
        /// <param name="session">session for the request</param>
        /// <param name="id">The id of the ExecutionWindowTemplate to retrieve</param>
        /// <returns>An ExecutionWindowTemplate for the given ID from the Database.</returns>
        /// <exception cref="SchedulerException">
        /// if there is an issue with the get
        ///  </exception>
        public static ExecutionWindowTemplate FromID(Session session, long id)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            // Opens a new DatabaseContext from the session's data source name on every call.
            return FromID(new Meldanix.Data.DatabaseContext(session.DataSourceName), id);
        }

        /// <summary>
        /// Gets an ExecutionWindowTemplate for the given ID.
        /// </summary>
        /// <param name="context">database context</param>
        /// <param name="id">The id of the ExecutionWindowTemplate to retrieve</param>
        /// <returns>An ExecutionWindowTemplate for the given ID from the Database.</returns>
        /// <exception cref="SchedulerException">
        /// if there is an issue with the get
        ///  </exception>
        public static ExecutionWindowTemplate FromID(Meldanix.Data.DatabaseContext context, long id)
        {
            Guard.VerifyArgumentNotNull(context, "context");
            SchedulerDataAccess da = new SchedulerDataAccess(context);
            return da.GetExecutionWindowTemplate(id);
        }

        private readonly object _lock = new object();

        internal ExecutionWindowTemplate(Meldanix.Data.DatabaseContext context, schedexecwindtemplate dataobject)
        {
            Guard.VerifyArgumentNotNull(dataobject, "dataobject");
            Guard.VerifyArgumentNotNull(context, "context");

            dataObject = dataobject;
            _dbContext = context;
        }
        #endregion


        /// <summary>
        /// The ID of the Execution Window Template
        /// </summary>
        public long ID { get { return dataObject.execwindtemplnum; } }
        /// <summary>
        /// The Name of the Execution Window Template
        /// </summary>
        public string Name { get { return dataObject.execwindtemplname; } }

        /// <summary>
        /// Whether or not the task is allowed to continue past the end of it's execution window
        /// If true, the task will stop as soon as the execution window expires - even if that leaves it partially complete, and it won't 
        /// continue until the next execution window. If false, the task will stop what it's doing as soon as possible, leaving itself
        /// resumable at the next execution window, but then continue doing what it was doing even after the execution window has expired.
        /// </summary>
        public bool StopImmediatelyAtEnd
        {
            get
            {
                // The flag is honoured only when the template's windows are valid, so an invalid
                // template never reports stop-immediately. Reading this also triggers loading the
                // items.
                return Meldanix.Common.FlagUtility.IsFlagSet(dataObject.flags, ExecutionWindowFlags.StopImmediatelyAtEnd) && this.executionWindowsByDayOfWeek.IsValid;
            }
        }

        /// <summary>
        /// Gets a collection of Windows for Each Day
        /// </summary>
        private ExecutionWindowsByDayOfWeek executionWindowsByDayOfWeek
        {
            get
            {
                // Double-checked locking keeps the items from being loaded twice when several
                // threads read this at once.
                if (_executionWindowsByDayOfWeek == null)
                {
                    lock (_lock)
                    {
                        if (_executionWindowsByDayOfWeek == null)
                        {
                            SchedulerDataAccess da = new SchedulerDataAccess(_dbContext);
                            var raweewitems = da.GetExecutionWindowItemsForTemplateID(this.ID);
                            _executionWindowsByDayOfWeek = new ExecutionWindowsByDayOfWeek(this.ID, raweewitems);
                        }
                    }
                }
                return _executionWindowsByDayOfWeek;
            }
        }

        /// <summary>
        /// Execute the execution window
        /// </summary>
        /// <returns>Whether or not we executed</returns>
        public Boolean Execute()
        {
            return false;
        }

        /// <summary>
        /// Try to get the Start of the next execution window
        /// </summary>
        /// <param name="originalstarttime">The original execution start time - no DateTime values earlier than this will be returned</param>
        /// <param name="nextexecutionstart">The found execution start time</param>
        /// <returns>True if the next execution window is found, false if this ExecutionWindowTemplate is invalid</returns>
        internal bool TryGetNextExecutionStart(DateTime originalstarttime, out DateTime? nextexecutionstart)
        {
            bool valid = this.executionWindowsByDayOfWeek.IsValid;
            // The next start is computed only for a valid template; when it is invalid the out
            // value is null and the method returns false.
            nextexecutionstart = (valid ? this.executionWindowsByDayOfWeek.GetNextExecutionStart(originalstarttime) : (DateTime?)null);
            return valid;
        }

        /// <summary>
        /// Tries to get the end of the current execution window.
        /// </summary>
        /// <param name="starttime">The original execution time</param>
        internal bool TryGetEndOfCurrentExecutionWindow(DateTime starttime, out DateTime? endofcurrentexecutionwindow)
        {
            bool valid = this.executionWindowsByDayOfWeek.IsValid;
            endofcurrentexecutionwindow = null;
            if (valid)
            {
                // From here on, valid means the time is inside a window, so false covers both an
                // invalid template and a time outside every window.
                valid = this.executionWindowsByDayOfWeek.TryGetEndOfCurrentExecutionWindow(starttime, out endofcurrentexecutionwindow);
            }
            return valid;
        }

        #region IEquatable<ExecutionWindowTemplate>

        /// <summary>
        /// IEquatable implementation
        /// </summary>
        public bool Equals(ExecutionWindowTemplate other)
        {
            // Identity is the ID alone; a null other throws.
            return this.ID.Equals(other.ID);
        }

        #endregion

        /// <summary>
        /// Gets a string for this item
        /// </summary>
        public override string ToString()
        {
            return string.Format("{0} '{1}'", this.ID, this.Name);
        }

    }

}

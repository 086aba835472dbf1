using System;
using System.Data.Linq;
using System.Data.Linq.Mapping;

namespace Meldanix.Disconnected.Core
{
    /// <summary>
    /// A custom LINQ DataContext that sits side-by-side with another LINQ DataContext to use the same database connection
    /// </summary>
    /// <typeparam name="T">The type of the DataContext whose connection is shared.</typeparam>
    public sealed class SettingsDataContext<T> : DataContext where T : DataContext
    {
        /// <summary>
        /// Static, so one lock is shared by every instance with the same T. Table access and
        /// submits are serialized across all of those instances, not just within one.
        /// </summary>
        private static readonly object _syncRoot = new object();
        /// <summary>
        /// One attribute-based mapping source is shared by all instances for this T.
        /// </summary>
        private static readonly MappingSource MappingSource = new AttributeMappingSource();
        private T _context;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="context">The DataContext that is currently in use</param>
        public SettingsDataContext(T context) : base(context.Connection, MappingSource)
        {
            lock (_syncRoot)
            {
                _context = context;
            }
        }

        /// <summary>
        /// Gets the table.
        /// </summary>
        /// <value>The settings.</value>
        public Table<Setting> Settings
        {
            get
            {
                Table<Setting> table = null;
                lock (_syncRoot)
                {
                    table = GetTable<Setting>();
                }
                return table;
            }
        }

        /// <summary>
        /// Executes updates of the object graph and changes back to the database.
        /// </summary>
        public override void SubmitChanges(ConflictMode failureMode)
        {
            lock (_syncRoot)
            {
                ChangeSet csChanges = GetChangeSet();
                foreach (var update in csChanges.Updates)
                {
                    // This is an exact type test, so a subclass of Setting is rejected too. Any
                    // rejected change throws before base.SubmitChanges, so none of the change set
                    // is written.
                    if (update.GetType() != typeof(Setting))
                        throw new NotSupportedException("Non-Setting objects should not be modified by the SettingsDataContext");
                }
                foreach (var insert in csChanges.Inserts)
                {
                    if (insert.GetType() != typeof(Setting))
                        throw new NotSupportedException("Non-Setting objects should not be modified by the SettingsDataContext");
                }
                foreach (var delete in csChanges.Deletes)
                {
                    if (delete.GetType() != typeof(Setting))
                        throw new NotSupportedException("Non-Setting objects should not be modified by the SettingsDataContext");
                }

                // This runs inside the same lock as the checks, so no other instance for this T
                // can submit between validation and the write.
                base.SubmitChanges(failureMode);
            }
        }
    }
}

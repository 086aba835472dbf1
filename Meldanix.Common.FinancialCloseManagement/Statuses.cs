namespace Meldanix.Common.FinancialCloseManagement
{
    using System.Collections.Generic;

    /// <summary>
    /// Represents all possible <see cref="StatusBase"/>es available in the system.
    /// </summary>
    public class Statuses
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Statuses"/> class.
        /// </summary>
        /// <param name="statuses">The list of all known <see cref="StatusBase"/>es.</param>
        public Statuses(List<StatusBase> statuses)
        {
            // The list is stored as given, so later changes by the caller show through All.
            this.All = statuses;
        }

        /// <summary>
        /// Gets the list of all statuses.
        /// </summary>
        public List<StatusBase> All
        {
            get;
            private set;
        }

        /// <summary>
        /// Retrieves a status from the list of all statuses that matches the provided enumeration..
        /// </summary>
        /// <param name="status">The status to find.</param>
        /// <returns>A <see cref="StatusBase"/> representing the status sought.</returns>
        public StatusBase Find(JournalEntryStatus status)
        {
            // Relies on JournalEntryStatus values equalling StatusBase.ID, e.g. Posting is ID 5.
            return this.Find((long)status);
        }

        /// <summary>
        /// Retrieves a status from the list of all statuses that matches the provided enumeration.
        /// </summary>
        /// <param name="status">The status to find.</param>
        /// <returns>A <see cref="StatusBase"/> representing the status sought.</returns>
        public StatusBase Find(TaskStatus status)
        {
            return this.Find((long)status);
        }

        /// <summary>
        /// Retrieves a status from the list of all statuses that matches the provided enumeration.
        /// </summary>
        /// <param name="status">The status to find.</param>
        /// <returns>A <see cref="StatusBase"/> representing the status sought.</returns>
        public StatusBase Find(CloseActivityTemplateStatus status)
        {
            return this.Find((long)status);
        }

        /// <summary>
        /// Linear search by ID; the first match wins if IDs repeat, and null is returned when none
        /// matches, so callers of the public Find overloads must handle null.
        /// </summary>
        private StatusBase Find(long id)
        {
            foreach (StatusBase currentStatus in this.All)
            {
                if (currentStatus.ID == id)
                {
                    return currentStatus;
                }
            }

            return null;
        }
    }
}

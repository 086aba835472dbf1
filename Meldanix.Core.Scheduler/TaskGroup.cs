using System;

using Meldanix.Core.Scheduler.Data;
using Meldanix.Data;
using FenteLor;
using Meldanix.Types;
using Guard = Meldanix.Data.Guard;

namespace Meldanix.Core.Scheduler
{
    /// <summary>
    /// Represents a task group.
    /// </summary>
    public class TaskGroup : IEquatable<TaskGroup>
    {
        /// <summary>
        /// Wraps the worker pool row; ID and Name read straight from it, so they change only if the
        /// row object does.
        /// </summary>
        private readonly schedulerworkerpool dataObject;

        /// <summary>
        /// Returns a TaskGroup given a name.
        /// </summary>
        /// <param name="datasourcename">Target OnBase Datasource name.</param>
        /// <param name="name">Name of the task group.</param>
        /// <returns>The TaskGroup.</returns>
        public static TaskGroup FromName(string datasourcename, string name)
        {
            Guard.StringIsNotNullOrEmpty(datasourcename, "datasourcename");
            Guard.StringIsNotNullOrEmpty(name, "name");

            // A new data access object and database context are built on each call; nothing here
            // is cached between calls.
            var sda = new SchedulerDataAccess(new DatabaseContext(datasourcename));
            return sda.GetTaskGroupByName(name);
        }

        /// <summary>
        /// Returns a TaskGroup given an ID.
        /// </summary>
        /// <param name="datasourcename">Target OnBase Datasource name.</param>
        /// <param name="id">ID of the task group.</param>
        /// <returns>The TaskGroup.</returns>
        public static TaskGroup FromID(string datasourcename, long id)
        {
            Guard.StringIsNotNullOrEmpty(datasourcename, "datasourcename");

            var sda = new SchedulerDataAccess(new DatabaseContext(datasourcename));
            return sda.GetTaskGroupByID(id);
        }
		//Construction
		internal TaskGroup(schedulerworkerpool dataobject)
        {
            Guard.VerifyArgumentNotNull(dataobject, "dataobject");
            dataObject = dataobject;
        }

		/// <summary>
        /// Identifies the task group.
        /// </summary>
        public long ID
        {
            get { return dataObject.workerpoolnum; }
        }

        /// <summary>
        /// The name of the task group.
        /// </summary>
        public string Name
        {
            get { return dataObject.workerpoolname; }
        }

		//Testing Equality
        public bool Equals(TaskGroup other)
        {
            // Equality is by ID alone, so two instances with the same ID but different names count
            // as equal. A null argument throws here rather than returning false.
            return this.ID.Equals(other.ID);
        }

        /// <summary>
        /// Converts the value of this instance to a string.
        /// </summary>
        /// <returns>A string containing the name/ID of the task group.</returns>
        public override string ToString()
        {
            // Example output for ID 7 named Nightly: 7 'Nightly'.
            return string.Format("{0} '{1}'", this.ID, this.Name);
        }
    }
}

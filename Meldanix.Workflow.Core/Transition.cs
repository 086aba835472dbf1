using Meldanix.Core;
using FenteLor;
using System;
using System.Collections.Generic;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Workflow;
using System.Linq;
using Meldanix.Data.Legacy;
using Meldanix.Providers;
using Meldanix.Workflow.Data;
using Meldanix.Workflow.Providers;
using Meldanix.Workflow.Shared;
using FlagUtility = Meldanix.Workflow.Shared.FlagUtility;

namespace Meldanix.Workflow.Core
{
    /// <summary>
    /// A transition row joins one source queue to one target queue; queues, rules and task lists
    /// are not held here but resolved by number through the service provider on each access, so
    /// every read goes back to the providers.
    /// </summary>
    public class Transition
        : CoreDataObjectContainerDataSourceBased<lctransition>, ITransition
    {
        private ConfigurationProperties _properties;
        private object _lock = new object();

        /// <summary>
        /// This constructor is only for use by Meldanix.Data deserialization. 
        /// </summary>
        [System.Obsolete("The parameterless constructor is to be used only by Meldanix.Data", true)]
        public Transition()
        {
        }

        /// <summary>
        /// Initializes a new instance of the Transition class.
        /// </summary>
        /// <param name="dataSourceName">Name of the Document Process data source. </param>
        /// <param name="dataObject">FenteLor.lctransition.</param>
        internal Transition(string dataSourceName, lctransition dataObject)
        {
            // The row must be set before any property is read, since every getter reads straight
            // from it.
            base.dataObject = dataObject;
            DataSourceName = dataSourceName;
        }

        /// <summary>
        /// Identifier of the transition.
        /// </summary>
        public long ID
        {
            get { return dataObject.transitnum; }
        }

        /// <summary>
        /// Properties of the transition.
        /// </summary>
        internal ConfigurationProperties Properties
        {
            get
            {
                LoadProperties();
                return _properties;
            }
        }

        /// <summary>
        /// Name of the transition.
        /// </summary>
        public string Name
        {
            get { return GenerateName(); }
        }

        /// <summary>
        /// Unique identifier of the Queue from which the transition originates.
        /// </summary>
        public long FromQueueID
        {
            get { return dataObject.statenumfrom; }
        }

        /// <summary>
        /// The Queue where the transition originates.
        /// </summary>
        public IQueue FromQueue
        {
            get
            {
                // Looked up anew on every access, so the Name property does two queue lookups each
                // time it is read.
                return ServiceProvider.GetRequiredService<IQueueProvider>().GetQueue(DataSourceName, dataObject.statenumfrom);

            }
        }

        /// <summary>
        /// Unique identifier of the Queue where the transition ends.
        /// </summary>
        public long ToQueueID
        {
            get { return dataObject.statenumto; }
        }

        /// <summary>
        /// The Queue where the transition ends.
        /// </summary>
        public IQueue ToQueue
        {
            get
            {
                return ServiceProvider.GetRequiredService<IQueueProvider>().GetQueue(DataSourceName, dataObject.statenumto);

            }
        }

        /// <summary>
        /// Indicates if this Transition is hidden. Hidden transitions are only 
        /// viewable in the Workflow Administrator.
        /// </summary>
        internal bool Hidden
        {
            // Only bit 1 of the flags field is read; other bits set in the same field do not
            // affect Hidden.
            get { return FlagUtility.IsFlagSet(dataObject.flags, Flags.Hidden); }
        }

        /// <summary>
        /// The optional task list that will be executed before the transition occurs. 
        /// </summary>
        public ITaskList PreTransitionTaskList
        {
            get
            {
                // The pre-action list number is passed as stored, with no check for an unset
                // value, so what comes back when there is no list depends on the task list
                // provider.
                return ServiceProvider.GetRequiredService<ITaskListProvider>().GetTaskList(DataSourceName, dataObject.preactionlistnum);
            }
        }

        /// <summary>
        /// The rule that must be evaluated to true before the work item can move. 
        /// </summary>
        public IRule Rule
        {
            get
            {
                return ServiceProvider.GetRequiredService<IRuleProvider>().GetRule(DataSourceName, dataObject.rulelistnum);
            }
        }

        /// <summary>
        /// The task list that will be executed after the transition occurs. 
        /// </summary>
        public ITaskList PostTransitionTaskList
        {
            get
            {
                return ServiceProvider.GetRequiredService<ITaskListProvider>().GetTaskList(DataSourceName, dataObject.postactionlistnum);
            }
        }

        private string GenerateName()
        {
            // Built from both queue names on every read, for example "Scan -> Review"; the name is
            // never stored.
            return string.Format("{0} -> {1}", FromQueue.Name, ToQueue.Name);
        }

        /// <summary>
        /// Load Properties if not already loaded, using lock to ensure thread safety
        /// </summary>
        private void LoadProperties()
        {
            // Double-checked locking: the outer test skips the lock once loaded, and the inner
            // test stops two threads that both passed the outer test from loading twice.
            if (_properties == null)
            {
                lock (_lock)
                {
                    if (_properties == null)
                    {
                        Data.WFDataAccess dataAccess = new Data.WFDataAccess(DataSourceName);
                        // Assigned only after the load completes, so a reader past the outer test
                        // never sees a partly built set; a load that throws leaves the field null
                        // and the next access tries again.
                        _properties = dataAccess.GetTransitionProperties(ID);
                    }
                }
            }
        }

        /// <summary>
        /// Bit masks for the flags column of the transition row.
        /// </summary>
        private class Flags
        {
            public const uint Hidden = 1;
        }
    }
}

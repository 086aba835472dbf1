using System;
using System.Collections.Generic;

using Meldanix.Workflow.PropertyBags;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Workflow
{
    /// <summary>
    /// Settings object for IManager.AddWorkItemAttemptWithSettings.
    /// </summary>
    /// <since>13.0.3</since>
    public class AddWorkItemSettings
    {
        #region Instance Variables
        /// <summary>
        /// Both flags default to true, so a settings object built with no changes runs system work
        /// at entry and keeps user assignments.
        /// </summary>
        private bool _executeSystemWork = true;
        private bool _keepUserAssignments = true;
        /// <summary>
        /// Null means every valid suspendable task type runs; an empty sequence is a different
        /// value from null.
        /// </summary>
        private IEnumerable<SuspendedTaskType>? _allowedSuspendedTaskTypes;
        private IScopedPropertyBag? _scopedPropertyBag;
        private DateTime? _entryDateTime;

        #endregion Instance Variables

        #region Public Properties
        /// <summary>
        /// Gets or sets a boolean value indicating whether to execute all system work at entry.
        /// </summary>
        /// <value>
        /// The execute system work.
        /// </value>
        public bool ExecuteSystemWork { get { return _executeSystemWork; } set { _executeSystemWork = value; } }

        /// <summary>
        /// Gets or sets a boolean value indicating whether to keep user assignments at entry.
        /// </summary>
        /// <value>
        ///   If true, the item will stay in an assigned queue when an assigned person exists.
        ///   Otherwise, it is released to a personal queue.
        /// </value>
        public bool KeepUserAssignments { get { return _keepUserAssignments; } set { _keepUserAssignments = value; } }

        /// <summary>
        /// Gets or sets the list of suspended task types to execute (using the controller) for life cycle items.
        /// </summary>
        /// <value>
        /// The suspended task types. A value of null means that ALL valid suspendable
        /// task types will be executed. Otherwise, execution is restricted to the
        /// listed suspendable tasks.
        /// </value>
        public IEnumerable<SuspendedTaskType>? AllowedSuspendedTaskTypes { get { return _allowedSuspendedTaskTypes; } set { _allowedSuspendedTaskTypes = value; } }

        /// <summary>
        /// Gets or sets the scoped property bag for an item about to 
        /// be added to a life cycle.
        /// </summary>
        /// <value>
        /// The scoped property bag, possibly null.
        /// </value>
        public IScopedPropertyBag? ScopedPropertyBag { get { return _scopedPropertyBag; } set { _scopedPropertyBag = value; } }

        /// <summary>
        /// Gets or sets the date time of entry. A value of null indicates that the
        /// current date time of the server will be used to refer to the entry date.
        /// </summary>
        /// <value>
        /// The date time of entry.
        /// </value>
        public DateTime? EntryDateTime { get {  return _entryDateTime;  } set {  _entryDateTime = value;  } }

        /// <summary>
        /// Creates a clone of the add work item settings.
        /// </summary>
        /// <returns> The cloned add work item settings. </returns>
        public AddWorkItemSettings Clone()
        {
            // Shallow copy: the allowed task type sequence, the property bag and everything else
            // by reference are shared with the source, so changing the bag through either copy
            // affects both.
            return new AddWorkItemSettings {
                _executeSystemWork = _executeSystemWork,
                _keepUserAssignments = _keepUserAssignments,
                _allowedSuspendedTaskTypes = _allowedSuspendedTaskTypes,
                _scopedPropertyBag = _scopedPropertyBag,
                _entryDateTime = _entryDateTime
            };
        }
        #endregion Public Properties
    }
}

using System;

namespace Meldanix.Common.Core.Scheduler {
    /// <summary>Thrown when a scheduler task, task group, schedule or execution window is given a name another one already has.</summary>
    public class NameInUseException : ApplicationException {
        public NameInUseException(string name) : base(string.Format("The name '{0}' is already in use", name)) {
            Name = name;
        }

        /// <summary>The name that is taken.</summary>
        public string Name { get; }
    }
}

using System;
using Meldanix.Types;

namespace Meldanix.Common.Core.Scheduler {
    /// <summary>
    /// The settings of one scheduler task of a task type. They travel to and from clients as an
    /// element (ToElement, and each type's constructor taking an element).
    /// </summary>
    public interface ISchedulerTaskConfiguration {
        long TaskID { get; set; }

        Element ToElement();
    }
}

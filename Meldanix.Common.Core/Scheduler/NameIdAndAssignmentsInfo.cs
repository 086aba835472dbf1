/*
 * Built from two or three untyped arguments; it exposes no members.
 */
using System;

namespace Meldanix.Common.Core.Scheduler {
    public class NameIdAndAssignmentsInfo {
        public NameIdAndAssignmentsInfo(object arg1, object arg2) { }
        public NameIdAndAssignmentsInfo(object arg1, object arg2, object arg3) { }
    }
}

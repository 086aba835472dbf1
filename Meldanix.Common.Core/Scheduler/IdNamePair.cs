/*
 * Built from two untyped arguments and exposes no members.
 */
using System;

namespace Meldanix.Common.Core.Scheduler {
    public class IdNamePair {
        public IdNamePair(object arg1, object arg2) { }
    }
}

/*
 * Converts between a sequence of EVMValueOptions and one long bit mask. Options are set into the
 * mask one by one, and a mask is expanded back by testing every defined enum value against it, in
 * Enum.GetValues order.
 */
using System;
using System.Collections.Generic;
using Meldanix.Common;

namespace Meldanix.ChangeControl.Shared.EnvironmentValue {
    public static class EVMValueFlags {
        public static long GetFlags(IEnumerable<EVMValueOptions> flags) {
            var flagValue = 0L;
            flags.SafeForEach(x => flagValue.SetFlag(x, true));
            return flagValue;
        }

        public static IEnumerable<EVMValueOptions> GetFlagEnums(long flags) {
            foreach(EVMValueOptions enumVal in Enum.GetValues(typeof(EVMValueOptions))) {
                if(FlagUtility.IsFlagSet(flags, (long)enumVal)) {
                    yield return enumVal;
                }
            }
        }
    }
}

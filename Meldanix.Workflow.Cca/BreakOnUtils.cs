using Meldanix.Workflow.Cca.Data.Flags;

namespace Meldanix.Workflow.Cca
{
    internal static class BreakOnUtils
    {
        /// <summary>
        /// Both break bits set together decode as Never, which is the same pattern SetBreakOnFlags
        /// writes for Never. That is why this check must come before the single-bit checks.
        /// </summary>
        public static BreakOn GetBreakOnFromFlags(long flags)
        {
            if (FlagUtils.IsFlagSet(flags, TaskListFlags.BreakOnSuccess | TaskListFlags.BreakOnFailure))
            {
                return BreakOn.Never;
            }
            if (FlagUtils.IsFlagSet(flags, TaskListFlags.BreakOnSuccess))
            {
                return BreakOn.Success;
            }
            if (FlagUtils.IsFlagSet(flags, TaskListFlags.BreakOnFailure))
            {
                return BreakOn.Failure;
            }
            return BreakOn.Never;
        }

        /// <summary>
        /// Success and Failure clear the other break bit before setting their own, so the result
        /// decodes to the requested value. Enum values not listed here
        /// leave flags unchanged.
        /// </summary>
        public static long SetBreakOnFlags(long flags, BreakOn breakOn)
        {
            switch (breakOn)
            {
                case BreakOn.Never:
                    // 3 means both bits 1 and 2, which GetBreakOnFromFlags reads back as Never.
                    flags |= 3L;
                    break;
                case BreakOn.Success:
                    flags = (flags & ~2L) | 1L;
                    break;
                case BreakOn.Failure:
                    flags = (flags & ~1L) | 2L;
                    break;
            }
            return flags;
        }
    }
}

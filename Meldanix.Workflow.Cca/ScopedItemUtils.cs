namespace Meldanix.Workflow.Cca
{
    /// <summary>
    /// Scope codes: a value above 0 is a life cycle id, 0 is a system task, -1 is a system event
    /// and -2 is an API task. The subscope holds the id within scopes 0, -1 and -2.
    /// </summary>
    internal static class ScopedItemUtils
    {
        private const long SystemTaskScope = 0L;
        private const long SystemEventScope = -1L;
        private const long ApiTaskScope = -2L;

        /// <summary>
        /// The checks are tried in turn and any match returns true. For example, scope 5 against 5
        /// matches, but 5 against 0 does not.
        /// </summary>
        public static bool IsSameScope(IScopedItem left, IScopedItem right)
        {
            if (IsInSameLifeCycle(left, right))
            {
                return true;
            }
            if (IsInSameSystemTask(left, right))
            {
                return true;
            }
            if (IsInSameSystemEvent(left, right))
            {
                return true;
            }
            return IsInSameApiTask(left, right);
        }

        private static bool IsInSameLifeCycle(IScopedItem left, IScopedItem right)
        {
            // Only one side needs to be positive, because the equality test then forces the other
            // side to be equal.
            return
                (left.Scope > 0 || right.Scope > 0) // Since Life Cycle IDs are positive, they must both be > 0
                &&
                left.Scope == right.Scope;
        }

        private static bool IsInSameSystemTask(IScopedItem left, IScopedItem right)
        {
            if (left.Scope == SystemTaskScope || right.Scope == SystemTaskScope)
            {
                // Check for mismatch to make sure the other one is indeed a system task
                if (left.Scope != right.Scope)
                {
                    return false;
                }

                // For example, subscopes 7 and 0 match, 7 and 7 match, but 7 and 8 do not.
                return
                    left.SubScope == 0
                    || right.SubScope == 0
                    // If one is missing the system task ID information (i.e. Subscope is 0) then we can't reliably compare them.
                    // Otherwise, compare IDs
                    || left.SubScope == right.SubScope;
            }

            return false;
        }

        private static bool IsInSameSystemEvent(IScopedItem left, IScopedItem right)
        {
            if (left.Scope == SystemEventScope || right.Scope == SystemEventScope)
            {
                // Check for mismatch to make sure the other one is indeed a system event
                if (left.Scope != right.Scope)
                {
                    return false;
                }

                return
                    left.SubScope == 0
                    || right.SubScope == 0
                    // If one is missing the system event ID information (i.e. Subscope is 0) then we can't reliably compare them.
                    // Otherwise, compare IDs
                    || left.SubScope == right.SubScope;
            }

            return false;
        }

        private static bool IsInSameApiTask(IScopedItem left, IScopedItem right)
        {
            // Unlike system tasks and events, subscope 0 has no wildcard meaning here, so the
            // subscopes must be equal.
            return
                left.Scope == ApiTaskScope
                &&
                right.Scope == ApiTaskScope
                &&
                left.SubScope == right.SubScope;
        }
    }
}

/*
 * Two time-window checks that allow for clock skew. Each is a static method on a sealed class that
 * forwards to the single private instance of that class.
 */
namespace Meldanix.Authentication.Utility
{
    using System;

    public abstract class DateTimeCondition
    {
        protected abstract bool meetsCondition(DateTime now, DateTime condition, TimeSpan skew);
    }

    sealed public class NotBeforeCondition : DateTimeCondition
    {
        static NotBeforeCondition _instance = new NotBeforeCondition();

        private NotBeforeCondition()
        {

        }

        public static bool MeetsCondition(DateTime now, DateTime condition, TimeSpan skew)
        {
            return _instance.meetsCondition(now, condition, skew);
        }

        /// <summary>
        /// True when now is strictly later than condition minus skew. For example, with condition
        /// 10:00 and skew 5 minutes, the check passes from just after 9:55.
        /// </summary>
        protected override bool meetsCondition(DateTime now, DateTime condition, TimeSpan skew)
        {
            return (condition.Add(skew.Negate()) < now);
        }
    }

    sealed public class NotOnOrAfterCondition : DateTimeCondition
    {
        static NotOnOrAfterCondition _instance = new NotOnOrAfterCondition();

        private NotOnOrAfterCondition()
        {

        }

        public static bool MeetsCondition(DateTime now, DateTime condition, TimeSpan skew)
        {
            return _instance.meetsCondition(now, condition, skew);
        }

        /// <summary>
        /// True while now is strictly earlier than condition plus skew. For example, with condition
        /// 10:00 and skew 5 minutes, the check passes until just before 10:05.
        /// </summary>
        protected override bool meetsCondition(DateTime now, DateTime condition, TimeSpan skew)
        {
            return condition.Add(skew) > now;
        }
    }
}

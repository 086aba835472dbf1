/*
 * Lazily created singleton that holds the calendar data access factory. InitializeFactory replaces
 * it; until then, or after null is passed, GetService returns a new default
 * CalendarDataAccessFactory on every call.
 */
using System;

namespace Meldanix.Core.BusinessCalendars.Data
{
    public class CalendarDataAccessRegistry
    {
        private ICalendarDataAccessFactory _factory;

        private static Lazy<CalendarDataAccessRegistry> _instance = new Lazy<CalendarDataAccessRegistry>(() => new CalendarDataAccessRegistry());

        public static CalendarDataAccessRegistry Instance { get => _instance.Value; }

        private CalendarDataAccessRegistry()
        { }

        public void InitializeFactory(ICalendarDataAccessFactory factory)
        {
            _factory = factory;
        }

        internal ICalendarDataAccessFactory GetService()
        {
            return _factory ?? new CalendarDataAccessFactory();
        }
    }
}

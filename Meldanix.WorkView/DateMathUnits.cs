namespace Meldanix.WorkView
{
    public enum DateMathUnits
    {
        /// <summary>
        /// Zero is Days, so an unset unit means days.
        /// </summary>
        Days = 0,
        Months = 1,
        Years = 2,
        Hours = 3,
        Minutes = 4,
        Seconds = 5,
        Milliseconds = 6,
        Ticks = 7,

        // Names the callers use; no caller or data shows their numbers, so they take unused ones.
        NotSpecified = 8,
    }
}

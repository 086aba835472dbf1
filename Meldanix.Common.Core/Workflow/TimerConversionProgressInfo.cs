using Meldanix.Types;

namespace Meldanix.Common.Core.Workflow
{
    /// <summary>
    /// The progress of a workflow timer conversion: the timer being converted and how many of all.
    /// </summary>
    public class TimerConversionProgressInfo
    {
        public TimerConversionProgressInfo(long processedCount, long totalCount, string timerName)
        {
            ProcessedCount = processedCount;
            TotalCount = totalCount;
            TimerName = timerName;
        }

        /// <summary>Reads the progress from the element <see cref="ToElement"/> made.</summary>
        public TimerConversionProgressInfo(Element element)
            : this(element.GetRequestProperty(nameof(ProcessedCount), 0L), element.GetRequestProperty(nameof(TotalCount), 0L),
                element.GetRequestProperty(nameof(TimerName), string.Empty))
        {
        }

        /// <summary>Gets the number of the timer being converted (counting from 1).</summary>
        public long ProcessedCount { get; }

        /// <summary>Gets the number of timers to convert.</summary>
        public long TotalCount { get; }

        /// <summary>Gets the name of the timer being converted.</summary>
        public string TimerName { get; }

        /// <summary>Writes the progress to an element.</summary>
        public Element ToElement()
        {
            var element = new Element("TimerConversionProgressInfo");
            element[nameof(ProcessedCount)] = ProcessedCount;
            element[nameof(TotalCount)] = TotalCount;
            element[nameof(TimerName)] = TimerName;
            return element;
        }
    }
}

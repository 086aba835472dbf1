using System.Drawing;

namespace Meldanix.Common.Core.Workflow
{
    /// <summary>
    /// The monitoring state of a queue shown on the life cycle chart: for each kind of alert
    /// (high and low watermark, document age, keyword sum), the level it reached, with the values
    /// the alert descriptions show.
    /// </summary>
    public class QueueChartInfo
    {
        /// <summary>The level of an alert.</summary>
        public enum Level
        {
            None,
            Warning,
            Alert,
        }

        /// <summary>Gets or sets the id of the queue.</summary>
        public long QueueID { get; set; }

        /// <summary>Gets or sets the number of items in the queue.</summary>
        public long QueueItemCount { get; set; }

        public Level HighWatermark { get; set; }

        public Level LowWatermark { get; set; }

        public Level DocAge { get; set; }

        public Level MaxSum { get; set; }

        /// <summary>Gets or sets the watermark (number of items) the queue is measured against.</summary>
        public long WatermarkLevel { get; set; }

        /// <summary>Gets or sets the number of items older than the document age limit.</summary>
        public long DocAgeCount { get; set; }

        /// <summary>Gets or sets the document age limit.</summary>
        public long DocAgeLevel { get; set; }

        /// <summary>Gets or sets the name of the keyword whose values are summed.</summary>
        public string KeywordName { get; set; }

        /// <summary>Gets or sets the sum of the keyword values, formatted for display.</summary>
        public string KeywordSumDisplay { get; set; }

        /// <summary>Gets or sets the limit of the keyword sum.</summary>
        public string KeywordSumLevel { get; set; }

        /// <summary>Gets the highest level of the four alerts.</summary>
        public Level HighestLevel
        {
            get
            {
                Level result = HighWatermark;
                if (LowWatermark > result) result = LowWatermark;
                if (DocAge > result) result = DocAge;
                if (MaxSum > result) result = MaxSum;
                return result;
            }
        }

        /// <summary>Gets the color the chart shows a level in: none transparent, a warning orange, an alert red.</summary>
        public Color ConvertToColor(Level level)
        {
            switch (level)
            {
                case Level.Warning:
                    return Color.Orange;
                case Level.Alert:
                    return Color.Red;
                default:
                    return Color.Transparent;
            }
        }
    }
}

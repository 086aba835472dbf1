namespace Meldanix.Common.Core.Workflow
{
    /// <summary>
    /// The monitoring state of a queue shown on the life cycle chart: for each kind of alert
    /// (high and low watermark, document age, sum), the level it reached.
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

        public Level HighWatermark { get; set; }

        public Level LowWatermark { get; set; }

        public Level DocAge { get; set; }

        public Level MaxSum { get; set; }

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
    }
}

namespace Meldanix.Common.Core
{
    public class TimerSettings
    {
        /// <summary>
        /// The timer's named settings (such as its "TimerDescription"), as the scan process timer
        /// reads and writes them.
        /// </summary>
        public SerializableDictionary<string, object> Configurations { get; set; } = new SerializableDictionary<string, object>();
    }
}

namespace Meldanix.Common.Core
{
    public class TimerSettings
    {
        public object Configurations { get; set; }
    }
}

using System;

namespace Meldanix.Applications.AppEnabler.Connector
{
    /// <summary>
    /// The hotspot that raised an AppEnabler scrape event (its HOTSPOT element) and the
    /// options configured on it.
    /// </summary>
    public class Hotspot
    {
        public Hotspot(string name, bool clearValues, long warningLevel, bool requireData, bool alsoFireEvents,
            bool memorizeOnly, bool allowLiveDocumentRetrieval, bool allowLiveException)
        {
            Name = name;
            ClearValues = clearValues;
            WarningLevel = warningLevel;
            RequireData = requireData;
            AlsoFireEvents = alsoFireEvents;
            MemorizeOnly = memorizeOnly;
            AllowLiveDocumentRetrieval = allowLiveDocumentRetrieval;
            AllowLiveException = allowLiveException;
        }

        public string Name { get; private set; }
        /// <summary>The hotspot clears the memorized data (AutoClearMemorizedData).</summary>
        public bool ClearValues { get; private set; }
        public long WarningLevel { get; private set; }
        /// <summary>The hotspot needs memorized data (RequireMemorizedData).</summary>
        public bool RequireData { get; private set; }
        public bool AlsoFireEvents { get; private set; }
        public bool MemorizeOnly { get; private set; }
        public bool AllowLiveDocumentRetrieval { get; private set; }
        public bool AllowLiveException { get; private set; }
    }
}

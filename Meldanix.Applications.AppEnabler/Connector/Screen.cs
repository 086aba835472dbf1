using System;

namespace Meldanix.Applications.AppEnabler.Connector
{
    /// <summary>
    /// The screen an AppEnabler scrape event was raised on (its SCREEN element); the id is kept
    /// as the text the event gives.
    /// </summary>
    public class Screen
    {
        public Screen(string name, string id)
        {
            Name = name;
            ID = id;
        }

        public string Name { get; private set; }
        public string ID { get; private set; }
    }
}

using System;

namespace Meldanix.Applications.AppEnabler.Connector
{
    /// <summary>
    /// A context of a scrape event (CONTEXT element): its name, locale name and the VBScript and
    /// Unity script it runs (0 when none).
    /// </summary>
    public class Context
    {
        public Context(string name, string localName, long vbScript, long unityScript)
        {
            Name = name;
            LocalName = localName;
            VBScript = vbScript;
            UnityScript = unityScript;
        }

        public string Name { get; private set; }
        public string LocalName { get; private set; }
        public long VBScript { get; private set; }
        public long UnityScript { get; private set; }
    }
}

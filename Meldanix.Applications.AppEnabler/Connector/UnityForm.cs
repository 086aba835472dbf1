using System;

namespace Meldanix.Applications.AppEnabler.Connector
{
    /// <summary>
    /// A Unity form a scrape event names: its template name, id and revision, and whether it
    /// is shown.
    /// </summary>
    public class UnityForm
    {
        public UnityForm(string name, long id, long revisionNum, bool displayUnityForm)
        {
            Name = name;
            ID = id;
            RevisionNum = revisionNum;
            DisplayUnityForm = displayUnityForm;
        }

        public string Name { get; private set; }
        public long ID { get; private set; }
        public long RevisionNum { get; private set; }
        public bool DisplayUnityForm { get; private set; }
    }
}

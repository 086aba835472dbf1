using System;

namespace Meldanix.Applications.AppEnabler.Connector
{
    /// <summary>
    /// The E-Form a scrape event names (EFORM element), by its document type.
    /// </summary>
    public class EFormType
    {
        public EFormType(long docTypeID)
        {
            DocTypeID = docTypeID;
        }

        public long DocTypeID { get; private set; }
        public string Name { get; set; }
        /// <summary>The E-Form is shown (displayEForm); off unless the event turns it on.</summary>
        public bool DisplayEForm { get; set; }
    }
}

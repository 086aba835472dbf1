using Meldanix.Data.Legacy;
using Meldanix.Types;
using System.Collections.Generic;

namespace Meldanix.Core.Applications.AgendaMinutes.Data
{
    /// <summary>
    /// This class represents a list of speaker objects
    /// </summary>
    public class AmspeakerList : DataObjectList<Speaker>
    {
        /// <summary>
        /// Method converts SpeakerList to ElementList (KeyWorks framework construct for List of Elements).
        /// </summary>
        /// <returns>Element List</returns>
        public ElementList ToElementList()
        {
            // The list name matches the element name used by Speaker.ToElement.
            ElementList speakerList = new ElementList("Speaker");

            foreach (Speaker speaker in this)
            {
                // Each speaker is converted in list order.
                speakerList.Add(speaker.ToElement());
            }

            return speakerList;
        }
    }
}

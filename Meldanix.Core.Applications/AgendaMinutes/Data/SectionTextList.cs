using Meldanix.Data.Legacy;
using System.Linq;

namespace Meldanix.Core.Applications.AgendaMinutes.Data
{
	/// <summary>
	/// This class represents a list of section text objects
	/// </summary>
	public class SectionTextList : DataObjectList<SectionText>
	{
        /// <summary>
        /// Method converts SectionTextList to ElementList (KeyWorks framework construct for List of Elements).
        /// </summary>
        /// <returns>Element List</returns>
        public Meldanix.Types.ElementList ToElementList()
        {
            // The list name matches the element name used by SectionText.ToElement.
            Meldanix.Types.ElementList sectionTextList = new Meldanix.Types.ElementList("SectionText");

            // Elements are added in list order, so the client sees the order the data layer
            // returned.
            foreach (SectionText sectionText in this)
            {
                sectionTextList.Add(sectionText.ToElement());
            }

            return sectionTextList;
        }

        /// <summary>
        /// Returns the SectionText object with the specified id in the list.  Will return null
        /// if no SectionText object is found.
        /// </summary>
        public SectionText GetFieldById(long fieldId)
        {
            // SingleOrDefault returns null when no entry matches but throws when two entries share
            // the ID, so IDs in the list must be unique; new unsaved rows that all have the same
            // ID would trigger this.
            return this.SingleOrDefault(s => s.ID == fieldId);
        }
	}
}

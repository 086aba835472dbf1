/*
 * Wraps an amagendasectemp record as one section of an agenda outline and converts it to and from
 * an Element named "Section". ToElement writes six properties under the record's own column names,
 * and FromElement reads the same six keys back into a new instance. Because the two sides share
 * these key strings, a change to one key must be made in both methods to keep the round trip
 * working. The properties hold no state of their own; each one reads or writes the wrapped record.
 */
using System;
using Meldanix.Data.Legacy;
using FenteLor;
using Meldanix.Types;
using Convert = System.Convert;

namespace Meldanix.Core.Applications.AgendaMinutes.Data
{
    public class AgendaOutlineSection : DataObjectContainer<amagendasectemp>
    {
        #region Public Properties

        public long ID
        {
            get { return dataObject.agendasectionnum; }

            set { dataObject.agendasectionnum = value; }
        }

        public string Name
        {
            get { return dataObject.agendasectionname; }

            set { dataObject.agendasectionname = value; }
        }

        public long AgendaOutlineID
        {
            get { return dataObject.agendaoutlinenum; }

            set { dataObject.agendaoutlinenum = value; }
        }

        public long Flags
        {
            get { return dataObject.flags; }

            set { dataObject.flags = value; }
        }

        public long ParentID
        {
            get { return dataObject.parentsecnum; }

            set { dataObject.parentsecnum = value; }
        }

        public long Sequence
        {
            get { return dataObject.seqnum; }

            set { dataObject.seqnum = value; }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// The key strings here must match the ones FromElement reads below, or a section will not
        /// survive a round trip through Element.
        /// </summary>
        public Element ToElement()
        {
            var outlineElement = new Element("Section");

            outlineElement.Properties.Add("agendasectionnum", ID);
            outlineElement.Properties.Add("agendaoutlinenum", AgendaOutlineID);
            outlineElement.Properties.Add("agendasectionname", Name);
            outlineElement.Properties.Add("parentsecnum", ParentID);
            outlineElement.Properties.Add("seqnum", Sequence);
            outlineElement.Properties.Add("flags", Flags);

            return outlineElement;
        }

        #endregion

        #region Public Static Methods

        /// <summary>
        /// Each numeric key goes through Convert.ToInt64, so a stored int 12 and a string "12" both
        /// become 12L. A value that cannot be converted throws, and a null name value throws on
        /// ToString.
        /// </summary>
        public static AgendaOutlineSection FromElement(Element section)
        {
            return new AgendaOutlineSection
                   {
                       ID = Convert.ToInt64(section["agendasectionnum"]),
                       AgendaOutlineID = Convert.ToInt64(section["agendaoutlinenum"]),
                       Name = section["agendasectionname"].ToString(),
                       ParentID = Convert.ToInt64(section["parentsecnum"]),
                       Sequence = Convert.ToInt64(section["seqnum"]),
                       Flags = Convert.ToInt64(section["flags"])
                   };
        }

        #endregion
    }
}

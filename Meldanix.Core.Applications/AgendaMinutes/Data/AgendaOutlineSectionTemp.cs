/*
 * Has the same shape as AgendaOutlineSection, wrapping the same amagendasectemp record type and
 * mapping to an Element named "Section" under the record's column names. ToElement writes six
 * keys, including flags, but FromElement reads only five of them. Flags is not taken from the
 * element, so an instance built that way keeps whatever Flags value the new record starts with.
 * Properties read and write the wrapped record directly.
 */
using System;
using Meldanix.Data.Legacy;
using FenteLor;
using Meldanix.Types;
using Convert = System.Convert;

namespace Meldanix.Core.Applications.AgendaMinutes.Data
{
    public class AgendaOutlineSectionTemp : DataObjectContainer<amagendasectemp>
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
        /// Writes the same six keys as AgendaOutlineSection.ToElement, so either type's FromElement
        /// can read the result.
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
        /// Numeric keys go through Convert.ToInt64, so "7" and 7 both give 7L. A null name value
        /// throws on ToString. Flags is not set here.
        /// </summary>
        public static AgendaOutlineSectionTemp FromElement(Element section)
        {
            return new AgendaOutlineSectionTemp
                   {
                       ID = Convert.ToInt64(section["agendasectionnum"]),
                       AgendaOutlineID = Convert.ToInt64(section["agendaoutlinenum"]),
                       Name = section["agendasectionname"].ToString(),
                       ParentID = Convert.ToInt64(section["parentsecnum"]),
                       Sequence = Convert.ToInt64(section["seqnum"])
                   };
        }

        #endregion
    }
}

/*
 * Wraps an amagendaouttemp record that exposes an outline's number, name and flags, and builds one
 * from an Element carrying agendaoutlinenum and agendaoutlinename.
 */
using System;
using Meldanix.Data.Legacy;
using FenteLor;
using Meldanix.Types;
using Convert = System.Convert;

namespace Meldanix.Core.Applications.AgendaMinutes.Data
{
    public class AgendaOutlineTemp : DataObjectContainer<amagendaouttemp>
    {
        #region Public Properties

        public string Name
        {
            get { return dataObject.agendaoutlinename; }

            set { dataObject.agendaoutlinename = value; }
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

        #endregion

        #region Public Static Methods

        /// <summary>
        /// Uses the same two keys as AgendaOutline.FromElement, so a key change must be made in
        /// both places. Flags keeps its starting value.
        /// </summary>
        public static AgendaOutlineTemp FromElement(Element elm)
        {
            return new AgendaOutlineTemp
                   {
                       AgendaOutlineID = Convert.ToInt64(elm["agendaoutlinenum"]),
                       Name = elm["agendaoutlinename"].ToString()
                   };
        }

        #endregion
    }
}

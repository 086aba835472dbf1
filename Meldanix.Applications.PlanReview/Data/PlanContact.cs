/*
 * Wraps one eplancontact record, exposing its ID, a numeric Type and the contact Value. The
 * ElementClass and ElementField attributes mark these properties for element serialization. Type
 * is stored as a long rather than as the enum.
 */
using System;
using System.Web;
using Meldanix.Core;
using Meldanix.Data.Legacy;
using FenteLor;
using Meldanix.Types.Serialization;
using Meldanix.Types.Emit;


namespace Meldanix.Applications.PlanReview.Data
{
    /// <summary>
    /// Summary description for PlanContact
    /// </summary>
    [ElementClass(default(Meldanix.Types.Emit.ElementSerialization))]
    public class PlanContact : DataObjectContainer<eplancontact>
    {
        #region public Enums
        /// <summary>
        /// These numbers match the values stored in Type. PlanContactList.GetContactValueByType
        /// casts the enum to int to compare them, for example Email gives 3.
        /// </summary>
        public enum ContactType
        {
            Work = 1,
            Cell = 2,
            Email = 3,
        }
        public enum ContactFor
        {
            Person = 1,
            Organization = 2
        }
        #endregion

        public PlanContact()
            : base()
        {

        }

        public PlanContact(eplancontact contact)
            : base()
        {
            this.dataObject = contact;
        }
        [ElementField]
        public long ID { get { return this.dataObject.epcontactnum; } set { this.dataObject.epcontactnum = value; } }

        [ElementField]
        public long Type { get { return this.dataObject.epcontacttype; } set { this.dataObject.epcontacttype = value; } }

        [ElementField]
        public string Value { get { return this.dataObject.epcontactinfo; } set { this.dataObject.epcontactinfo = value; } }

    }
}

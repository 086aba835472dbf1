using System;
using FenteLor;
using Meldanix.Data.Legacy;
using System.Xml.Serialization;

namespace Meldanix.Applications.PlanReview.Data
{
    /// <summary>
    /// Represents a User account object in Perceptive Content.
    /// </summary>
    [Serializable()]
    [XmlRoot(ElementName = "EcUserxAccount", Namespace = "")]
    public class EcUserXAccount : DataObjectContainer<ecuserxaccount>
    {
        #region Properties

        public ecuserxaccount DataObject => this.dataObject;

        /// <summary>
        /// Gets or sets the UserID property.
        /// </summary>
        [XmlAttribute]
        public long UserID
        {
            get
            {
                return this.dataObject.ecusernum;
            }
            set
            {
                this.dataObject.ecusernum = value;
            }
        }
        /// <summary>
        /// Gets or sets the AccountID property.
        /// </summary>
        [XmlAttribute]
        public long AccountID
        {
            get
            {
                return this.dataObject.ecaccountnum;
            }
            set
            {
                this.dataObject.ecaccountnum = value;
            }
        }
        #endregion

        #region Constructors

        public EcUserXAccount() : base()
        {
        }

        #endregion
    }
}

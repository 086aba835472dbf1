using System;
using System.Linq;
using Meldanix.Types;
using Meldanix.Data.Legacy;
using System.Xml.Serialization;

namespace Meldanix.Applications.PlanReview.Data
{
    /// <summary>
    /// A list of users.
    /// </summary>
    [Serializable()]
    [XmlRoot(ElementName = "EcUserList", Namespace = "")]
    public class EcUserList : DataObjectList<EcUser>
    {
        #region Constructors

        /// <summary>
        /// Initializes an empty list
        /// </summary>
        public EcUserList() : base()
        {
        }
        /// <summary>
        /// Initializes the list from an ElementList
        /// </summary>
        /// <param name="list"></param>
        public EcUserList(ElementList list)
            : base()
        {
            if (list != null && list.Count > 0)
            {
                foreach (Element element in list)
                {
                    Add(new EcUser(element));
                }
            }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Creates an ElementList based off this object container.
        /// </summary>
        /// <returns><see cref="Meldanix.Types.ElementList"/></returns>
        public ElementList GetElementList()
        {
            ElementList retVal = new ElementList(EcUser.ELEMENT_USER);

            if (this.Count > 0)
            {
                foreach (EcUser user in this)
                {
                    retVal.Add(user.GetElement());
                }
            }

            return retVal;
        }


        #endregion
    }
}

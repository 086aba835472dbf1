using System;
using System.Xml.Serialization;

namespace Meldanix.SAPIntegration.Common.SAPTypes
{
    /// <summary>
    /// Structure
    /// </summary>
    [Serializable]
    [BAPIInformation(ABAPName = "BAPIEIKP")]
    public class BAPIEIKP : ISAPType
    {
        /// <summary>
        /// These properties have no Form setting, unlike the address record. The elements then
        /// follow the serializer's default form for the type.
        /// </summary>
        private string _Transport_Mode;
        private string _Customs;

        /// <summary>
        /// Mode of transport at border Transport_Mod (character 1)
        /// </summary>
        [XmlElement("TRANSPORT_MODE")]
        public string Transport_Mode
        {
            get
            {
                return _Transport_Mode;
            }
            set
            {
                _Transport_Mode = value;
            }
        }

        /// <summary>
        /// Customs office at exit Customs (character 6)
        /// </summary>
        [XmlElement("CUSTOMS")]
        public string Customs
        {
            get
            {
                return _Customs;
            }
            set
            {
                _Customs = value;
            }
        }
    }
}

using Meldanix.Data;
using FenteLor;

namespace Meldanix.SAPIntegration.Common.Data
{
    /// <summary>
    /// Summary description for BarCodeConfigInfoItem
    /// </summary>
    public class BarCodeConfigInfoItem
    {
        /// <summary>
        /// One property and value pair stored as a row; both properties read and write this object.
        /// </summary>
        private readonly sapbarcodeconfig dataObject;

        public BarCodeConfigInfoItem()
        {
            dataObject = new sapbarcodeconfig();
        }

        /// <summary>
        /// This Constructor allows the calling code to create a new BarCodeConfigInfoItem object
        /// from a DataObject that is created from a call to the Task Processing Framework. This
        /// constructor makes it possible to add more helper functionality to a dataObject, furthermore, changes to
        /// the dataobject shema would be localized into this class.
        /// </summary>
        /// <param name="dataObject">The object from which to derive the properties of the BarCodeConfigInfoItem</param>
        public BarCodeConfigInfoItem(DataObject dataObject)
        {
            // Throws InvalidCastException unless the object is a sapbarcodeconfig.
            this.dataObject = (sapbarcodeconfig)dataObject;
        }

        /// <summary>
        /// This Constructor allows the calling code to create a new BarCodeConfigInfoItem object.
        /// furthermore, changes to the dataObject shema would be localized into this class.
        /// </summary>
        /// <param name="Property">The name of the Configuration Property</param>
        /// <param name="Value">The value of the Configuration Property</param>
        public BarCodeConfigInfoItem(string Property, string Value)
        {
            dataObject = new sapbarcodeconfig();
            dataObject.property = Property;
            dataObject.propvalue = Value;
        }
        
        /// <summary>
        /// Name
        /// </summary>
        public string Name
        {
            get { return dataObject.property; }
            set { dataObject.property = value; }
        }

        /// <summary>
        /// Value
        /// </summary>
        public string Value
        {
            get { return dataObject.propvalue; }
            set { dataObject.propvalue = value; }
        }


        /// <summary>
        /// Internal, so the row is reachable only within this assembly.
        /// </summary>
        internal sapbarcodeconfig DataObject
        {
            get { return dataObject; }
        }
    }
}

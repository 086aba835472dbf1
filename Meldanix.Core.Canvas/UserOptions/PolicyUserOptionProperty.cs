using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Core.Canvas.UserOptions
{
    /// <summary>
    /// This class stores arbitrary properties for a policy/option pairing
    /// </summary>
    public class PolicyUserOptionProperty : DataObjectContainer<cvspolicyoptionprop>
    {
        /// <summary>
        /// Construct an instance
        /// </summary>
        public PolicyUserOptionProperty()
        {
        }

        /// <summary>
        /// Construct an instance around the underlying DataObject
        /// </summary>
        /// <param name="propertyData"></param>
        public PolicyUserOptionProperty(cvspolicyoptionprop propertyData)
        {
            // A new instance made with the default constructor does not set dataObject here.
            this.dataObject = propertyData;
        }

        /// <summary>
        /// Gets or sets the ID of the corresponding policy
        /// </summary>
        public long PolicyId
        {
            get
            {
                return this.dataObject.cvspolicynum;
            }
            set
            {
                this.dataObject.cvspolicynum = value;
            }
        }

        /// <summary>
        /// Gets or sets the option name of the corresponding option
        /// </summary>
        public string OptionName
        {
            get
            {
                return this.dataObject.optionname;
            }
            set
            {
                this.dataObject.optionname = value;
            }
        }

        /// <summary>
        /// Gets or sets the key of the property
        /// </summary>
        public string Key
        {
            get
            {
                return this.dataObject.cvspolicypropname;
            }
            set
            {
                this.dataObject.cvspolicypropname = value;
            }
        }

        /// <summary>
        /// Gets or sets the value of the property
        /// </summary>
        public string Value
        {
            get
            {
                return this.dataObject.cvspolicypropvalue;
            }
            set
            {
                this.dataObject.cvspolicypropvalue = value;
            }
        }

        /// <summary>
        /// Gets or sets the blob id containing an arbitrary property
        /// </summary>
        public long BlobId
        {
            get
            {
                // A reference to blob storage for a property that is held outside the Value
                // string.
                return this.dataObject.obblobnum;
            }
            set
            {
                this.dataObject.obblobnum = value;
            }
        }
    }
}

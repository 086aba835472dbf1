/*
 * Wraps one cvsuseroptionsprops row and exposes its user number, option name, property name and
 * property value as read-write properties. Each property gets and sets the matching field of the
 * row directly, with no conversion or checks.
 */
using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Core.Canvas
{
    public class UserOptionProperty : DataObjectContainer<cvsuseroptionsprops>
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public UserOptionProperty() : base() { }

        /// <summary>
        /// @brief Constructor
        /// @param property - New User option property.
        /// </summary>
        public UserOptionProperty(cvsuseroptionsprops property)
        {
            // Stores the supplied row as the data object that every property below reads and
            // writes.
            dataObject = property;
        }

        public long Usernum
        {
            get
            {
                return dataObject.usernum;
            }
            set
            {
                dataObject.usernum = value;
            }
        }

        public string Optionname
        {
            get
            {
                return dataObject.optionname;
            }
            set
            {
                dataObject.optionname = value;
            }
        }

        /// <summary>
        /// PropertyName and PropertyValue map to the row's cvspropname and cvspropvalue fields
        /// rather than to fields of the same names.
        /// </summary>
        public string PropertyName
        {
            get
            {
                return dataObject.cvspropname;
            }
            set
            {
                dataObject.cvspropname = value;
            }
        }

        public string PropertyValue
        {
            get
            {
                return dataObject.cvspropvalue;
            }
            set
            {
                dataObject.cvspropvalue = value;
            }
        }
    }
}

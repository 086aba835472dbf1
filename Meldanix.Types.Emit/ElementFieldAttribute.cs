using System;

namespace Meldanix.Types.Emit
{
    /// <summary>
    /// Gives the name a property has in the element. With the parameterless constructor,
    /// SerializedName stays null.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class ElementFieldAttribute: Attribute
    {
        private string _name;

        public ElementFieldAttribute()
        {

        }

        public ElementFieldAttribute(string serializedName)
        {
            _name = serializedName;
        }

        public string SerializedName
        {
            get
            {
                return _name;
            }
        }

        /// <summary>
        /// The name the property has in the element: another name for <see cref="SerializedName"/>,
        /// settable in the attribute's named arguments.
        /// </summary>
        public string ElementName
        {
            get
            {
                return _name;
            }
            set
            {
                _name = value;
            }
        }
    }
}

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
    }
}

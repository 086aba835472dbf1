/*
 * Marks a class, at most once, with a serialization direction that only code inside this assembly
 * can read back.
 */
using System;

namespace Meldanix.Types.Emit
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public class ElementClassAttribute : Attribute
    {
        private ElementSerialization _serialization;

        /// <summary>
        /// With no argument, both directions apply.
        /// </summary>
        public ElementClassAttribute()
            : this(ElementSerialization.Both)
        {
        }

        public ElementClassAttribute(ElementSerialization serialization)
        {
            _serialization = serialization;
        }

        internal ElementSerialization ElementSerialization
        {
            get { return _serialization; }
        }
    }
}

using System;
using System.Reflection.Emit;
using Meldanix.Types.Emit;

namespace Meldanix.Types.Emit
{
    /// <summary>
    /// An attribute that specifies the name to use when serializing a member in a serializable class.
    /// </summary>
    public sealed class SerializationMemberAttribute : Attribute
    {
        /// <summary>
        /// Holds the name given at construction; it never changes afterwards, and a null or empty
        /// name is not rejected here.
        /// </summary>
        private readonly string _memberName;

        public SerializationMemberAttribute(string memberName)
        {
            this._memberName = memberName;
        }

        public string MemberName
        {
            get { return this._memberName; }
        }
    }
}

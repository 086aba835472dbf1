using Meldanix.Common.Core.WorkView;
namespace Meldanix.WorkView.Core
{
    /// <summary>
    /// Object that returns WSTypeInfo and a value that goes with it
    /// </summary>
    internal class TypeInfoAndValue
    {
        /// <summary>
        /// Gets or sets the typeInfo
        /// </summary>
        public WSTypeInfo TypeInfo { get; private set; }

        /// <summary>
        /// Gets or sets the value
        /// </summary>
        public object Value { get; private set; }

        /// <summary>
        /// The constructor
        /// </summary>
        /// <param name="typeInfo">The type info</param>
        /// <param name="value">The value</param>
        public TypeInfoAndValue(WSTypeInfo typeInfo, object value)
        {
            // Both values are stored as given; null is allowed, for example a void return type.
            this.TypeInfo = typeInfo;
            this.Value = value;
        }
    }
}

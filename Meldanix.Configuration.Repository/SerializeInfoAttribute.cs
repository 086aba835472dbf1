using System;

namespace Meldanix.Configuration.Repository
{
	/// <summary>
	/// Specifies information for (de)serializing a property.
	/// </summary>
	/// <remarks>
	/// This attribute can be used for both server-only and server/client property serialization.
	/// </remarks>
	[AttributeUsage (AttributeTargets.Property)]
	public class SerializeInfoAttribute : Attribute
	{
		/// <summary>
		/// Creates a new instance of the <see cref="SerializeInfoAttribute"/> class.
		/// </summary>
		public SerializeInfoAttribute() : base()
		{
			//setting default value to true
			this.Store = true;
		}

		/// <summary>
		/// Sets or retrieves the serialized name.
		/// </summary>
		/// <remarks>
		/// Specifying this property allows the property's serialized element name to be different
		/// from its actual name in the object model.
		/// </remarks>
		public string SerializedName { get; set; }

		/// <summary>
		/// Sets or retrieves a value indicating whether Enum types are serialized as numbers instead of names.
		/// </summary>
		/// <remarks>
		/// Note that during deserialization, only numeric values are accepted.
		/// </remarks>
		public bool SerializeEnumValueAsNumeric { get; set; }

        /// <summary>
        /// Sets or retrieves a value indicating whether property is to be serialized for the XML void crash. This is set to True as default,
		/// and the private property it self is not included during serialaization .
		/// </summary>
        /// <remarks>
        /// when the private property exiting the Config objects is included during persist or view, 
		/// it crashes all XML functionality, This private property will not be serialized.
        /// </remarks>
        public bool Store { get; set; }
    }
}

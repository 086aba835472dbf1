using System;

namespace Meldanix.Authentication.Configuration.Polymorphic
{
	/// <summary>
	/// Class attribute for the concrete type identifier.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
	public class TypeKeyAttribute : Attribute
	{
		/// <summary>
		/// The constant name for the TypeKey variable
		/// </summary>
		public const string KeyName = "typeKey";

		/// <summary>
		/// Gets the concrete type key used to find the type name in the configuration file.
		/// </summary>
		/// <value>The type key.</value>
		public string TypeKey { get; private set; }

		/// <summary>
		/// Initializes a new instance of the <see cref="TypeKeyAttribute" /> class.
		/// </summary>
		/// <param name="typeKey">The type key.</param>
		/// <exception cref="System.ArgumentException">An exception is thrown when type key is null or white space.</exception>
		public TypeKeyAttribute(string typeKey)
		{
			// A null, empty or whitespace key is rejected when the attribute is constructed. The
			// exception message is the key name "typeKey".
			if (string.IsNullOrWhiteSpace(typeKey)) { throw new ArgumentException(KeyName); }
			TypeKey = typeKey;
		}
	}
}

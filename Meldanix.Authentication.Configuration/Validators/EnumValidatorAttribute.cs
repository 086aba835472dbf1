using System;
using System.ComponentModel;
using System.Configuration;

namespace Meldanix.Authentication.Configuration.Validators
{
	/// <summary>
	/// Validation attribute based on a enumeration type.  
	/// </summary>
	public class EnumValidatorAttribute : ConfigurationValidatorAttribute
	{
		private Type enumType;

		/// <summary>
		/// Initializes a new instance of the <see cref="EnumValidatorAttribute"/> class.
		/// </summary>
		/// <param name="enumType">Type of the enum.</param>
		public EnumValidatorAttribute(Type enumType)
		{
			this.enumType = enumType;
		}

		/// <summary>
		/// Gets an instance of the <see cref="ConfigurationValidatorBase"/> derived validator class.
		/// </summary>
		/// <returns>
		///   A <see cref="ConfigurationValidatorBase"/> derived validator class.
		/// </returns>
		public override ConfigurationValidatorBase ValidatorInstance
		{
			// A new validator is built on every access, carrying the enum type given to the
			// attribute.
			get { return new EnumValidator(enumType); }
		}
	}

	/// <summary>
	/// Validator for enumeration attributes
	/// </summary>
	class EnumValidator : ConfigurationValidatorBase
	{
		private Type enumType;

		/// <summary>
		/// Initializes a new instance of the <see cref="EnumValidator"/> class.
		/// </summary>
		/// <param name="enumType">Type of the enum.</param>
		public EnumValidator(Type enumType)
		{
			this.enumType = enumType;
		}

		/// <summary>
		/// Determines whether this instance can validate the specified type of object.
		/// </summary>
		/// <param name="type">Type to check.</param>
		/// <returns>
		///   <c>true</c> if this instance can validate the specified type of object, otherwise; <c>false</c>.
		/// </returns>
		public override bool CanValidate(Type type)
		{
			// Applies only to enum-typed properties.
			return type.IsEnum;

		}

		/// <summary>
		/// Determines whether the specified object is valid.
		/// </summary>
		/// <param name="value">Value to validate.</param>
		/// <exception cref="System.ComponentModel.InvalidEnumArgumentException">Invalid configuration value</exception>
		public override void Validate(object value)
		{
			// Enum.IsDefined accepts only declared members. A combination of flag values that is
			// not itself declared is rejected.
			if (!Enum.IsDefined(this.enumType, value)) { throw new InvalidEnumArgumentException("value", (int)value, this.enumType); }
		}
	}
}

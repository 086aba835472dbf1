using System;

namespace Meldanix.Applications.Web.Utilities.ClientSideAccess.JScript
{
	/// <summary>
	/// Represents a JScript equivalent of the .NET Framework primitive
	/// Boolean type.
	/// </summary>
	public class JScriptBoolean
	{
		#region Public Fields

		/// <summary>
		/// Indicates the value represented by this JScriptBoolean
		/// </summary>
		public bool Value;

		#endregion Public Fields

		#region Private Constructor

		/// <summary>
		/// Initializes an instance from a given bool equivalent
		/// </summary>
		/// <param name="value"></param>
		private JScriptBoolean(bool value)
		{
			Value = value;
		}

		#endregion Private Constructor

		#region Public Static Properties

		/// <summary>
		/// Returns a singleton JScriptBoolean representing
		/// a true value
		/// </summary>
		public static JScriptBoolean True
		{
			get { return m_true; }
		}

		/// <summary>
		/// Returns a singleton JScriptBoolean representing
		/// a false value
		/// </summary>
		public static JScriptBoolean False
		{
			get { return m_false; }
		}

		#endregion Public Static Properties

		#region Static Members

		private static JScriptBoolean m_true = new JScriptBoolean(true);
		private static JScriptBoolean m_false = new JScriptBoolean(false);

		#endregion Static Members

		#region Public Static Methods

		/// <summary>
		/// Returns the appropriate JScriptBoolean instance, given a
		/// bool value.
		/// </summary>
		/// <param name="value"></param>
		/// <returns></returns>
		public static JScriptBoolean FromBool(bool value)
		{
			if (!value)
				return m_false;

			return m_true;
		}

		#endregion Public Static Methods

		#region Public Overriden Methods

		/// <summary>
		/// Returns a string representation of the given value.
		/// </summary>
		/// <returns></returns>
		public override string ToString()
		{
			// Writes the JavaScript literals "true" and "false", not .NET's "True" and "False".
			if (!Value)
				return "false";
			else
				return "true";
		}

		#endregion Public Overriden Methods

		#region Implicit Operators

		/// <summary>
		/// Allows for implicit conversion of a JScriptBoolean to a bool
		/// </summary>
		/// <param name="value"></param>
		/// <returns></returns>
		public static implicit operator bool(JScriptBoolean value)
		{
			return value.Value;
		}

		#endregion Implicit Operators

		#region Operators

		/// <summary>
		/// Compares the value of a JScriptBoolean to a bool value
		/// </summary>
		/// <param name="leftValue"></param>
		/// <param name="rightValue"></param>
		/// <returns></returns>
		public static JScriptBoolean operator == (JScriptBoolean leftValue, bool rightValue)
		{
			// Returns a JScriptBoolean rather than a bool, so the result still converts implicitly
			// in conditions and writes out as a script literal.
			return JScriptBoolean.FromBool((leftValue.Value == rightValue));
		}

		/// <summary>
		/// Compares the value of a bool to a JScriptBoolean value.
		/// </summary>
		/// <param name="leftValue"></param>
		/// <param name="rightValue"></param>
		/// <returns></returns>
		public static JScriptBoolean operator == (bool leftValue, JScriptBoolean rightValue)
		{
			return (rightValue == leftValue);
		}

		/// <summary>
		/// Compares the value of a JScriptBoolean to a bool value to determine
		/// if the values differ.
		/// </summary>
		/// <param name="leftValue"></param>
		/// <param name="rightValue"></param>
		/// <returns></returns>
		public static JScriptBoolean operator != (JScriptBoolean leftValue, bool rightValue)
		{
			// Negates the == result. A null left operand throws NullReferenceException instead of
			// comparing.
			return JScriptBoolean.FromBool(((leftValue == rightValue).Value == false));
		}

		/// <summary>
		/// Compares the value of a bool to a JScriptBoolean value to determine
		/// if the values differ.
		/// </summary>
		/// <param name="leftValue"></param>
		/// <param name="rightValue"></param>
		/// <returns></returns>
		public static JScriptBoolean operator != (bool leftValue, JScriptBoolean rightValue)
		{
			return (rightValue != leftValue);
		}

		#endregion Operators

		#region Public Overridden Methods

		/// <summary>
		/// Overridden method
		/// </summary>
		/// <returns></returns>
		public override int GetHashCode()
		{
			return Value.GetHashCode();
		}

		/// <summary>
		/// Overridden method
		/// </summary>
		/// <param name="obj"></param>
		/// <returns></returns>
		public override bool Equals(object obj)
		{
			// Reference equality only, which matches value equality because only the two shared
			// instances exist. GetHashCode is kept consistent with that.
			return base.Equals(obj);
		}

		#endregion Public Overridden Methods
	}
}

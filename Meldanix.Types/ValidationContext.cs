using System;
using System.Text;

namespace Meldanix.Types
{
	/// <summary>
	/// A utility class for accumulating the data items that will participate within the request validation - changing
	/// the fields in the request no longer producing a valid validation token signature.
	/// </summary>
	public class ValidationContext
	{
		#region Fields

		ValidationVersion _version;
		bool _signParameters = true;

		#endregion

		#region Constructors

		public ValidationContext(ValidationVersion version)
		{
			_version = version;
		}

		#endregion

		#region Public Interface

		protected String Data
		{
			get { return _builder.ToString(); }
		}

		public void DisableSignedParameters()
		{
			_signParameters = false;
		}

		public void EnableSignedParameters()
		{
			_signParameters = true;
		}

		/// <summary>
		/// Ignored while signing is disabled. Disable and Enable set a flag and do not nest, so one
		/// Enable undoes any number of Disables.
		/// </summary>
		public void AddParameter(String s)
		{
			if (_signParameters)
			{
				_builder.Append(s);
			}
		}

		#endregion

		#region Additional Interface

		/// <summary>
		/// Compares the numeric values of the versions, so a later version must have a higher
		/// value.
		/// </summary>
		public Boolean IsAtLeast(ValidationVersion version)
		{
			return ((Int32)_version) >= ((Int32)version);
		}

		#endregion

		#region Fields

		StringBuilder _builder = new StringBuilder();

		#endregion
	}
}

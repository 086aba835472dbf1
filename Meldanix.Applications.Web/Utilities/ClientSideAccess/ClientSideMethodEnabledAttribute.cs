using System;

namespace Meldanix.Applications.Web.Utilities.ClientSideAccess
{
	/// <summary>
	/// Use this attribute to automatically trigger loading the client-side method capability for
	/// this specific instance.
	/// </summary>
	/// <example>
	/// [ClientSideMethodEnabled("action")]
	/// public class SomePage : Page
	/// {
	/// }
	/// </example>
	public class ClientSideMethodEnabledAttribute : Attribute
	{
		#region Constructors

		/// <summary>
		/// Initializes the client-side method capability for the instance this attribute decorates, using
		/// action as a key.
		/// </summary>
		public ClientSideMethodEnabledAttribute()
			: this("action")
		{
		}

		/// <summary>
		/// Initializes the client-side method capability for the instance this attribute decorates, using
		/// the specified key.
		/// </summary>
		/// <param name="key"></param>
		public ClientSideMethodEnabledAttribute(string key)
		{
			// The key is the query-string parameter whose value names the method to call.
			m_key = key;
		}

		#endregion Constructors
		#region Properties

		/// <summary>
		/// Gets the key that will be used to determine if we should check for the client-side
		/// methods.
		/// </summary>
		public string Key
		{
			get { return m_key; }
		}

		#endregion Properties

		#region Member Fields

		private string m_key;

		#endregion Member Fields
	}
}

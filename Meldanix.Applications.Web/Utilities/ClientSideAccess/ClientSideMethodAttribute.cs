using System;

namespace Meldanix.Applications.Web.Utilities.ClientSideAccess
{
	/// <summary>
	/// Attribute used to indicated a method that should be callable from the client side.
	/// </summary>
	/// <example>
	/// public class SomePage : Page
	/// {
	///		[ClientSideMethod]
	///		public string DoSomething(string parameter1)
	///		{
	///			return "Parameter 1: " + parameter1;
	///		}
	/// }
	/// </example>
	public class ClientSideMethodAttribute : Attribute
	{
		#region Properties

		/// <summary>
		/// Indicates if the output of the method should be flushed, and the 
		/// connection closed.
		/// </summary>
		public bool FlushAndClose
		{
			// When true, which is the default, the handler ends the response after writing the
			// result, so the page does no further rendering.
			get { return m_flushAndClose; }
			set { m_flushAndClose = value; }
		}

		#endregion Properties
		#region Member Fields

		private bool m_flushAndClose = true;

		#endregion Member Fields
	}
}

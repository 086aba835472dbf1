using System;

namespace Meldanix.Applications.Web.Utilities.ClientSideAccess.JScript
{
	/// <summary>
	/// Represents a JScript equivalent of the .NET Framework primitive TimeSpan
	/// type.
	/// </summary>
	public class JScriptTimeSpan
	{
		private TimeSpan m_value = TimeSpan.MinValue;
		/// <summary>
		/// Initializes a JScriptTimeSpan from a TimeSpan
		/// </summary>
		/// <param name="span"></param>
		public JScriptTimeSpan(TimeSpan span)
		{
			m_value = span;
		}

		/// <summary>
		/// Converts this time span to JScript marked up output in milliseconds
		/// </summary>
		/// <returns></returns>
		public override string ToString()
		{
			// Total milliseconds, rounded to the nearest long. The default TimeSpan.MinValue is
			// always replaced by the constructor.
			return Convert.ToInt64(m_value.TotalMilliseconds).ToString();
		}
	}
}

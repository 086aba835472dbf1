using Meldanix.Common;
using Meldanix.Types;
using Meldanix.Public;
using System;

namespace Meldanix.Core.Compatibility
{
	/// <remarks>This class holds date values in compatibility, so they can be converted to and from their .NET equivalent and core equivalent.</remarks>
	internal class DateTimeObject
	{
		/// <summary>
		/// Only one of the two formats is set, depending on the constructor: the enum form leaves
		/// NETString null, the string form leaves the enum at its default.
		/// </summary>
		private Session _session;
		private DateTime _dt;
		private DateTimeFormat _format;
		private string _stringFormat;

		internal DateTimeObject(Session session, DateTime dateTime, DateTimeFormat format)
		{
			_session = session;
			_dt = dateTime;
			_format = format;
		}

		internal DateTimeObject(Session session, DateTime dateTime, string format)
		{
			_session = session;
			_dt = dateTime;
			_stringFormat = format;
		}

		/// <summary>
		/// Value of the date.
		/// </summary>
		internal DateTime DateTime
		{
			get { return _dt; }
		}

		/// <summary>
		/// Date format using the .Net DateTime formatting tokens.
		/// </summary>
		internal string NETString
		{
			get { return _stringFormat; }
		}

		/// <summary>
		/// Date format specific to Meldanix.Core.
		/// </summary>
		internal string CoreFormatString
		{
			// Built from the enum format, so for an instance made with a string format this
			// reflects the default enum value.
			get { return DateTimeFormatUtility.GetCoreFormatString(_format); }
		}

		/// <summary>
		/// Date as a properly-formatted string.
		/// </summary>
		internal string DateString
		{
			// Also uses the enum format only; a string format given to the constructor has no
			// effect here.
			get { return DateTimeFormatUtility.ToString(_dt, _format); }
		}
	}
}

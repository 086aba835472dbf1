using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using System;
using System.Linq;

namespace FenteLor.Common
{
	/// <summary>
	/// Provides EULA event utility method.
	/// </summary>
	internal class EULAEvent
	{
		private DatabaseContext _context;
		private Version _version;

		internal EULAEvent( DatabaseContext context, Version version )
		{
			this._context = context;
			this._version = version;
		}

		/// <summary>
		/// Determines if the EULA has been accepted for the current version.
		/// </summary>
		/// <returns>True if EULA has been accepted for current version.</returns>
		internal bool IsAcceptedForThisVersion()
		{
			// Returns accepted events whose major version is at least the current major; each row
			// is then checked for minor version.
			var result = _context.Execute( _getEULAAcceptedForThisVersion, _version.Major );
			foreach (var audit in result)
			{
				var atable = audit.GetDataObject<eulaevents>();
				var cleanVersion = cleanVersionString(atable.appversion);
				Version auditVersion;
				if ( !Version.TryParse(cleanVersion, out auditVersion) )
				{
					// An unparsable appversion throws instead of being skipped, so one bad row
					// stops the check.
					throw new InvalidCastException( $"Unable to parse appversion in table eulaevents {atable.appversion}" );
				}

				// Accepted when the event's version is a later major, or the same major with an
				// equal or later minor. For current 18.2, events 19.0 and 18.2 count, 18.1 does
				// not.
				if ( auditVersion.Major > this._version.Major
					  || ( auditVersion.Major == this._version.Major
					  && auditVersion.Minor >= this._version.Minor ) )
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Determines if any Initilized row Exists similar to the current version
		/// </summary>
		internal bool DoesInitilizedRowExist()
		{
			// The pattern for version 18.2 is "18.2*", matching appversion values that begin with
			// that major and minor.
			var result = _context.Execute( _getInitializeEULAForVersion, _version.Major, $"{_version.Major}.{_version.Minor}*" );

			return result.Any();
		}

		/// <summary>
		/// Creates and inserts a record into the eulaevents table, of an 'Initalized' action for the current version.
		/// </summary>
		internal void InsertEulaEvent()
		{
			// Action 2 is recorded as the initialized event; the version is the full four-part
			// Version string of the supplied assembly version.
			var eulaEvent = new eulaevents
			{
				action = 2,
				eventdate = _context.GetDatabaseDateTimeOffset().DateTime,
				appversion = _version.ToString(),
				majorversion = _version.Major,
				username = String.Empty
			};

			this._context.Insert( eulaEvent );
		}

		static private string cleanVersionString( string version )
		{
			if ( version.Any( x => Char.IsWhiteSpace( x ) ) )
			{
				// Yea the version has some garbage in the version like (Build.20170322) or something strange like that. Lets take the numbers only.
				return version.Split( ' ' )[ 0 ];
			}

			return version;
		}

		static private readonly IQuery _getEULAAcceptedForThisVersion =
			Select
				.Columns( eulaevents.Columns.APPVERSION )
				.From<eulaevents>()
				.Where.Column( eulaevents.Columns.ACTION ).Equals.ConstantValue( EULAAction.Accepted )
				.And.Column( eulaevents.Columns.MAJORVERSION ).GreaterThanEquals.Value
				.EndQuery;

		static private readonly IQuery _getInitializeEULAForVersion =
			Select
				.Columns( eulaevents.Columns.ACTION )
				.From<eulaevents>()
				.Where.Column( eulaevents.Columns.ACTION ).Equals.ConstantValue( EULAAction.Initialized )
				.And.Column( eulaevents.Columns.MAJORVERSION ).Equals.Value
				.And.Column( eulaevents.Columns.APPVERSION ).Like.Value
				.EndQuery;
	}

}

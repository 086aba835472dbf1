/*
 * Supplies the current UTC time; BinaryDataAccess stamps updates with it.
 */
using System;

namespace Meldanix.Core.FHIR
{
	public interface IDateTimeProvider
	{
		DateTime GetDateTimeUTC();
	}
}

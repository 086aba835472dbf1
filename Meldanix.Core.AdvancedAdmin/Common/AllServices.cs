namespace Meldanix.Core.AdvancedAdmin.Common
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.ServiceProcess;
	using Meldanix.Common;
	using Microsoft.Extensions.Logging;

	/// <summary>Listing of installed services</summary>
	public static class AllServices
	{
		#region Find by Suffix

		/// <summary>
		/// Find all services installed on this system that have names ending with the destination suffix. 
		/// </summary>
		/// <param name="suffix">services whose name ends with ...</param>
		/// <returns>list of matches</returns>
		public static List<ServiceController> FindAllOfType(string suffix)
		{
			Guard.StringIsNotNullOrEmpty(suffix, nameof(suffix));

			// EndsWith here is culture-sensitive and case-sensitive, unlike Find, which matches
			// names ordinally ignoring case.
			return ServiceController.GetServices().Where(o => o.ServiceName.EndsWith(suffix)).ToList();
		}

		/// <summary>
		/// Find all services installed on this system that have names ending with the destination suffix. 
		/// </summary>
		/// <param name="machinename">machine name</param>
		/// <param name="suffix">services whose name ends with ...</param>
		/// <returns>list of matches</returns>
		public static List<ServiceController> FindAllOfType(string machinename, string suffix)
		{
			Guard.StringIsNotNullOrEmpty(machinename, nameof(machinename));
			Guard.StringIsNotNullOrEmpty(suffix, nameof(suffix));

			// Queries the remote service manager, so it needs access rights on that machine and
			// can throw if it is unreachable.
			return ServiceController.GetServices(machinename).Where(o => o.ServiceName.EndsWith(suffix)).ToList();
		}

		#endregion

		#region Generic Listing

		/// <summary>
		/// Returns a list of the select string[] view of the "services installed on this system".
		/// </summary>
		/// <returns>string[] array of the names</returns>
		public static string[] GetNames()
		{
			// Names come back in the order the service manager returns them, unsorted.
			return ServiceController.GetServices().Select(o => o.ServiceName).ToArray();
		}

		/// <summary>
		/// Returns a list of the select string[] view of the "services installed on a machine".
		/// </summary>
		/// <param name="machinename">machine name</param>
		/// <returns>string[] array of the names</returns>
		public static string[] GetNames(string machinename)
		{
			Guard.StringIsNotNullOrEmpty(machinename, nameof(machinename));

			return ServiceController.GetServices(machinename).Select(o => o.ServiceName).ToArray();
		}

		#endregion


		/// <summary>
		///   Find  if service "service name" is installed its ServiceController object will be returned otherwise null service exists
		/// </summary>
		/// <param name="servicename">name to find</param>
		/// <returns>"Service Controller" for name found other wise null</returns>
		public static ServiceController Find(string servicename)
		{
			Guard.StringIsNotNullOrEmpty(servicename, nameof(servicename));

			// Case-insensitive ordinal match; returns the first match, or null when none is found.
			return ServiceController.GetServices().FirstOrDefault(o => o != null && StringComparer.OrdinalIgnoreCase.Equals(o.ServiceName, servicename));
		}

		/// <summary>Find  if service "service name" is installed its ServiceController object will be returned otherwise null service exists</summary>
		/// <param name="machinename">computer name (local name or share name)</param>
		/// <param name="servicename">name to find</param>
		/// <returns>"Service Controller" for name found other wise null</returns>
		public static ServiceController Find(string machinename, string servicename)
		{
			Guard.StringIsNotNullOrEmpty(machinename, nameof(machinename));
			Guard.StringIsNotNullOrEmpty(servicename, nameof(servicename));

			// Enumerates every service on the remote machine on each call, so repeated lookups
			// each cost a round trip.
			return ServiceController.GetServices(machinename).FirstOrDefault(o => o != null && StringComparer.OrdinalIgnoreCase.Equals(o.ServiceName, servicename));
		}


		/// <summary>
		/// Determines whether "service name" is installed  on this computer.
		/// </summary>
		/// <param name="servicename">name to find</param>
		/// <returns>true iff found</returns>
		public static bool Exists(string servicename)
		{
			Guard.StringIsNotNullOrEmpty(servicename, nameof(servicename));

			// Exists is simply Find with a null check, so its matching and failure behaviour are
			// the same.
			return Find(servicename) != null;
		}


		/// <summary>
		///   Determines whether "service name" is installed  on this computer.
		/// </summary>
		/// <param name="machinename">computer name (local name or share name)</param>
		/// <param name="servicename">name to find</param>
		/// <returns>true iff found</returns>
		public static bool Exists(string machinename, string servicename)
		{
			Guard.StringIsNotNullOrEmpty(machinename, nameof(machinename));
			Guard.StringIsNotNullOrEmpty(servicename, nameof(servicename));

			return Find(machinename, servicename) != null;
		}

	}
}

/*
 * Defines the party contract that retrieves contacts, addresses and related parties, adds contacts
 * and addresses, saves changes, and links a party to or unlinks it from a project under a role ID.
 */
using System;
using System.Collections.Generic;
using Meldanix.Core;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using FenteLor;

namespace Meldanix.Applications.PlanReview.Data
{
	/// <summary>
	/// The members are numbered from 1, so default(PartyType) is 0, which matches neither Person
	/// nor Organization.
	/// </summary>
	public enum PartyType
	{
		Person = 1,
		Organization = 2
	}

	public interface IPlanParty
	{
		#region Public Methods

		PlanContactList GetContacts();

		PlanAddressList GetAddresses();

		List<IPlanParty> GetRelatedParties();

		void AddContacts(PlanContactList contacts);

		void AddAddresses(PlanAddressList addresses);

		void Update();

		void RelateToProject(long projectID, long roleID);

		void UnrelateFromProject(long projectID);

		#endregion

		#region Public Properties

		PartyType Type { get; }

		long ID { get; }

		long Role { get; }

		#endregion
	}
}

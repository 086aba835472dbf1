/*
 * Deficiency data passed to the adapter: a read-only interface, an immutable class filled from
 * constructor arguments, and enums for status and kind.
 */
using System;

namespace Meldanix.Core.MedicalRecords.Abstractions.DeficiencyAdapter {
	public interface IOnBaseDeficiency {
		long ID { get; }
		long DocumentID { get; }
		long PhysicianID { get; }
		DeficiencyStatus Status { get; }
		DeficiencyType Type { get; }
	}

	public class OnBaseDeficiency : IOnBaseDeficiency {
		public long ID { get; }
		public long DocumentID { get; }
		public long PhysicianID { get; }
		public DeficiencyStatus Status { get; }
		public DeficiencyType Type { get; }
		/// <summary>
		/// Arguments map in order to ID, DocumentID, PhysicianID, Status and Type. Nothing is
		/// validated, so zero IDs or undefined enum values are kept.
		/// </summary>
		public OnBaseDeficiency(long id, long docId, long physId, DeficiencyStatus obStatus, DeficiencyType type) {
			ID = id;
			DocumentID = docId;
			PhysicianID = physId;
			Status = obStatus;
			Type = type;
		}
	}
	/// <summary>
	/// Numbering starts at 1, so default(DeficiencyStatus) is 0, which names no member.
	/// </summary>
	public enum DeficiencyStatus {
		PendingCompletion = 1,
		ChartCompleted = 2,
		VerifiedByReanalyst = 3,
		ReadyForClosure = 4,
		RejectedByPhysician = 5,
		Acknowledged = 6,
		Closed = 7,
		Completed = 8,
		Declined = 9,
		Incomplete = 10,
		/// <summary>Accepted by the physician in the deficiency pop.</summary>
		InActEoe = 11,
		/// <summary>Rejected by the physician in the deficiency pop.</summary>
		InAE = 12,
	}

	/// <summary>
	/// Values are not contiguous (1, then 8 to 10), so casting any other integer gives an unnamed
	/// value.
	/// </summary>
	public enum DeficiencyType {
		Signature = 1,
		MissingInfo = 8,
		Document = 9,
		ScannedDocument = 10,
	}
}

/*
 * Identifies a scanner by name, protocol and description, with the protocol crossing the data
 * contract as its enum name text. Equality and hashing use only Name and Protocol, so entries that
 * differ only in description or the disk-source flag are equal.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using Meldanix.ServiceModel;

namespace Meldanix.Scanning
{
	[DataContract]
	[SuppressMessage("ReSharper", "InconsistentNaming")]
	public sealed class ScannerDetails : IEquatable<ScannerDetails>
	{
		public ScannerDetails(string name, ScannerProtocol protocol, string description = null)
		{
			RContract.RequiresNotNullOrWhiteSpace(name, nameof(name));

			Name = name;
			// A blank description falls back to the name, so a constructed instance never has a
			// blank Description.
			Description = string.IsNullOrWhiteSpace(description) ? name : description;
			Protocol = protocol;
		}

		[SuppressMessage("ReSharper", "ConstantNullCoalescingCondition")]
		public string DisplayName => (Protocol == ScannerProtocol.ISIS ? Description : Name) ?? "";

		[DataMember(IsRequired = true)]
		public string Name { get; private set; }

		[DataMember(IsRequired = false)]
		public string Description { get; private set; }

		public ScannerProtocol Protocol { get; private set; }

		[DataMember(IsRequired = true, Name = "Protocol")]
		private string ProtocolString
		{
			get => Protocol.ToString();
			// Enum.Parse matches case-sensitively here, so an unrecognized protocol name throws
			// during deserialization.
			set => Protocol = (ScannerProtocol)Enum.Parse(typeof(ScannerProtocol), value);
		}

		[DataMember(IsRequired = false)]
		public bool IsKofaxDiskSource { get; set; }
		
		public override string ToString()
		{
			return DisplayName;
		}

		public static bool operator ==(ScannerDetails left, ScannerDetails right)
		{
			// Names are compared with ordinal, case-sensitive string equality.
			return ReferenceEquals(left, right) || (left?.Name == right?.Name && left?.Protocol == right?.Protocol);
		}

		public static bool operator !=(ScannerDetails left, ScannerDetails right)
		{
			return !(left == right);
		}

		public bool Equals(ScannerDetails other) { return this == other; }

		public override bool Equals(object obj) { return Equals(obj as ScannerDetails); }

		/// <summary>
		/// The constructor guarantees a non-blank Name, so Name.GetHashCode does not meet null on
		/// constructed instances.
		/// </summary>
		public override int GetHashCode()
		{
			// ReSharper disable once NonReadonlyMemberInGetHashCode
			return ((17 * 31 + Name.GetHashCode()) * 31) + Protocol.GetHashCode();
		}
	}
}

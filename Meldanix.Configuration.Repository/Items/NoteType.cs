/*
 * Wraps one notetype row as a repository item, reading its flavor and display flag as enums and
 * sorting the flavor into annotation and internal groups. The base constructor gets the ID and
 * name columns plus four static delegates that read and write notetypenum and notetypename, so
 * identity and naming work on this row type. IsAnnotation and IsInternalType test the same
 * NoteFlavor value against disjoint case lists, so no flavor makes both true.
 */
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Repository.Items;
using Meldanix.Configuration.Repository.Items.Helpers;
using FenteLor;
using System;
using Meldanix.Common;
using Meldanix.Common.Core.OnBaseStudio;
using Meldanix.Common.Core.Workflow;
using Meldanix.Localization;

using static Meldanix.Common.Guard;
using static Meldanix.Configuration.Repository.Items.Helpers.PropertyHelper;

namespace Meldanix.Configuration.Repository.Items
{
	[RepositoryItem(RepositoryItemType.NoteType)]

	public class NoteType : RepositoryItem<notetype>
	{
		/// <summary>
		/// This is not a bit-flag enum, because values 5 to 8 overlap the bits of 1, 2 and 4.
		/// Compare with ==, never with bitwise tests. Medical-records members continue by one from
		/// 120, ending at 130.
		/// </summary>
		public enum NoteFlavorFlag
		{
			Note = 0x0000,
			Highlight = 0x001,
			Compound = 0x0002,
			Redaction = 0x4,
			Arrow = 5,
			Ellipse = 6,
			OverlapText = 7,
			IconStamp = 8,
			Staple = 100,
			BackStaple = 101,
			MedicalRecordsUnsignedSignature = 120,
			/// <summary>
			/// Members without an initializer take the previous value plus one, so this is 121 and
			/// the last member here is 131.
			/// </summary>
			MedicalRecordsSignedSignature,
			MedicalRecordsUndefined,
			MedicalRecordsDeficencyMessageNote,
			MedicalRecordsMissingForm,
			MedicalRecordsMissingInfoUnsigned,
			MedicalRecordsMissingInfoSigned,
			MedicalRecordsNotApprovedEdit,
			MedicalRecordsApprovedEdit,
			MedicalRecordsNeedsDualSignature,
			MedicalRecordsPartialDualSignature,
			MedicalRecordsApprovedDualSignature
		};

		public enum MedRecNoteFlavors
		{
			/// <summary>
			/// Only 121 has a name; any other notedisplayflag value casts to an unnamed
			/// MedRecNoteFlavors.
			/// </summary>
			ApprovedSignature = (int)NoteFlavorFlag.MedicalRecordsSignedSignature,
		}

		#region Constructor
		/// <summary>
		/// With true, Obsolete turns any direct call of this constructor into a compile error.
		/// </summary>
		[Obsolete("You must use RepositoryItemFactory.CreateAsync to create this item", true)]
		public NoteType(Repository repository, RepositoryItemType itemType, RepositoryItemData itemData) :
			base(repository, itemType, itemData, notetype.Columns.NOTETYPENUM, notetype.Columns.NOTETYPENAME, fnGetID, fnSetID, fnGetName, fnSetName)
		{
		}
		#endregion

		/// <summary>
		/// The cast is unchecked: a stored number with no member, such as 3, becomes an unnamed
		/// NoteFlavorFlag, and both classifying properties then return false.
		/// </summary>
		public NoteFlavorFlag NoteFlavor => (NoteFlavorFlag)dataObject.noteflavor;

		public MedRecNoteFlavors NoteDisplayFlag => (MedRecNoteFlavors)dataObject.notedisplayflag;

		/// <summary>
		/// True for flavors 1 to 8; a plain Note (0) is not an annotation.
		/// </summary>
		public bool IsAnnotation
		{
			get
			{
				// Matching is by exact value, so Ellipse (6) returns true while Note (0) and
				// Staple (100) fall through to false.
				switch (this.NoteFlavor)
				{
					case NoteFlavorFlag.Highlight:
					case NoteFlavorFlag.Compound:
					case NoteFlavorFlag.Redaction:
					case NoteFlavorFlag.Arrow:
					case NoteFlavorFlag.Ellipse:
					case NoteFlavorFlag.OverlapText:
					case NoteFlavorFlag.IconStamp:
						return true;
					}

				return false;
			}
		}

		/// <summary>
		/// True for the staple flavors (100 and 101) and for every medical-records flavor from 120
		/// to 130.
		/// </summary>
		public bool IsInternalType
		{
			get 
			{
				// For example, BackStaple (101) returns true, while Redaction (4) or an unnamed
				// value like 102 returns false.
				switch (this.NoteFlavor)
				{
					case NoteFlavorFlag.Staple:
					case NoteFlavorFlag.BackStaple:
					case NoteFlavorFlag.MedicalRecordsUnsignedSignature:
					case NoteFlavorFlag.MedicalRecordsSignedSignature:
					case NoteFlavorFlag.MedicalRecordsUndefined:
					case NoteFlavorFlag.MedicalRecordsDeficencyMessageNote:
					case NoteFlavorFlag.MedicalRecordsMissingForm:
					case NoteFlavorFlag.MedicalRecordsMissingInfoUnsigned:
					case NoteFlavorFlag.MedicalRecordsMissingInfoSigned:
					case NoteFlavorFlag.MedicalRecordsNotApprovedEdit:
					case NoteFlavorFlag.MedicalRecordsApprovedEdit:
					case NoteFlavorFlag.MedicalRecordsNeedsDualSignature:
					case NoteFlavorFlag.MedicalRecordsPartialDualSignature:
					case NoteFlavorFlag.MedicalRecordsApprovedDualSignature:
						return true;
				}

				return false;
			}
		}

		#region Function Delegates

		/// <summary>
		/// Static field initializers run before the first instance is built, so these delegates are
		/// ready when the constructor passes them to the base class; every NoteType shares the same
		/// four.
		/// </summary>
		static readonly Func<notetype, long> fnGetID = o => o.notetypenum;
		static readonly Action<notetype, long> fnSetID = (o, v) => o.notetypenum = v;
		static readonly Func<notetype, string> fnGetName = o => o.notetypename;
		static readonly Action<notetype, string> fnSetName = (o, v) => o.notetypename = v;
		#endregion
	}
}

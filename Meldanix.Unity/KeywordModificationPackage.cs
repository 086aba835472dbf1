/*
 * Collects the pending keyword edits for one update: the records already present, records to add
 * or remove, keywords stored under a long key, and an ordered list of single-keyword actions.
 * AddKeyword and RemoveKeyword only append to that list in call order and leave OldKeyword null.
 * Nothing here applies or checks the changes.
 */
using System;
using System.Collections.Generic;

namespace Meldanix.Unity
{
	/// <summary>
	/// Holds the state of a document's keyword records together with the keyword actions
	/// to perform during an update.
	/// </summary>
	internal sealed class KeywordModificationPackage : UnityObject
	{
		#region InjectedDependencies

		#region Application

		internal KeywordModificationPackage( Application app ) : base( app )
		{
		}

		#endregion Application

		#endregion

		#region Fields

		#region Instance

		internal List<KeywordRecordInfo> AddedRecords { get; } = new List<KeywordRecordInfo>();
		internal KeywordRecordList ExistingRecords { get; } = new KeywordRecordList();
		internal List<KeywordAction> KeywordActions { get; } = new List<KeywordAction>();
		/// <summary>
		/// As a dictionary key, a KeywordRecordInfo struct compares by its field values, so entries
		/// with the same values share one key.
		/// </summary>
		internal Dictionary<KeywordRecordInfo, bool> RemovedRecords { get; } = new Dictionary<KeywordRecordInfo, bool>();
		internal Dictionary<long, KeywordRecordInfo> SetKeywords { get; } = new Dictionary<long, KeywordRecordInfo>();

		#endregion
		#region Structs

		internal struct KeywordRecordInfo
		{
			internal long? InstanceID;
			internal KeywordList Keywords;
			internal long? Type;
		}

		#endregion

		#region Enums

		internal enum KeywordActionType
		{
			Add,
			Remove,
			Update
		}

		internal struct KeywordAction
		{
			internal KeywordActionType ActionType;
			internal Keyword NewKeyword;
			internal Keyword OldKeyword;

			/// <summary>
			/// The argument order is new value, old value, then action; swapping the first two
			/// would store the keyword as the old value.
			/// </summary>
			internal KeywordAction( Keyword keyword, Keyword oldValue, KeywordActionType type )
			{
				NewKeyword = keyword;
				OldKeyword = oldValue;
				ActionType = type;
			}
		}

		#endregion

		#endregion

		#region Methods

		#region Instance

		internal void AddKeyword( Keyword keyword )
		{
			KeywordActions.Add( new KeywordAction( keyword, null, KeywordActionType.Add ) );
		}

		internal void RemoveKeyword( Keyword keyword )
		{
			KeywordActions.Add( new KeywordAction( keyword, null, KeywordActionType.Remove ) );
		}

		#endregion

		#endregion
	}
}

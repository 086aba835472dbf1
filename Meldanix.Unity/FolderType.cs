using System;
using System.ComponentModel;
using Meldanix.Unity.Services;

namespace Meldanix.Unity
{
	/// <summary>
	/// Represents a type of folder in the system.
	/// </summary>
	public sealed class FolderType : UnityObject, IIndexed, IIndexedByID, IIndexedByName, IKeywordTypeContainer
	{
		/// <summary>
		/// Built on first read from IconID and IconBitmapID unless set through the internal setter.
		/// </summary>
		private Icon _icon;
		/// <summary>
		/// Guards the one-time merge of loose keyword types into the record type with ID 0.
		/// </summary>
		private bool _looseKeywordsTransferred;
		private KeywordRecordTypeList _keywordRecordTypes = new KeywordRecordTypeList();

		/// <summary>
		/// The content type of this folder type. 
		/// </summary>
		public FolderContentType ContentType { get; internal set; }

		/// <summary>
		/// The icon for this folder type.
		/// </summary>
		public Icon Icon
		{
			get
			{
				// IconID becomes the large ID and IconBitmapID the small ID of the icon.
				return this._icon ?? (this._icon = new Icon(Application, IconID, IconBitmapID));
			}
			internal set { this._icon = value; }
		}

		/// <summary>
		/// The unique ID for this folder type.
		/// </summary>
		public long ID { get; internal set; }

		/// <summary>
		/// The name of this folder type.
		/// </summary>
		public string Name { get; internal set; }

		/// <summary>
		/// The keyword type groups for this folder type.
		/// </summary>
		public KeywordRecordTypeList KeywordRecordTypes
		{
			// On first read the record type with ID 0 is replaced by a clone that also holds all
			// loose keyword types.
			get
			{
				if (!_looseKeywordsTransferred)
				{
					var toMove = _keywordRecordTypes.Find(0);
					// If there is no record type with ID 0, Remove fails and nothing is merged,
					// but the flag is still set.
					if (this._keywordRecordTypes.Remove(toMove))
					{
						// A clone is changed so the original record type object is left untouched.
						var clone = toMove.Clone();
						foreach (KeywordType kt in this.LooseKeywordTypes)
						{
							clone.KeywordTypes.Add(kt);
						}
						this._keywordRecordTypes.Add(clone);
					}
					// Set in both cases so the merge is never tried again, even if the list is
					// replaced later.
					_looseKeywordsTransferred = true;
				}
				return this._keywordRecordTypes;
			}
			// Replacing the list does not reset the merge flag.
			internal set { this._keywordRecordTypes = value; }
		}

		/// <summary>
		/// The list of keyword types required to archive a folder of this type.
		/// </summary>
		public KeywordTypeList KeywordTypesRequiredForArchival { get; internal set; } = new KeywordTypeList();

		internal long IconBitmapID { get; set; }
		internal long IconID { get; set; }
		internal KeywordTypeList LooseKeywordTypes { get; set; } = new KeywordTypeList();

		internal FolderType(Application app)
			: base(app)
		{
			this._looseKeywordsTransferred = false;
		}

		/// <summary>
		/// Determines if the current user has a specific rights to this folder type.
		/// <para>See the FolderTypePrivileges enum for a list of possible values.</para>
		/// </summary>
		/// <param name="privilege">the privilege to check.</param>
		/// <returns>true if the user has that privilege, false otherwise.</returns>
		public bool CanI(FolderTypePrivileges privilege)
		{
			// Asked of the server on every call; no answer is cached here.
			return this.Application.CoreContext.FolderServiceAccess.CanI(this.ID, privilege);
		}

		/// <summary>
		/// Deprecated, use FolderManagement.CreateFolder instead
		/// </summary>
		/// <param name="parent">The parent of this folder to be created</param>
		/// <returns>A new folder created with this FolderType</returns>
		/// <exception cref="ArgumentExceptions.ObjectNull"></exception>
		[Obsolete("Use FolderManagement.CreateFolder(NewFolderProperties)")]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public Folder CreateFolder(Folder parent)
		{
			if (parent == null) throw ArgumentExceptions.ObjectNull("parent");
			return this.Application.CoreContext.FolderServiceAccess.CreateFolder(this.ID, parent.ID);
		}
	}
}

/*
 * Sends queued keyword edits for either a document or a folder to the matching service, then
 * refreshes the target's local state. ApplyChanges clears KeywordRecords and copies back the name
 * the service reports.
 */
using System;

namespace Meldanix.Unity
{
	/// <summary>
	/// Used to apply batch changes to a <see cref="Document"/> (or <see cref="Folder"/>) keywords.
	/// </summary>
	/// <seealso cref="Document.GetKeywordModifier()"/>
	public sealed class KeywordModifier : EditableKeywordModifier, IUnityModifier
	{
		#region InjectedDependencies

		#region Application

		#region Document

		internal KeywordModifier( Application application, Document document ) : base( application, document, document.DocumentType )
		{
		}

		#endregion Document

		#region Folder

		internal KeywordModifier( Application application, Folder folder ) : base( application, folder, folder.FolderType )
		{
		}

		#endregion Folder

		#endregion

		#endregion

		#region Methods

		#region Public

		/// <summary>
		/// This will apply the keyword modifications.
		/// </summary>
		public void ApplyChanges()
		{
			// This check runs before any service call. ChangesApplied runs only after a target
			// branch completes, so an exception from the service skips it.
			VerifyNotApplied();
			switch( TargetType )
			{
				case KeywordModifierTargetType.Document:
					string name = Application.CoreContext.DocumentServiceAccess.ApplyKeywordChanges( Document, Package );
					Document.KeywordRecords = null;
					Document.Name = name;
					break;
				case KeywordModifierTargetType.Folder:
					Folder oldTargetFolder = Application.CoreContext.FolderServiceAccess.ApplyKeywordChanges( Folder.ID, Package );
					Folder.KeywordRecords = null;
					Folder.Name = oldTargetFolder.Name;
					break;
				default:
					throw new NotSupportedException();
			}
			ChangesApplied();
		}

		#endregion Public

		#endregion
	}
}

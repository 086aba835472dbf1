/*
 * Defines the fixed set of twelve read-only columns for the revision/rendition list. Every column
 * is non-editable, defaults to an empty string and takes a localized caption. The columns are
 * built as field initializers, which run before the constructor body, and the constructor then
 * adds them to the collection. Because Localize is called from those initializers, it must be a
 * static member. Six columns are visible on the client, three are hidden on the client and three
 * are marked DoNotSendToClient.
 */
using Meldanix.Controls.Web.UniversalListControl;
using Meldanix.Controls.Web.UniversalListControl.Columns;
using System.Diagnostics.CodeAnalysis;

namespace Meldanix.Controls.Web.RevisionRendition
{
    /// <summary>
    /// The main <b>Column Collection</b> class to relate various column instances to the <see cref="RevisionRenditionList"/> control.
    /// </summary>
    public class RevisionRenditionColumnCollection : ColumnCollection
    {
		#region Column Instances

		Column versionNum = new Column()
		{
			Key = "versionNum",
			Editable = false,
			Visibility = ColumnVisibility.VisibleOnClient,
			Caption = Localize("STR_RC_VERSIONNUMBER"),
			DefaultValue = string.Empty
		};

		/// <summary>
		/// Shares its caption with the revisionNum column; only the key and the hidden visibility
		/// tell the two apart.
		/// </summary>
		Column documentRevisionID_Unadjusted = new Column()
		{
			Key = "documentRevisionID_Unadjusted",
			Editable = false,
			Visibility = ColumnVisibility.HiddenOnClient,
			Caption = Localize("STR_RC_REVISIONNUMBER"),
			DefaultValue = string.Empty
		};

		/// <summary>
		/// The field is named revisionNum but binds to the documentRevisionID key.
		/// </summary>
		Column revisionNum = new Column()
		{
			Key = "documentRevisionID",
			Editable = false,
			Visibility = ColumnVisibility.VisibleOnClient,
			Caption = Localize("STR_RC_REVISIONNUMBER"),
			DefaultValue = string.Empty
		};

		Column fileTypeID = new Column()
		{
			Key = "fileTypeID",
			Editable = false,
			Visibility = ColumnVisibility.HiddenOnClient,
			Caption = Localize("STR_RC_FILETYPEID"),
			DefaultValue = string.Empty
		};

		/// <summary>
		/// Has the same caption as fileTypeID, and both are hidden on the client, so the only file
		/// type column visible on the client is fileTypeName.
		/// </summary>
		Column fileTypeID_Unadjusted = new Column()
		{
			Key = "fileTypeID_Unadjusted",
			Editable = false,
			Visibility = ColumnVisibility.HiddenOnClient,
			Caption = Localize("STR_RC_FILETYPEID"),
			DefaultValue = string.Empty
		};

		Column fileType = new Column()
		{
			Key = "fileTypeName",
			Editable = false,
			Visibility = ColumnVisibility.VisibleOnClient,
			Caption = Localize("STR_RC_FILETYPE"),
			DefaultValue = string.Empty
		};

		Column date = new Column()
		 {
			 Key = "date",
			 Editable = false,
			 Visibility = ColumnVisibility.VisibleOnClient,
			 Caption = Localize("STR_RC_DATE"),
			 DefaultValue = string.Empty
		 };

        /// <summary>
        /// Binds to the noteText key although the field is named comment.
        /// </summary>
        Column comment = new Column()
        {
			Key = "noteText",
			Editable = false,
			Visibility = ColumnVisibility.VisibleOnClient,
			Caption = Localize("STR_RC_COMMENT"),
			DefaultValue = string.Empty
        };

        Column userName = new Column()
        {
			Key = "userName",
			Editable = false,
			Visibility = ColumnVisibility.VisibleOnClient,
			Caption = Localize("STR_RC_USERNAMETBL"),
			DefaultValue = string.Empty
        };

		/// <summary>
		/// The three release columns reuse the date, version-name and user-name captions but are
		/// marked DoNotSendToClient.
		/// </summary>
		Column releaseDate = new Column()
		{
			Key = "releaseDate",
			Editable = false,
			Visibility = ColumnVisibility.DoNotSendToClient,
			Caption = Localize("STR_RC_DATE"),
			DefaultValue = string.Empty
		};

		Column releaseName = new Column()
		{
			Key = "releaseName",
			Editable = false,
			Visibility = ColumnVisibility.DoNotSendToClient,
			Caption = Localize("STR_RC_VERSIONNAME"),
			DefaultValue = string.Empty
		};

		Column releaseUserName = new Column()
		{
			Key = "releaseUserName",
			Editable = false,
			Visibility = ColumnVisibility.DoNotSendToClient,
			Caption = Localize("STR_RC_USERNAMETBL"),
			DefaultValue = string.Empty
		};

		#endregion

		/// <summary>
		/// Specialized class derived from the ColumnCollection 
		/// </summary>
		public RevisionRenditionColumnCollection()
		{
			// Entries go in the order of these calls, not the field order: revisionNum comes
			// before documentRevisionID_Unadjusted, which is declared earlier.
			Add(versionNum);
			Add(revisionNum);
			Add(fileTypeID);
			Add(fileTypeID_Unadjusted);
			Add(documentRevisionID_Unadjusted);
			Add(fileType);
			Add(date);
			Add(comment);
			Add(userName);
			Add(releaseDate);
			Add(releaseName);
			Add(releaseUserName);
		}
    }
}

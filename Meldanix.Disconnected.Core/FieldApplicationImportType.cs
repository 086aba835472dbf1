using System;
using System.ComponentModel;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Linq;
using Meldanix.Core;
using Meldanix.Disconnected.Core.Data;
using Meldanix.Disconnected.Core.Data.Obsolete;
using Meldanix.Disconnected.Core.DataContexts;
using Meldanix.Disconnected.Core.UnityForms;
using Meldanix.Localization;
using Meldanix.Types;
using Meldanix.Types.Serialization;

namespace Meldanix.Disconnected.Core
{
	/// <summary>
	/// Contains the <see cref="FieldApplication"/>-specific settings
	/// and data associated with a specific <see cref="DocumentDataObject"/>.
	/// </summary>
	[Table]
	[DisplayName( "Field Application Import Type" )]
	[TypeConverter( typeof( FieldApplicationImportTypeConverter ) )]
	public sealed class FieldApplicationImportType : GenericDisconnectedObject<FieldApplicationImportType>, ICacheable
	{
		/// <summary>
		/// Category is read by name through Enum.Parse, which is case-sensitive, also accepts
		/// numeric strings and throws for an unknown name.
		/// </summary>
		internal static readonly ElementDeserializer<FieldApplicationImportType> Deserializer =
			Types.Serialization.ElementSerializerFactory.BuildDeserializer<FieldApplicationImportType>().SetProperty( "FieldAppID" )
				.SetProperty( "ItemTypeNum" ).SetFromValue( "Category", ( fait, faitc ) => fait.Category = (FieldApplicationImportTypeCategory)Enum.Parse( typeof( FieldApplicationImportTypeCategory ), faitc ) )
				.SetProperty( "UnityFormID" ).CreateDeserializer();

		/// <summary>
		/// Cache for DocumentType; cleared whenever ItemTypeNum changes.
		/// </summary>
		private DocumentTypeDataObject _documentType;

		/// <summary>
		/// Gets/sets the LocalID of the Field Application that this record is associated with.
		/// </summary>
		/// <remarks>
		/// 0 is a valid value.
		/// </remarks>
		[Column( DbType = "bigint NOT NULL", IsPrimaryKey = true, UpdateCheck = UpdateCheck.Never )]
		[Category( "Field Application Document Type Information" )]
		public long FieldAppID
		{
			// FieldAppID, ItemTypeNum and UnityFormID form the key together, so one document type
			// may appear once per form in an application.
			get { return GetValue<long>( "FieldAppID" ); }
			set { SetValue<long>( "FieldAppID", value ); }
		}

		/// <summary>
		/// Gets/sets the <see cref="DocumentTypeDataObject"/>-specific settings and data.
		/// </summary>
		[Column( DbType = "bigint NOT NULL", IsPrimaryKey = true, UpdateCheck = UpdateCheck.Never )]
		[Category( "Field Application Document Type Information" )]
		public long ItemTypeNum
		{
			get { return GetValue<long>( "ItemTypeNum" ); }
			set
			{
				SetValue<long>( "ItemTypeNum", value );
				// Clearing the cache makes the next DocumentType read load the type for the new
				// number.
				_documentType = null;
			}
		}

		/// <summary>
		/// Gets/sets The category of the import type. Ie. Document Type or Unity Forms
		/// </summary>
		[Column( DbType = "bigint NOT NULL", IsPrimaryKey = false, UpdateCheck = UpdateCheck.Never )]
		[Category( "Field Application Document Type Information" )]
		public FieldApplicationImportTypeCategory Category
		{
			// The enum is stored in a bigint column by its numeric value.
			get { return GetValue<FieldApplicationImportTypeCategory>( "Category" ); }
			set { SetValue<FieldApplicationImportTypeCategory>( "Category", value ); }
		}

		/// <summary>
		/// Gets/sets the UnityForm ID number to be used when this <see cref="Document"/> is captured.
		/// </summary>
		/// <remarks>
		/// 0 is a valid value.
		/// </remarks>
		[Column( DbType = "bigint NOT NULL default '0'", IsPrimaryKey = true, UpdateCheck = UpdateCheck.Never )]
		[Category( "Field Application Document Type Information" )]
		public long UnityFormID
		{
			get
			{
				return GetValue<long>( "UnityFormID" );
			}
			set
			{
				SetValue<long>( "UnityFormID", value );
			}
		}

		/// <summary>
		/// Timestamp is used for objects that are enumerable down to the client level.
		/// The Timestamp column is part of the SQL Server's concurrency control.
		/// </summary>
		/// <remarks>
		/// Do not set Timestamp column yourself.  It should only be set from a call to
		/// <see cref="Systems.Action.ApplyChanges(System.IO.TextWriter,ErrorObject&amp;)"/>.
		/// Also, it has a mapped type Byte[] (the SQL type is Timestamp) because that is the
		/// only way it can be mapped to be retrived from SQL properly.
		/// </remarks>
		[Column( Name = "Timestamp", AutoSync = AutoSync.Always, DbType = "rowversion NOT NULL", CanBeNull = false, IsDbGenerated = true, IsVersion = true, UpdateCheck = UpdateCheck.Always )]
		[Browsable( false )]
		protected override Binary Timestamp
		{
			get
			{
				return GetTimestamp();
			}
			set
			{
				SetTimestamp( value );
			}
		}

		/// <summary>
		/// The <see cref="DocumentTypeDataObject"/> associated with this <see cref="FieldApplicationImportType"/>.
		/// </summary>
		[Category( "Field Application Document Type Information" )]
		public DocumentTypeDataObject DocumentType
		{
			get
			{
				// Only a non-null result is cached; a failed lookup is repeated on every read.
				if ( _documentType == null )
				{
					_documentType = OnBaseDataContext.GetItemByID<DocumentTypeDataObject>( ItemTypeNum );
				}
				return _documentType;
			}
		}

		public string Title
		{
			get
			{
				switch ( Category )
				{
					case FieldApplicationImportTypeCategory.UnityForms:
						// SingleOrDefault gives null when no form has this number and throws when
						// more than one does.
						string formName = OnBaseDataContext.Current.UnityForms.Where( uf => uf.ufformnum == UnityFormID ).Select( uf => uf.formname ).SingleOrDefault();
						// Formats the form name and the document type name through the localized
						// string.
						return Meldanix.Localization.Strings.GetString( "STR_UC_FAPP_VALUEINBRACES", formName, DocumentType.Name );
				}

				// Categories other than UnityForms show the document type name, or an empty string
				// when none is found.
				return DocumentType != null ? DocumentType.Name : string.Empty;
			}
		}
	}
}

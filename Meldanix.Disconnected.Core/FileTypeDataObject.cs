using System.Data.Linq;
using System.Data.Linq.Mapping;

using System.ComponentModel;
using Meldanix.Disconnected.Core.Data;
using Meldanix.Common;


namespace Meldanix.Disconnected.Core
{
	/// <summary>
	/// The table name is given explicitly because the class name differs from it.
	/// </summary>
	[Table( Name = "FileType" )]
	[DisplayName( "File Type" )]
	[TypeConverter(typeof(FileTypeConverter))]
	public sealed class FileTypeDataObject : GenericDisconnectedObject<FileTypeDataObject>, IWithLocalID, ICacheable
	{
		/// <summary>
		/// Each limit is enforced by the guard in the matching setter.
		/// </summary>
		internal const int NAMEMAXLEN = 61;
		internal const int DISPLAYTYPEMAXLEN = 25;
		internal const int COMMANDLINEMAXLEN = 200;
		internal const int MIMETYPEMAXLEN = 100;
		internal const int EXTENSION = 20;

		/// <summary>
		/// Gets or sets the FileTypeID.
		/// BIGINT NOT NULL DEFAULT '0'
		/// </summary>
		[Column( DbType = "bigint NOT NULL DEFAULT '0'", IsPrimaryKey = true, UpdateCheck = UpdateCheck.Never )]
		[Category( "FileType Information" )]
		public long LocalID
		{
			// LocalID doubles as the FileTypes value. FileType casts it, and the PDF check in
			// DisplayType compares against it.
			get { return ( GetValue<long>( "LocalID" ) ); }
			set { SetValue( "LocalID", value ); }
		}

		/// <summary>
		/// Gets or sets teh Name.
		/// NVARCHAR(61) NOT NULL
		/// </summary>
		[Column( DbType = "nvarchar(61) NOT NULL", IsPrimaryKey = false, UpdateCheck = UpdateCheck.Never )]
		[Category( "FileType Information" )]
		[Browsable( true )]
		public override string Name
		{
			get { return ( GetValue<string>( "Name" ) ); }
			set
			{
				Guard.IsStringLengthUnderMaximum(value, NAMEMAXLEN);
				SetValue( "Name", value );
			}
		}

		/// <summary>
		/// Gets or sets the DisplayTypeID value.
		/// BIGINT (nullable)
		/// </summary>
		[Column( Name = "DisplayTypeID", DbType = "bigint", UpdateCheck = UpdateCheck.WhenChanged )]
		[Category( "FileType Information" )]
		[Browsable( true )]
		public long DisplayTypeID
		{
			get { return ( GetValue<long>( "DisplayTypeID" ) ); }
			set { SetValue( "DisplayTypeID", value ); }
		}

		/// <summary>
		/// Gets or sets the DisplayType.
		/// NVARCHAR(25) NOT NULL
		/// </summary>
		[Column( Name = "DisplayType", DbType = "nvarchar(25) NOT NULL", IsPrimaryKey = false, UpdateCheck = UpdateCheck.Never )]
		[Category( "FileType Information" )]
		[Browsable( true )]
		public string DisplayTypeStringForUnityDisplay
		{
			// Mapped to the DisplayType column by the Column name, while GetValue and SetValue key
			// on the property name. The internal DisplayType property below is not mapped.
			get { return ( GetValue<string>( "DisplayTypeStringForUnityDisplay" ) ); }
			set
			{
				Guard.IsStringLengthUnderMaximum(value, DISPLAYTYPEMAXLEN);
				SetValue( "DisplayTypeStringForUnityDisplay", value );
			}
		}

		/// <summary>
		/// Gets or sets the CommandLine.
		/// NVARCHAR(200) (nullable)
		/// </summary>
		[Column( DbType = "nvarchar(200) NULL", IsPrimaryKey = false, UpdateCheck = UpdateCheck.Never )]
		[Category( "FileType Information" )]
		[Browsable( true )]
		public string Commandline
		{
			get { return ( GetValue<string>( "Commandline" ) ); }
			set
			{
				Guard.IsStringLengthUnderMaximum(value, COMMANDLINEMAXLEN);
				SetValue( "Commandline", value );
			}
		}

		/// <summary>
		/// Gets or sets the MimeType.
		/// NVARCHAR(100) (nullable)
		/// </summary>
		[Column( DbType = "nvarchar(100) NULL", IsPrimaryKey = false, UpdateCheck = UpdateCheck.Never )]
		[Category( "FileType Information" )]
		[Browsable( true )]
		public string MimeType
		{
			get { return ( GetValue<string>( "MimeType" ) ); }
			set
			{
				Guard.IsStringLengthUnderMaximum(value, MIMETYPEMAXLEN);
				SetValue( "MimeType", value );
			}
		}

		/// <summary>
		/// Gets or sets the Extension.
		/// NVARCHAR(4) (nullable)
		/// </summary>
		[Column( DbType = "nvarchar(4) NULL", IsPrimaryKey = false, UpdateCheck = UpdateCheck.Never )]
		[Category( "FileType Information" )]
		[Browsable( true )]
		public string Extension
		{
			get { return ( GetValue<string>( "Extension" ) ); }
			set
			{
				Guard.IsStringLengthUnderMaximum(value, EXTENSION);
				SetValue( "Extension", value );
			}
		}

		/// <summary>
		/// Gets row version, used internally for concurrency control.
		/// </summary>
		/// <remarks>
		/// There's no public setter because we still want LINQ to detect data changes, and 
		/// actually modifying the Timestamp value would keep LINQ from doing so.
		/// </remarks>
		[Column(
			Name = "Timestamp",
			AutoSync = AutoSync.Always,
			DbType = "rowversion NOT NULL",
			CanBeNull = false,
			IsDbGenerated = true,
			IsVersion = true,
			UpdateCheck = UpdateCheck.Always )]
		[Browsable( false )]
		protected override Binary Timestamp
		{
			get { return ( GetTimestamp() ); }
			set { SetTimestamp( value ); }
		}


		/// <summary>
		/// Converts UnityDisplayType string to opease server DisplayType long value based on right combined property values. 
		/// </summary>
		internal DisplayType DisplayType
		{
			get
			{
				// Matches are exact and case-sensitive, and both "Office" and "OLE" map to
				// OfficeDisplayType. The PDF file type ID is checked only after the earlier
				// strings fail, so a PDF row labelled "Image" still gives ImageDisplayType. Null
				// or unmatched text gives Unknown. This must stay in step with
				// FileTypeUtilities.GetFileTypeDisplayType.
				if( DisplayTypeStringForUnityDisplay == "Image" )
					return DisplayType.ImageDisplayType;
				else if( DisplayTypeStringForUnityDisplay == "EForm" )
					return DisplayType.EForm;
				else if( DisplayTypeStringForUnityDisplay == "UnityForm" )
					return DisplayType.UnityForm;
				else if( DisplayTypeStringForUnityDisplay == "Media" )
					return DisplayType.Media;
				else if( DisplayTypeStringForUnityDisplay == "Office" )
					return DisplayType.OfficeDisplayType;
				else if( DisplayTypeStringForUnityDisplay == "OLE" )
					return DisplayType.OfficeDisplayType;
				else if( DisplayTypeStringForUnityDisplay == "PDF"
					|| LocalID == ( long ) FileTypes.PDF )
					return DisplayType.PDF;
				else if( DisplayTypeStringForUnityDisplay == "PhysicalRecord" )
					return DisplayType.PhysicalRecord;
				else if( DisplayTypeStringForUnityDisplay == "Custom" )
					return DisplayType.Custom;
				else if( DisplayTypeStringForUnityDisplay == "ZippedHtmlArchive" )
					return DisplayType.ZippedHtmlArchive;
				else
					return DisplayType.Unknown;
			}

		}
	}
}

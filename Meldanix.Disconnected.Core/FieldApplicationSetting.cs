using System;
using System.ComponentModel;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Linq;
using Meldanix.Common;
using Meldanix.Common.Core.Briefcase;
using Meldanix.Disconnected.Core.Data;
using Meldanix.Disconnected.Core.DataContexts;


namespace Meldanix.Disconnected.Core
{
	/// <summary>
	/// Settings used to add behavior to a Field Application. 
	/// </summary>
	[Table]
	[DisplayName("Field Application Setting")]
	[TypeConverter(typeof(FieldApplicationSettingConverter))]
	public sealed class FieldApplicationSetting : GenericDisconnectedObject<FieldApplicationSetting>, ICacheable
	{
		/// <summary>
		/// Upper bound that the StringValue setter checks before storing.
		/// </summary>
		internal const int STRINGVALUEMAXLEN = 200;

		public FieldApplicationSetting()
		{
		}

		/// <summary>
		/// Gets or sets the id of the field application that this object belongs to.
		/// </summary>
		[Column( IsPrimaryKey = true, UpdateCheck = UpdateCheck.Never )]
		[Category( "Field Application Setting Information" )]
		public long FieldAppID
		{
			// Every data column uses UpdateCheck.Never, so update conflicts are detected only
			// through the Timestamp version column.
			get { return ( GetValue<long>( "FieldAppID" ) ); }
			set { SetValue( "FieldAppID", value ); }
		}

		/// <summary>
		/// Gets or sets the setting to affect.
		/// </summary>
		[Column( IsPrimaryKey = true, UpdateCheck = UpdateCheck.Never )]
		[Category( "Field Application Setting Information" )]
		public FieldApplicationSettingType Setting
		{
			// Keyed by application and setting type, so each setting appears at most once per
			// application. GetConfigurationHashCode relies on this.
			get { return ( GetValue<FieldApplicationSettingType>( "Setting" ) ); }
			set { SetValue( "Setting", value ); }
		}

		/// <summary>
		/// Gets or sets the data type. 
		/// This is how we identify with type of value we are storing.
		/// </summary>
		[Column( UpdateCheck = UpdateCheck.Never )]
		[Category( "Field Application Setting Information" )]
		[RefreshProperties(RefreshProperties.All)] 
		public FieldApplicationSettingDataType DataType
		{
			get { return ( GetValue<FieldApplicationSettingDataType>( "DataType" ) ); }
			set { SetValue( "DataType", value ); }
		}

		/// <summary>
		/// Gets or sets the setting value.
		/// This is used for storing true/false or int values.
		/// </summary>
		[Column( UpdateCheck = UpdateCheck.Never )]
		[Category( "Field Application Setting Information" )]
		[RefreshProperties(RefreshProperties.All)] 
		public int IntValue
		{
			// An unset value reads as 0, which Booloption and Value both treat as false.
			get { return ( GetValue<int>( "IntValue", 0 ) ); }
			set { SetValue( "IntValue", value ); }
		}
		/// <summary>
		/// Returns the value as a boolean
		/// </summary>
		public Boolean Booloption
		{ 
			get
			{
				// Any nonzero value reads as true, while writing stores only 1 or 0. A stored 2
				// therefore reads true and round-trips to 1.
				return IntValue != 0;
			}
			set
			{
				IntValue = value ? 1 : 0;
			}
		}
		/// <summary>
		/// Gets or sets the setting's string value.
		/// This is used for storing forms, licenses, dates, or strings.
		/// </summary>
		[Column( DbType = "nvarchar(312) NOT NULL", UpdateCheck = UpdateCheck.Never )]
		[Category( "Field Application Setting Information" )]
		[RefreshProperties(RefreshProperties.All)] 
		public string StringValue
		{
			// An unset value reads as an empty string, never null.
			get { return ( GetValue<string>( "StringValue", string.Empty ) ); }
			set
			{
				Guard.IsStringLengthUnderMaximum(value, STRINGVALUEMAXLEN);
				SetValue( "StringValue", value );
			}
		}


		/// <summary>
		/// Gets or sets the setting's date time value
		/// </summary>
		[Column( DbType = "datetime NOT NULL", UpdateCheck = UpdateCheck.Never )]
		[Category( "Field Application Setting Information" )]
		[RefreshProperties(RefreshProperties.All)] 
		public DateTime DateTimeValue
		{
			// With nothing stored, the getter returns the current local time, so two reads of an
			// unset value can differ.
			get { return ( GetValue<DateTime>("DateTimeValue", DateTime.Now)); }
			set { SetValue( "DateTimeValue", value ); }
		}

		/// <summary>
		/// Retrieves the value of the setting based on it's type.
		/// Used by Unity Form for setting properties and information.
		/// </summary>
		[Category("Field Application Setting Information")]
		[RefreshProperties( RefreshProperties.All )] 
		public object Value
		{
			get
			{
				// The runtime type of the result follows DataType: bool, DateTime, int or string.
				// Any other data type yields null rather than throwing.
				switch( DataType )
				{
					case FieldApplicationSettingDataType.Bool:
                        // Nonzero gives true, the same rule as Booloption.
                        return Convert.ToBoolean(IntValue);
					case FieldApplicationSettingDataType.DateTime:
						return DateTimeValue;
					case FieldApplicationSettingDataType.Int:
						return IntValue;
					case FieldApplicationSettingDataType.String:
						return StringValue;
					default:
						return null;
				}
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
			UpdateCheck = UpdateCheck.Always)]
		[Browsable( false )]
		protected override Binary Timestamp
		{
			get { return ( GetTimestamp() ); }
			set { SetTimestamp( value ); }
		}

		/// <summary>
		/// Returns 0 when the application has no ConfigurationHash setting. SingleOrDefault would
		/// throw on more than one match, and the composite key prevents that.
		/// </summary>
		internal static int GetConfigurationHashCode( long fieldApplicationID )
		{
			// Uses the shared collection; no context is created or disposed here.
			var dc = OnBaseDataContext.GetCollection<FieldApplicationSetting>();
			return dc.Where( setting => setting.FieldAppID == fieldApplicationID )
				.Where( setting => setting.Setting == FieldApplicationSettingType.ConfigurationHash )
				.Select( setting => setting.IntValue ).SingleOrDefault();
		}
	}
}

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Linq;
using Meldanix.Common;
using Meldanix.Common.Core.Briefcase;
using Meldanix.Core;
using Meldanix.Disconnected.Core.Data;
using Meldanix.Disconnected.Core.DataContexts;
using Meldanix.Logging;
using Meldanix.Types;
using Meldanix.Types.Serialization;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Disconnected.Core
{
	/// <summary>
	/// Represents a Field Application on the client.
	/// </summary>
	[Table]
	[DisplayName( "Field Application" )]
	[TypeConverter( typeof( FieldApplicationConverter ) )]
	public sealed class FieldApplication :  GenericDisconnectedObject<FieldApplication>, IFieldApplication, IWithLocalID, ICacheable
	{
		/// <summary>
		/// Matches the nvarchar(100) width of the Name column; change both together.
		/// </summary>
		internal const int NAMEMAXLEN = 100;

		/// <summary>
		/// Create a new <see cref="FieldApplication"/>
		/// </summary>
		public FieldApplication()
		{
			// Mirrors the IsEnabled column default 'true' for objects built in code rather than
			// loaded.
			IsEnabled = true;
		}

		#region Associations and association management
		/// <summary>
		/// Attach and detach handlers keep a child's FieldAppID in step with this application.
		/// PropertyChanging is raised on this object before the child's key changes.
		/// </summary>
		private void attach_FieldApplicationSetting( FieldApplicationSetting entity )
		{
			SendPropertyChanging();
			entity.FieldAppID = LocalID;
		}

		/// <summary>
		/// Detaching resets the child's key to 0, which the LocalID remarks call invalid, so the
		/// child no longer points at any application.
		/// </summary>
		private void detach_FieldApplicationSetting( FieldApplicationSetting entity )
		{
			SendPropertyChanging();
			entity.FieldAppID = 0;
		}

		private void attach_FieldApplicationImportType( FieldApplicationImportType entity )
		{
			SendPropertyChanging();
			entity.FieldAppID = LocalID;
		}

		private void detach_FieldApplicationImportType( FieldApplicationImportType entity )
		{
			SendPropertyChanging();
			entity.FieldAppID = 0;
		}

		private void attach_FieldDocumentType( FieldDocumentType entity )
		{
			SendPropertyChanging();
			entity.FieldAppID = LocalID;
		}

		private void detach_FieldDocumentType( FieldDocumentType entity )
		{
			SendPropertyChanging();
			entity.FieldAppID = 0;
		}
		#endregion Associations and association management
		#region Mapped properties

		/// <summary>
		/// Gets/sets the local ID associated with a Field Application.
		/// </summary>
		/// <remarks>
		/// 0 is not a valid value.
		/// </remarks>
		[Column( DbType = "bigint NOT NULL DEFAULT '0'", IsPrimaryKey = true, UpdateCheck = UpdateCheck.Never )]
		[Category( "Field Application Information" )]
		public long LocalID
		{
			get { return GetValue<long>( "LocalID" ); }
			set { SetValue<long>( "LocalID", value ); }
		}

		/// <summary>
		/// Gets/sets the name of this Field Application.
		/// </summary>
		/// <remarks>
		/// The maximum allowable length of this value is 100 characters.
		/// </remarks>
		[Column( DbType = "nvarchar(100) NOT NULL", UpdateCheck = UpdateCheck.Never )]
		[Browsable( true )]
		[Category( "Field Application Information" )]
		public override string Name
		{
			get { return GetValue<string>( "Name" ); }
			set
			{
				// The length is checked against NAMEMAXLEN before SetValue, so the stored value is
				// never handed a name longer than the column allows.
				Guard.IsStringLengthUnderMaximum( value, NAMEMAXLEN );
				SetValue<string>( "Name", value );
			}
		}

		/// <summary>
		/// Gets/sets the local icon ID associated with a Field Application.
		/// </summary>
		/// <remarks>
		/// 0 is a valid value.
		/// </remarks>
		[Column( DbType = "bigint NOT NULL", UpdateCheck = UpdateCheck.Never )]
		[Data.Resolve( typeof( Data.Obsolete.DocumentDataObject ) )]
		[Category( "Field Application Information" )]
		public long IconID
		{
			get { return GetValue<long>( "IconID" ); }
			set { SetValue<long>( "IconID", value ); }
		}

		/// <summary>
		/// Gets/sets the remote icon ID associated with a Field Application.
		/// </summary>
		/// <remarks>
		/// 0 is not a valid value.
		/// </remarks>
		[Column( DbType = "bigint not null default '0'" )]
		[Category( "Field Application Information" )]
		public long RemoteIconID
		{
			get { return GetValue<long>( "RemoteIconID" ); }
			set { SetValue<long>( "RemoteIconID", value ); }
		}

		/// <summary>
		/// Gets/sets whether the Field Application is enabled.
		/// </summary>
		[Column( DbType = "bit DEFAULT 'true'" )]
		[Category( "Field Application Information" )]
		public bool IsEnabled
		{
			get { return GetValue<bool>( "IsEnabled" ); }
			set { SetValue<bool>( "IsEnabled", value ); }
		}

		/// <summary>
		/// Gets/sets whether the Field Application is locked out.
		/// </summary>
		[Column( DbType = "bit DEFAULT 'true'" )]
		[Category( "Field Application Information" )]
		public bool IsLockedOut
		{
			get { return GetValue<bool>( "IsLockedOut" ); }
			set { SetValue<bool>( "IsLockedOut", value ); }
		}

		/// <summary>
		/// Timestamp is used for objects that are enumerable down to the client level.
		/// The Timestamp column is part of the SQL Server's concurrency control.
		/// </summary>
		/// <remarks>
		/// Do not set Timestamp column yourself.  It should only be set from a call to
		/// <see cref="BaseObject.ApplyChanges(System.IO.TextWriter,ErrorClass&amp;)"/>.
		/// Also, it has a mapped type Byte[] (the SQL type is Timestamp) because that is the
		/// only way it can be mapped to be retreived from SQL properly.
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
		#endregion Mapped properties

		#region Properties and collections
		/// <summary>
		/// A collection containing this <see cref="FieldApplication"/>'s <see cref="FieldApplicationSetting"/>s.
		/// </summary>
		[Category( "Field Application Information" )]
		public IEnumerable<FieldApplicationSetting> Settings
		{
			get
			{
				// Rows with FieldAppID -1 are returned for every application and act as shared
				// settings. Application 5 sees its own rows plus all -1 rows. When both kinds hold
				// the same Setting, the lookups below take whichever comes first in the
				// collection's order.
				return
					OnBaseDataContext.GetCollection<FieldApplicationSetting>()
						.Where( fas => fas.FieldAppID == LocalID || fas.FieldAppID == -1 );
			}
		}

		/// <summary>
		/// Whether the password lockout is enabled.
		/// </summary>
		[Category( "Field Application Information" )]
		public bool IsLockoutEnabled
		{
			get
			{
				// A missing setting means lockout is off. Convert.ToBoolean turns any nonzero
				// IntValue into true, so 2 counts as enabled and 0 as disabled.
				FieldApplicationSetting pwLockoutEnabledSetting = Settings.FirstOrDefault( s => s.Setting == FieldApplicationSettingType.PasswordLockoutEnabled );
				return pwLockoutEnabledSetting != null && Convert.ToBoolean( pwLockoutEnabledSetting.IntValue );
			}
		}

		/// <summary>
		/// The amount of days since a User last changed their password before they get locked out.
		/// </summary>
		[Category( "Field Application Information" )]
		public long LockoutDays
		{
			get
			{
				// No PasswordLockoutDays setting yields 0 days.
				FieldApplicationSetting pwLockoutDaysSetting = Settings.FirstOrDefault( s => s.Setting == FieldApplicationSettingType.PasswordLockoutDays );
				return pwLockoutDaysSetting != null ? pwLockoutDaysSetting.IntValue : 0;
			}
		}

		/// <summary>
		/// The amount of days since a User last changed their password
		/// before they get notified that they need to change their password soon.
		/// </summary>
		[Category( "Field Application Information" )]
		public long LockoutWarningDays
		{
			get
			{
				// No PasswordLockoutReminderDays setting yields 0 days.
				FieldApplicationSetting pwLockoutWarningSetting = Settings.FirstOrDefault( s => s.Setting == FieldApplicationSettingType.PasswordLockoutReminderDays );
				return pwLockoutWarningSetting != null ? pwLockoutWarningSetting.IntValue : 0;
			}
		}

		/// <summary>
		/// A collection containing this <see cref="FieldApplication"/>'s <see cref="FieldApplicationImportType"/>s.
		/// </summary>
		[Category( "Field Application Information" )]
		public IEnumerable<FieldApplicationImportType> FieldApplicationImportTypes
		{
			get
			{
				// The filter is evaluated on each enumeration, using LocalID as it is at that
				// moment.
				return
					OnBaseDataContext.GetCollection<FieldApplicationImportType>().Where( fait => fait.FieldAppID == LocalID );
			}
		}

		/// <summary>
		/// A collection containing this <see cref="FieldApplication"/>'s <see cref="FieldDocumentType"/>s.
		/// </summary>
		[Category( "Field Application Information" )]
		public IEnumerable<FieldDocumentType> FieldDocumentTypes
		{
			get
			{
				return OnBaseDataContext.GetCollection<FieldDocumentType>().Where( fdt => fdt.FieldAppID == LocalID );
			}
		}

		/// <summary>
		/// This <see cref="FieldApplication"/>'s <see cref="FieldApplicationKeywordSet"/>.
		/// </summary>
		[Category( "Field Application Information" )]
		public FieldApplicationKeywordSet KeywordSet
		{
			get
			{
                // FieldAppID is the only key of the keyword set table, so at most one row matches;
                // SingleOrDefault throws InvalidOperationException if more are present.
                var faks = OnBaseDataContext.GetCollection<FieldApplicationKeywordSet>().Where( faks2 => faks2.FieldAppID == LocalID ).SingleOrDefault();
                if (faks == null)
                {
                    // With no stored row, a new object with all IDs 0 is returned. It is not added
                    // to any context, and each read builds another one.
                    faks = new FieldApplicationKeywordSet()
                    {
                        FieldAppID = LocalID, KeysetID = 0, KeysetPrimaryKeywordTypeID = 0, KeysetQueryKeywordTypeID = 0
                    };
                }

				return faks;
			}
		}

		/// <summary>
		/// A collection containing this <see cref="FieldApplication"/>'s <see cref="FieldApplicationMapping"/>s.
		/// </summary>
		[Category( "Field Application Information" )]
		public IEnumerable<FieldApplicationMapping> Mappings
		{
			get
			{
				return OnBaseDataContext.GetCollection<FieldApplicationMapping>().Where( fam => fam.FieldAppID == LocalID );
			}
		}

		/// <summary>
		/// Gets a collection containing this <see cref="FieldApplication"/>'s <see cref="FieldApplicationUserMapping"/>s.
		/// </summary>
		/// <remarks>
		/// Because the <c>FieldApplicationUserMapping</c> table exists at the global level, evaluation of the returned
		/// collection will not yield results if the current Field Application is not a member of the global database.
		/// </remarks>
		[Category( "Field Application Information" )]
		public IEnumerable<FieldApplicationUserMapping> UserMappings
		{
			get
			{
				// The context is disposed on leaving the block, so ToList must materialise the
				// rows inside it. Each read opens a new context and queries again.
				using ( OnBaseGlobalDataContext context = OnBaseGlobalDataContext.CreateContext() )
				{
					return context.FieldApplicationUserMappings.Where( faum => faum.FieldAppID == LocalID ).ToList();
				}
			}
		}

		/// <summary>
		/// Returns a copy of all of the <see cref="FieldApplicationKeywordSetData"/> associated with a Field Application.
		/// </summary>
		public IEnumerable<FieldApplicationKeywordSetData> GetAllFieldApplicationKeywordSetData() {
			// The query is deferred and runs against OnBaseDataContext.Current each time the
			// result is enumerated.
			return
				OnBaseDataContext.Current.FieldApplicationKeywordSetData.Where(
					keysetdata => keysetdata.FieldAppID == LocalID );
		}

		/// <summary>
		/// Whether the Field Application uses Workflow queues.
		/// </summary>
		[Column( DbType = "bit DEFAULT 'false'" )]
		[Category( "Field Application Information" )]
		public bool UsesWorkflowQueues
		{
			get
			{
				return GetValue<bool>( "UsesWorkflowQueues" );
			}
			set { SetValue<bool>( "UsesWorkflowQueues", value ); }
		}
		#endregion Properties and collections
	}
}

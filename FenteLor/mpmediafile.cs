using System;
using Meldanix.Data;
using FenteLor;
using FenteLor.Common;

namespace FenteLor
{
	/// <summary>
	/// Auto-generated class for the mpmediafile table.
	/// </summary>
	[Serializable]
	public sealed class mpmediafile : DataObject
	{
		#region Data Members
		/// <summary>
		/// This is the primary key. It stays 0 until SetMaxnumKey fills it or a row is mapped in.
		/// </summary>
		private long _mpmediafilenum;
		private long _mpmedianum;
		private long _itemnum;
		private long _seqnum;
		private long _startitempagenum;
		private long _enditempagenum;
		private long _mediaformat;
		private long _mpcontenttype;
		private long _videobitratedef;
		private long _videowidth;
		private long _videoheight;
		private long _audiocodec;
		private long _audiocodeclevel;
		private long _audiobitrate;
		private long _audiobitspersample;
		private long _audiosamplespersec;
		private long _audiochannels;
		/// <summary>
		/// This starts at the shared default rather than DateTime's zero value, so an unset date
		/// matches what the rest of the schema treats as empty.
		/// </summary>
		private DateTime _datemodified = Default.ONBASE_DEFAULT_DATETIME;
		private long _flags;
		private long _cleanupstatus;
		private long _revisionnum;
		private long _videolength;
		/// <summary>
		/// Contains the name of the table for this object.
		/// </summary>
		private static string _tableName;
		#endregion
		#region Overridden Methods

		/// <summary>
		/// All instances share the one static definition built by initTableDef. Nothing here is
		/// built per object.
		/// </summary>
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		#endregion
		#region Properties

		/// <summary>
		/// media file number
		///Primary Key
		/// </summary>
		public long mpmediafilenum
		{
			get => _mpmediafilenum;
			// Every setter goes through setFieldIfDifferent with the property name. Writing the
			// backing field directly would skip the change record that decides which columns get
			// saved.
			set => setFieldIfDifferent(ref _mpmediafilenum, value, nameof(mpmediafilenum));
		}

		/// <summary>
		/// media number
		/// </summary>
		public long mpmedianum
		{
			get => _mpmedianum;
			set => setFieldIfDifferent(ref _mpmedianum, value, nameof(mpmedianum));
		}

		/// <summary>
		/// OnBase item.
		/// </summary>
		public long itemnum
		{
			get => _itemnum;
			set => setFieldIfDifferent(ref _itemnum, value, nameof(itemnum));
		}

		/// <summary>
		/// sequence number
		/// </summary>
		public long seqnum
		{
			get => _seqnum;
			set => setFieldIfDifferent(ref _seqnum, value, nameof(seqnum));
		}

		/// <summary>
		/// Items are broken into pages. The first (physical) page of an item that a multi-media file covers
		/// </summary>
		public long startitempagenum
		{
			get => _startitempagenum;
			set => setFieldIfDifferent(ref _startitempagenum, value, nameof(startitempagenum));
		}

		/// <summary>
		/// Items are broken into pages. The last (physical) page of an item that a multi-media file covers
		/// </summary>
		public long enditempagenum
		{
			get => _enditempagenum;
			set => setFieldIfDifferent(ref _enditempagenum, value, nameof(enditempagenum));
		}

		/// <summary>
		/// The encoding media format
		/// </summary>
		public long mediaformat
		{
			get => _mediaformat;
			set => setFieldIfDifferent(ref _mediaformat, value, nameof(mediaformat));
		}

		/// <summary>
		/// Material type
		/// </summary>
		public long mpcontenttype
		{
			get => _mpcontenttype;
			set => setFieldIfDifferent(ref _mpcontenttype, value, nameof(mpcontenttype));
		}

		/// <summary>
		/// Default video bit rate
		/// </summary>
		public long videobitratedef
		{
			get => _videobitratedef;
			set => setFieldIfDifferent(ref _videobitratedef, value, nameof(videobitratedef));
		}

		/// <summary>
		/// width of the video
		/// </summary>
		public long videowidth
		{
			get => _videowidth;
			set => setFieldIfDifferent(ref _videowidth, value, nameof(videowidth));
		}

		/// <summary>
		/// height of the video
		/// </summary>
		public long videoheight
		{
			get => _videoheight;
			set => setFieldIfDifferent(ref _videoheight, value, nameof(videoheight));
		}

		/// <summary>
		/// Audio Codec
		/// </summary>
		public long audiocodec
		{
			get => _audiocodec;
			set => setFieldIfDifferent(ref _audiocodec, value, nameof(audiocodec));
		}

		/// <summary>
		/// Audio Codec Level
		/// </summary>
		public long audiocodeclevel
		{
			get => _audiocodeclevel;
			set => setFieldIfDifferent(ref _audiocodeclevel, value, nameof(audiocodeclevel));
		}

		/// <summary>
		/// Audio bit rate
		/// </summary>
		public long audiobitrate
		{
			get => _audiobitrate;
			set => setFieldIfDifferent(ref _audiobitrate, value, nameof(audiobitrate));
		}

		/// <summary>
		/// Audio bits per sample
		/// </summary>
		public long audiobitspersample
		{
			get => _audiobitspersample;
			set => setFieldIfDifferent(ref _audiobitspersample, value, nameof(audiobitspersample));
		}

		/// <summary>
		/// Audio samples per second
		/// </summary>
		public long audiosamplespersec
		{
			get => _audiosamplespersec;
			set => setFieldIfDifferent(ref _audiosamplespersec, value, nameof(audiosamplespersec));
		}

		/// <summary>
		/// Audio channels
		/// </summary>
		public long audiochannels
		{
			get => _audiochannels;
			set => setFieldIfDifferent(ref _audiochannels, value, nameof(audiochannels));
		}

		/// <summary>
		/// The last time that the records within this row were modified.
		/// </summary>
		public DateTime datemodified
		{
			get => _datemodified;
			set => setFieldIfDifferent(ref _datemodified, value, nameof(datemodified));
		}

		/// <summary>
		/// Additional information about a media file
		/// </summary>
		public long flags
		{
			get => _flags;
			set => setFieldIfDifferent(ref _flags, value, nameof(flags));
		}

		/// <summary>
		/// Identifies whether a media file has been cleaned up
		/// </summary>
		public long cleanupstatus
		{
			get => _cleanupstatus;
			set => setFieldIfDifferent(ref _cleanupstatus, value, nameof(cleanupstatus));
		}

		/// <summary>
		/// Every time a media file is updated a revision number surrounding that operation is created.
		/// </summary>
		public long revisionnum
		{
			get => _revisionnum;
			set => setFieldIfDifferent(ref _revisionnum, value, nameof(revisionnum));
		}

		/// <summary>
		/// The length of the video clip in milliseconds
		/// </summary>
		public long videolength
		{
			get => _videolength;
			set => setFieldIfDifferent(ref _videolength, value, nameof(videolength));
		}

		/// <summary>
		/// The name of the table for this object.
		/// </summary>
		public static string TableName =>
			_tableName ?? (_tableName = nameof(mpmediafile));

		#endregion
		#region Column Definitions
		/// <summary>
		/// Each column is created against _tableDef. Reading any of them first forces the outer
		/// class's static initializer, so _tableDef is always built by the time these run.
		/// </summary>
		public static class Columns
		{
			/// <summary>
			/// Queryable reference for the mpmediafilenum field.
			/// </summary>
			public static readonly IntegerColumn MPMEDIAFILENUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.MPMEDIAFILENUM, _tableDef);
			/// <summary>
			/// Queryable reference for the mpmedianum field.
			/// </summary>
			public static readonly IntegerColumn MPMEDIANUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.MPMEDIANUM, _tableDef);
			/// <summary>
			/// Queryable reference for the itemnum field.
			/// </summary>
			public static readonly IntegerColumn ITEMNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.ITEMNUM, _tableDef);
			/// <summary>
			/// Queryable reference for the seqnum field.
			/// </summary>
			public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.SEQNUM, _tableDef);
			/// <summary>
			/// Queryable reference for the startitempagenum field.
			/// </summary>
			public static readonly IntegerColumn STARTITEMPAGENUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.STARTITEMPAGENUM, _tableDef);
			/// <summary>
			/// Queryable reference for the enditempagenum field.
			/// </summary>
			public static readonly IntegerColumn ENDITEMPAGENUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.ENDITEMPAGENUM, _tableDef);
			/// <summary>
			/// Queryable reference for the mediaformat field.
			/// </summary>
			public static readonly IntegerColumn MEDIAFORMAT = DatabaseColumn.Create<IntegerColumn>(ColumnNames.MEDIAFORMAT, _tableDef);
			/// <summary>
			/// Queryable reference for the mpcontenttype field.
			/// </summary>
			public static readonly IntegerColumn MPCONTENTTYPE = DatabaseColumn.Create<IntegerColumn>(ColumnNames.MPCONTENTTYPE, _tableDef);
			/// <summary>
			/// Queryable reference for the videobitratedef field.
			/// </summary>
			public static readonly IntegerColumn VIDEOBITRATEDEF = DatabaseColumn.Create<IntegerColumn>(ColumnNames.VIDEOBITRATEDEF, _tableDef);
			/// <summary>
			/// Queryable reference for the videowidth field.
			/// </summary>
			public static readonly IntegerColumn VIDEOWIDTH = DatabaseColumn.Create<IntegerColumn>(ColumnNames.VIDEOWIDTH, _tableDef);
			/// <summary>
			/// Queryable reference for the videoheight field.
			/// </summary>
			public static readonly IntegerColumn VIDEOHEIGHT = DatabaseColumn.Create<IntegerColumn>(ColumnNames.VIDEOHEIGHT, _tableDef);
			/// <summary>
			/// Queryable reference for the audiocodec field.
			/// </summary>
			public static readonly IntegerColumn AUDIOCODEC = DatabaseColumn.Create<IntegerColumn>(ColumnNames.AUDIOCODEC, _tableDef);
			/// <summary>
			/// Queryable reference for the audiocodeclevel field.
			/// </summary>
			public static readonly IntegerColumn AUDIOCODECLEVEL = DatabaseColumn.Create<IntegerColumn>(ColumnNames.AUDIOCODECLEVEL, _tableDef);
			/// <summary>
			/// Queryable reference for the audiobitrate field.
			/// </summary>
			public static readonly IntegerColumn AUDIOBITRATE = DatabaseColumn.Create<IntegerColumn>(ColumnNames.AUDIOBITRATE, _tableDef);
			/// <summary>
			/// Queryable reference for the audiobitspersample field.
			/// </summary>
			public static readonly IntegerColumn AUDIOBITSPERSAMPLE = DatabaseColumn.Create<IntegerColumn>(ColumnNames.AUDIOBITSPERSAMPLE, _tableDef);
			/// <summary>
			/// Queryable reference for the audiosamplespersec field.
			/// </summary>
			public static readonly IntegerColumn AUDIOSAMPLESPERSEC = DatabaseColumn.Create<IntegerColumn>(ColumnNames.AUDIOSAMPLESPERSEC, _tableDef);
			/// <summary>
			/// Queryable reference for the audiochannels field.
			/// </summary>
			public static readonly IntegerColumn AUDIOCHANNELS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.AUDIOCHANNELS, _tableDef);
			/// <summary>
			/// Queryable reference for the datemodified field.
			/// </summary>
			public static readonly DateTimeColumn DATEMODIFIED = DatabaseColumn.Create<DateTimeColumn>(ColumnNames.DATEMODIFIED, _tableDef);
			/// <summary>
			/// Queryable reference for the flags field.
			/// </summary>
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.FLAGS, _tableDef);
			/// <summary>
			/// Queryable reference for the cleanupstatus field.
			/// </summary>
			public static readonly IntegerColumn CLEANUPSTATUS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.CLEANUPSTATUS, _tableDef);
			/// <summary>
			/// Queryable reference for the revisionnum field.
			/// </summary>
			public static readonly IntegerColumn REVISIONNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.REVISIONNUM, _tableDef);
			/// <summary>
			/// Queryable reference for the videolength field.
			/// </summary>
			public static readonly IntegerColumn VIDEOLENGTH = DatabaseColumn.Create<IntegerColumn>(ColumnNames.VIDEOLENGTH, _tableDef);
			/// <summary>
			/// Reference for all columns of this table.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(
				MPMEDIAFILENUM,
				MPMEDIANUM,
				ITEMNUM,
				SEQNUM,
				STARTITEMPAGENUM,
				ENDITEMPAGENUM,
				MEDIAFORMAT,
				MPCONTENTTYPE,
				VIDEOBITRATEDEF,
				VIDEOWIDTH,
				VIDEOHEIGHT,
				AUDIOCODEC,
				AUDIOCODECLEVEL,
				AUDIOBITRATE,
				AUDIOBITSPERSAMPLE,
				AUDIOSAMPLESPERSEC,
				AUDIOCHANNELS,
				DATEMODIFIED,
				FLAGS,
				CLEANUPSTATUS,
				REVISIONNUM,
				VIDEOLENGTH
			);
		}
		/// <summary>
		/// These names must match the column names in the database. They are also the keys that
		/// Columns and initTableDef use to tie a property to its column.
		/// </summary>
		public static class ColumnNames
		{
			public const string MPMEDIAFILENUM = "mpmediafilenum";
			public const string MPMEDIANUM = "mpmedianum";
			public const string ITEMNUM = "itemnum";
			public const string SEQNUM = "seqnum";
			public const string STARTITEMPAGENUM = "startitempagenum";
			public const string ENDITEMPAGENUM = "enditempagenum";
			public const string MEDIAFORMAT = "mediaformat";
			public const string MPCONTENTTYPE = "mpcontenttype";
			public const string VIDEOBITRATEDEF = "videobitratedef";
			public const string VIDEOWIDTH = "videowidth";
			public const string VIDEOHEIGHT = "videoheight";
			public const string AUDIOCODEC = "audiocodec";
			public const string AUDIOCODECLEVEL = "audiocodeclevel";
			public const string AUDIOBITRATE = "audiobitrate";
			public const string AUDIOBITSPERSAMPLE = "audiobitspersample";
			public const string AUDIOSAMPLESPERSEC = "audiosamplespersec";
			public const string AUDIOCHANNELS = "audiochannels";
			public const string DATEMODIFIED = "datemodified";
			public const string FLAGS = "flags";
			public const string CLEANUPSTATUS = "cleanupstatus";
			public const string REVISIONNUM = "revisionnum";
			public const string VIDEOLENGTH = "videolength";
		}
		#endregion
		#region Column Initializing
		/// <summary>
		/// Each MapColumn call pairs a backing field, passed by reference, with its column, so a
		/// load writes straight into the field without going through the tracking setter. A column
		/// added to initTableDef also needs an entry here, or it is never read into the object.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction(objectMapper =>
			{
				objectMapper.MapColumn
				(
					ref _mpmediafilenum,
					Columns.MPMEDIAFILENUM
				);
				objectMapper.MapColumn
				(
					ref _mpmedianum,
					Columns.MPMEDIANUM
				);
				objectMapper.MapColumn
				(
					ref _itemnum,
					Columns.ITEMNUM
				);
				objectMapper.MapColumn
				(
					ref _seqnum,
					Columns.SEQNUM
				);
				objectMapper.MapColumn
				(
					ref _startitempagenum,
					Columns.STARTITEMPAGENUM
				);
				objectMapper.MapColumn
				(
					ref _enditempagenum,
					Columns.ENDITEMPAGENUM
				);
				objectMapper.MapColumn
				(
					ref _mediaformat,
					Columns.MEDIAFORMAT
				);
				objectMapper.MapColumn
				(
					ref _mpcontenttype,
					Columns.MPCONTENTTYPE
				);
				objectMapper.MapColumn
				(
					ref _videobitratedef,
					Columns.VIDEOBITRATEDEF
				);
				objectMapper.MapColumn
				(
					ref _videowidth,
					Columns.VIDEOWIDTH
				);
				objectMapper.MapColumn
				(
					ref _videoheight,
					Columns.VIDEOHEIGHT
				);
				objectMapper.MapColumn
				(
					ref _audiocodec,
					Columns.AUDIOCODEC
				);
				objectMapper.MapColumn
				(
					ref _audiocodeclevel,
					Columns.AUDIOCODECLEVEL
				);
				objectMapper.MapColumn
				(
					ref _audiobitrate,
					Columns.AUDIOBITRATE
				);
				objectMapper.MapColumn
				(
					ref _audiobitspersample,
					Columns.AUDIOBITSPERSAMPLE
				);
				objectMapper.MapColumn
				(
					ref _audiosamplespersec,
					Columns.AUDIOSAMPLESPERSEC
				);
				objectMapper.MapColumn
				(
					ref _audiochannels,
					Columns.AUDIOCHANNELS
				);
				objectMapper.MapColumn
				(
					ref _datemodified,
					Columns.DATEMODIFIED
				);
				objectMapper.MapColumn
				(
					ref _flags,
					Columns.FLAGS
				);
				objectMapper.MapColumn
				(
					ref _cleanupstatus,
					Columns.CLEANUPSTATUS
				);
				objectMapper.MapColumn
				(
					ref _revisionnum,
					Columns.REVISIONNUM
				);
				objectMapper.MapColumn
				(
					ref _videolength,
					Columns.VIDEOLENGTH
				);
			});
		}
		#endregion
		#region MaxnumKey Data
		/// <summary>
		/// Sets the MaxnumKey fields for this table.
		/// </summary>
		/// <param name="dataSourceName">
		/// The name of the data source used to update the MaxnumKey value.
		/// </param>
		public override void SetMaxnumKey(string dataSourceName)
		{
			// Zero means no key has been assigned yet. A nonzero value, whether set by the caller
			// or loaded from the row, is kept, so calling this again never draws a second key from
			// the counter.
			if (mpmediafilenum == 0)
			{
				// The key comes from the shared legacy counter for media files, not from an
				// identity column (IsIdentity is false below). Every insert of a new row therefore
				// needs this call before it is written.
				// Assigning through the property rather than the field lets change tracking see
				// the new key, so it is written with the row.
				mpmediafilenum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.MPMediaFileNum);
			}
		}

		/// <summary>
		/// False keeps this table on the standard path, where SetMaxnumKey supplies the primary
		/// key.
		/// </summary>
		public override bool UseNonStandardKeyGeneration => false;

		#endregion
		#region Table Definitions

		/// <summary>
		/// The definition is static and rebuilt from code when the type loads. It is not carried
		/// with a serialized instance.
		/// </summary>
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();
		internal static TableDefinition initTableDef()
		{
			// Only the primary key column gets a nonzero MaxNumKey. Every other column sets it to
			// 0, meaning no key counter is tied to that column.
			ColumnDefinition mpmediafilenum = new Meldanix.Data.ColumnDefinition(ColumnNames.MPMEDIAFILENUM, DataType.INTEGER);
			mpmediafilenum.Property = "_mpmediafilenum";
			mpmediafilenum.IsPrimary = true;
			// IsIdentity stays false because the database does not generate this value.
			// SetMaxnumKey supplies it instead.
			mpmediafilenum.IsIdentity = false;
			mpmediafilenum.MaxNumKey = 855;

			ColumnDefinition mpmedianum = new Meldanix.Data.ColumnDefinition(ColumnNames.MPMEDIANUM, DataType.INTEGER);
			mpmedianum.Property = "_mpmedianum";
			mpmedianum.IsPrimary = false;
			mpmedianum.IsIdentity = false;
			mpmedianum.MaxNumKey = 0;

			ColumnDefinition itemnum = new Meldanix.Data.ColumnDefinition(ColumnNames.ITEMNUM, DataType.INTEGER);
			itemnum.Property = "_itemnum";
			itemnum.IsPrimary = false;
			itemnum.IsIdentity = false;
			itemnum.MaxNumKey = 0;

			ColumnDefinition seqnum = new Meldanix.Data.ColumnDefinition(ColumnNames.SEQNUM, DataType.INTEGER);
			seqnum.Property = "_seqnum";
			seqnum.IsPrimary = false;
			seqnum.IsIdentity = false;
			seqnum.MaxNumKey = 0;

			ColumnDefinition startitempagenum = new Meldanix.Data.ColumnDefinition(ColumnNames.STARTITEMPAGENUM, DataType.INTEGER);
			startitempagenum.Property = "_startitempagenum";
			startitempagenum.IsPrimary = false;
			startitempagenum.IsIdentity = false;
			startitempagenum.MaxNumKey = 0;

			ColumnDefinition enditempagenum = new Meldanix.Data.ColumnDefinition(ColumnNames.ENDITEMPAGENUM, DataType.INTEGER);
			enditempagenum.Property = "_enditempagenum";
			enditempagenum.IsPrimary = false;
			enditempagenum.IsIdentity = false;
			enditempagenum.MaxNumKey = 0;

			ColumnDefinition mediaformat = new Meldanix.Data.ColumnDefinition(ColumnNames.MEDIAFORMAT, DataType.INTEGER);
			mediaformat.Property = "_mediaformat";
			mediaformat.IsPrimary = false;
			mediaformat.IsIdentity = false;
			mediaformat.MaxNumKey = 0;

			ColumnDefinition mpcontenttype = new Meldanix.Data.ColumnDefinition(ColumnNames.MPCONTENTTYPE, DataType.INTEGER);
			mpcontenttype.Property = "_mpcontenttype";
			mpcontenttype.IsPrimary = false;
			mpcontenttype.IsIdentity = false;
			mpcontenttype.MaxNumKey = 0;

			ColumnDefinition videobitratedef = new Meldanix.Data.ColumnDefinition(ColumnNames.VIDEOBITRATEDEF, DataType.INTEGER);
			videobitratedef.Property = "_videobitratedef";
			videobitratedef.IsPrimary = false;
			videobitratedef.IsIdentity = false;
			videobitratedef.MaxNumKey = 0;

			ColumnDefinition videowidth = new Meldanix.Data.ColumnDefinition(ColumnNames.VIDEOWIDTH, DataType.INTEGER);
			videowidth.Property = "_videowidth";
			videowidth.IsPrimary = false;
			videowidth.IsIdentity = false;
			videowidth.MaxNumKey = 0;

			ColumnDefinition videoheight = new Meldanix.Data.ColumnDefinition(ColumnNames.VIDEOHEIGHT, DataType.INTEGER);
			videoheight.Property = "_videoheight";
			videoheight.IsPrimary = false;
			videoheight.IsIdentity = false;
			videoheight.MaxNumKey = 0;

			ColumnDefinition audiocodec = new Meldanix.Data.ColumnDefinition(ColumnNames.AUDIOCODEC, DataType.INTEGER);
			audiocodec.Property = "_audiocodec";
			audiocodec.IsPrimary = false;
			audiocodec.IsIdentity = false;
			audiocodec.MaxNumKey = 0;

			ColumnDefinition audiocodeclevel = new Meldanix.Data.ColumnDefinition(ColumnNames.AUDIOCODECLEVEL, DataType.INTEGER);
			audiocodeclevel.Property = "_audiocodeclevel";
			audiocodeclevel.IsPrimary = false;
			audiocodeclevel.IsIdentity = false;
			audiocodeclevel.MaxNumKey = 0;

			ColumnDefinition audiobitrate = new Meldanix.Data.ColumnDefinition(ColumnNames.AUDIOBITRATE, DataType.INTEGER);
			audiobitrate.Property = "_audiobitrate";
			audiobitrate.IsPrimary = false;
			audiobitrate.IsIdentity = false;
			audiobitrate.MaxNumKey = 0;

			ColumnDefinition audiobitspersample = new Meldanix.Data.ColumnDefinition(ColumnNames.AUDIOBITSPERSAMPLE, DataType.INTEGER);
			audiobitspersample.Property = "_audiobitspersample";
			audiobitspersample.IsPrimary = false;
			audiobitspersample.IsIdentity = false;
			audiobitspersample.MaxNumKey = 0;

			ColumnDefinition audiosamplespersec = new Meldanix.Data.ColumnDefinition(ColumnNames.AUDIOSAMPLESPERSEC, DataType.INTEGER);
			audiosamplespersec.Property = "_audiosamplespersec";
			audiosamplespersec.IsPrimary = false;
			audiosamplespersec.IsIdentity = false;
			audiosamplespersec.MaxNumKey = 0;

			ColumnDefinition audiochannels = new Meldanix.Data.ColumnDefinition(ColumnNames.AUDIOCHANNELS, DataType.INTEGER);
			audiochannels.Property = "_audiochannels";
			audiochannels.IsPrimary = false;
			audiochannels.IsIdentity = false;
			audiochannels.MaxNumKey = 0;

			// This is the only date-valued column here. Every other column is stored as INTEGER to
			// match its long field.
			ColumnDefinition datemodified = new Meldanix.Data.ColumnDefinition(ColumnNames.DATEMODIFIED, DataType.DATETIME);
			datemodified.Property = "_datemodified";
			datemodified.IsPrimary = false;
			datemodified.IsIdentity = false;
			datemodified.MaxNumKey = 0;

			ColumnDefinition flags = new Meldanix.Data.ColumnDefinition(ColumnNames.FLAGS, DataType.INTEGER);
			flags.Property = "_flags";
			flags.IsPrimary = false;
			flags.IsIdentity = false;
			flags.MaxNumKey = 0;

			ColumnDefinition cleanupstatus = new Meldanix.Data.ColumnDefinition(ColumnNames.CLEANUPSTATUS, DataType.INTEGER);
			cleanupstatus.Property = "_cleanupstatus";
			cleanupstatus.IsPrimary = false;
			cleanupstatus.IsIdentity = false;
			cleanupstatus.MaxNumKey = 0;

			ColumnDefinition revisionnum = new Meldanix.Data.ColumnDefinition(ColumnNames.REVISIONNUM, DataType.INTEGER);
			revisionnum.Property = "_revisionnum";
			revisionnum.IsPrimary = false;
			revisionnum.IsIdentity = false;
			revisionnum.MaxNumKey = 0;

			ColumnDefinition videolength = new Meldanix.Data.ColumnDefinition(ColumnNames.VIDEOLENGTH, DataType.INTEGER);
			videolength.Property = "_videolength";
			videolength.IsPrimary = false;
			videolength.IsIdentity = false;
			videolength.MaxNumKey = 0;

			// This is a unique index on the primary key, so a duplicate mpmediafilenum is rejected
			// when inserted.
			IndexDefinition mpmediafile1 = new Meldanix.Data.IndexDefinition("mpmediafile1", new Meldanix.Data.ColumnDefinition[] { mpmediafilenum }, DbSpace.INTERNAL);
			mpmediafile1.IsUnique = true;

			// The other three indexes are not unique. Many media files may share the same
			// mpmedianum, cleanupstatus or itemnum, and lookups by those values use these indexes.
			IndexDefinition mpmediafile2 = new Meldanix.Data.IndexDefinition("mpmediafile2", new Meldanix.Data.ColumnDefinition[] { mpmedianum }, DbSpace.INTERNAL);

			IndexDefinition mpmediafile3 = new Meldanix.Data.IndexDefinition("mpmediafile3", new Meldanix.Data.ColumnDefinition[] { cleanupstatus }, DbSpace.INTERNAL);

			IndexDefinition mpmediafile4 = new Meldanix.Data.IndexDefinition("mpmediafile4", new Meldanix.Data.ColumnDefinition[] { itemnum }, DbSpace.INTERNAL);

			// The column order here matches the field order and the order of Columns.All.
			TableDefinition tableDefinition = new Meldanix.Data.TableDefinition
			(nameof(mpmediafile), new Meldanix.Data.ColumnDefinition[] {
				mpmediafilenum,
				mpmedianum,
				itemnum,
				seqnum,
				startitempagenum,
				enditempagenum,
				mediaformat,
				mpcontenttype,
				videobitratedef,
				videowidth,
				videoheight,
				audiocodec,
				audiocodeclevel,
				audiobitrate,
				audiobitspersample,
				audiosamplespersec,
				audiochannels,
				datemodified,
				flags,
				cleanupstatus,
				revisionnum,
				videolength
				},
			new Meldanix.Data.IndexDefinition[] {
				mpmediafile1,
				mpmediafile2,
				mpmediafile3,
				mpmediafile4
				},
			DbSpace.INTERNAL, typeof(mpmediafile), "dranerel");
			// The table and all its indexes sit in the INTERNAL storage area.
			return tableDefinition;
		}
		#endregion
		#region Constructors
		/// <summary>
		/// Default constructor
		/// </summary>
		public mpmediafile() : base()
		{
		}
		#endregion
	}
}

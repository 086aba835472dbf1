using Meldanix.Data;
using FenteLor;
using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.DatabaseFlags;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;

namespace Meldanix.Workflow.Tasks.Actions.CreateNote
{
	/// <summary>
	/// Task configuration for a Create Note task.
	/// </summary>
	public class TaskConfiguration : TaskConfigurationBase
	{
		#region Private Fields
		private bool _isNoteFromProp;
		private string _notePropertyName;
		private long _noteType;
		private string _noteContent;
		private long _noteLocationHorz;
		private long _noteLocationVert;
		private long _noteSizeWidth;
		private long _noteSizeHeight;
		private NotePageOptionEnum _notePageOption;
		private long _notePageNum;
		private bool _displayForInput;
		private bool _allowUserToCancel;
		#endregion

		#region Public Properties
		/// <summary>
		/// True if the note type should come from a property value at run time; false if it is based off the note type number or ID.
		/// </summary>
		public bool IsNoteFromProp
		{
			get { return _isNoteFromProp; }
			set { SetField(ref _isNoteFromProp, value); }
		}

		/// <summary>
		/// The name of the property that contains the note type number, if any.
		/// </summary>
		public string NotePropertyName
		{
			get { return _notePropertyName; }
			set { SetField(ref _notePropertyName, value); }
		}

		/// <summary>
		/// The Note Type ID, if any.
		/// </summary>
		public long NoteType
		{
			get { return _noteType; }
			set { SetField(ref _noteType, value); }
		}

		/// <summary>
		/// The note content.
		/// </summary>
		public string NoteContent
		{
			get { return _noteContent; }
			set { SetField(ref _noteContent, value); }
		}

		/// <summary>
		/// The location of the horizontal position of the top-left corner of the note with respect to a default (0, 0) position.
		/// </summary>
		public long NoteLocationHorz
		{
			get { return _noteLocationHorz; }
			set { SetField(ref _noteLocationHorz, value); }
		}

		/// <summary>
		/// The location of the vertical position of the top-left corner of the note with respect to a default (0, 0) position.
		/// </summary>
		public long NoteLocationVert
		{
			get { return _noteLocationVert; }
			set { SetField(ref _noteLocationVert, value); }
		}

		/// <summary>
		/// The width of the note on screen.
		/// </summary>
		public long NoteSizeWidth
		{
			get { return _noteSizeWidth; }
			set { SetField(ref _noteSizeWidth, value); }
		}

		/// <summary>
		/// The height of the note on screen.
		/// </summary>
		public long NoteSizeHeight
		{
			get { return _noteSizeHeight; }
			set { SetField(ref _noteSizeHeight, value); }
		}

		/// <summary>
		/// The page number of the note, used if the Note Page Option is <see cref="NotePageOptionEnum.SpecifiedPage"/>.
		/// </summary>
		public long NotePageNum
		{
			get { return _notePageNum; }
			set { SetField(ref _notePageNum, value); }
		}

		/// <summary>
		/// The selected note page number option.
		/// </summary>
		public NotePageOptionEnum NotePageOption
		{
			get { return _notePageOption; }
			set { SetField(ref _notePageOption, value); }
		}

		/// <summary>
		/// True if task should display note even if no note content is provided from process.
		/// </summary>
		public bool DisplayForInput
		{
			get { return _displayForInput; }
			set { SetField(ref _displayForInput, value); }
		}

		/// <summary>
		/// True if user should be able to cancel out of task, configuration setting will be stored in the database flags: <see cref="ActionFlags.InheritKeywords"/>.
		/// </summary>
		public bool AllowUserToCancel
		{
			get { return _allowUserToCancel; }
			set { SetField(ref _allowUserToCancel, value); }
		}
		#endregion

		#region Protected Methods
		/// <inheritdoc/>
		protected override void ReadOverride( ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationReader reader )
		{
			Guard.VerifyArgumentNotNull( reader, nameof( reader ) );

			ITaskTypeConfigurationInternalReader intReader = GetReaderAs<ITaskTypeConfigurationInternalReader>( reader );

			// The note type number lives in its own database column rather than in the key/value
			// settings; a stored value of zero or less leaves NoteType at its current value.
			long noteType = intReader.ReadColumn<long>( action.Columns.NOTETYPENUM );

			if( noteType > 0 )
			{
				NoteType = noteType;
			}

			// The presence of a "PropertyName" entry is the only signal for IsNoteFromProp on
			// read, because WriteOverride writes that entry only when IsNoteFromProp is true.
			if( reader.TryGetValue( "PropertyName", out string notePropertyName ) )
			{
				IsNoteFromProp = true;
				NotePropertyName = notePropertyName;
			}
			else
			{
				IsNoteFromProp = false;
			}

			// Both flags come from one FLAGS column; AllowUserToCancel is carried by the
			// InheritKeywords bit, so that bit's meaning here differs from its name.
			long flags = intReader.ReadColumn<long>( action.Columns.FLAGS );
			DisplayForInput = flags.IsFlagSet( ActionFlags.DisplayForInput );
			AllowUserToCancel = flags.IsFlagSet( ActionFlags.InheritKeywords );

			if( reader.TryGetValue( "NoteText", out string noteContent ) )
			{
				// A present but null "NoteText" entry is normalized to an empty string; an absent
				// entry leaves NoteContent unchanged.
				NoteContent = noteContent ?? string.Empty;
			}

			if( reader.TryGetValue( "NoteLocationHorizontal", out long noteLocationHorz ) )
			{
				NoteLocationHorz = noteLocationHorz;
			}

			if( reader.TryGetValue( "NoteLocationVertical", out long noteLocationVert ) )
			{
				NoteLocationVert = noteLocationVert;
			}

			if( reader.TryGetValue( "NoteSizeWidth", out long noteSizeWidth ) )
			{
				NoteSizeWidth = noteSizeWidth;
			}

			if( reader.TryGetValue( "NoteSizeHeight", out long noteSizeHeight ) )
			{
				NoteSizeHeight = noteSizeHeight;
			}

			// The stored number is cast without a range check, so a value outside the enum members
			// yields an unnamed NotePageOptionEnum value.
			if( reader.TryGetValue( "NotePageOption", out long notePageOption ) )
			{
				NotePageOption = (NotePageOptionEnum)notePageOption;
			}

			// NotePageNum is only written when the option is SpecifiedPage, so for other options
			// this entry is usually absent and the property keeps its prior value.
			if( reader.TryGetValue( "NotePageNum", out long notePageNum ) )
			{
				NotePageNum = notePageNum;
			}
		}

		/// <inheritdoc/>
		protected override void WriteOverride( ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationWriter writer )
		{
			Guard.VerifyArgumentNotNull( writer, nameof( writer ) );

			ITaskTypeConfigurationInternalWriter intWriter = GetWriterAs<ITaskTypeConfigurationInternalWriter>( writer );

			// NoteType is written even when the note comes from a property, so a previously chosen
			// type number stays in the column.
			intWriter.WriteColumn( action.Columns.NOTETYPENUM, NoteType );

			if( IsNoteFromProp )
			{
				writer.Set( "PropertyName", NotePropertyName ?? string.Empty );
			}

			string noteContent = NoteContent ?? string.Empty;

			// Bare line feeds are widened to CRLF before storage, e.g. "a\nb" becomes "a\r\nb".
			// Existing "\r\n" pairs are kept as they are.
			if( !string.IsNullOrEmpty( noteContent ) )
			{
				noteContent = noteContent.Replace( "\r\n", "\n" ).Replace( "\n", "\r\n" );
			}

			writer.Set( "NoteText", noteContent );
			writer.Set( "NoteLocationHorizontal", NoteLocationHorz );
			writer.Set( "NoteLocationVertical", NoteLocationVert );
			writer.Set( "NoteSizeWidth", NoteSizeWidth );
			writer.Set( "NoteSizeHeight", NoteSizeHeight );
			writer.Set( "NotePageOption", (long)NotePageOption );

			// The page number is meaningful only for SpecifiedPage, so it is omitted otherwise;
			// ReadOverride tolerates its absence.
			if( NotePageOption == NotePageOptionEnum.SpecifiedPage )
			{
				writer.Set( "NotePageNum", NotePageNum );
			}

			// Building the flags from zero clears any bit not managed here, so other bits
			// previously stored in the FLAGS column are not preserved.
			long flags = 0;
			flags = flags.SetFlag( ActionFlags.DisplayForInput, DisplayForInput );
			flags = flags.SetFlag( ActionFlags.InheritKeywords, AllowUserToCancel );

			intWriter.WriteColumn( action.Columns.FLAGS, flags );
		}

		/// <inheritdoc/>
		protected override void ConvertFromStudioTaskConfigurationOverride( ITaskConfigurationSerializationContext ctx, ITaskConfiguration configuration )
		{
			Guard.VerifyArgumentNotNull( configuration, nameof( configuration ) );

			if( configuration.TryGetValue( TaskConfigurationConstants.IsNoteFromProp, out bool isNoteFromProp ) )
			{
				IsNoteFromProp = isNoteFromProp;
			}

			// isNoteFromProp is false when the key is missing, so the NoteType branch runs in that
			// case while the IsNoteFromProp property keeps its previous value.
			if( isNoteFromProp )
			{
				if ( configuration.TryGetValue( TaskConfigurationConstants.NotePropertyName, out string notePropertyName ) )
				{
					NotePropertyName = notePropertyName;
				}
			}
			else
			{
				if( configuration.TryGetValue( TaskConfigurationConstants.NoteType, out IItemID noteType ) )
				{
					// Only the numeric ID is kept from the design tool's item reference.
					NoteType = noteType.ID;
				}
			}

			if( configuration.TryGetValue( TaskConfigurationConstants.NoteContent, out string noteContent ) )
			{
				NoteContent = noteContent;
			}
			else
			{
				// A missing content key clears NoteContent, unlike the other keys, which leave
				// their property untouched when absent.
				NoteContent = string.Empty;
			}

			if( configuration.TryGetValue( TaskConfigurationConstants.NoteLocationHorz, out long noteLocationHorz ) )
			{
				NoteLocationHorz = noteLocationHorz;
			}

			if( configuration.TryGetValue( TaskConfigurationConstants.NoteLocationVert, out long noteLocationVert ) )
			{
				NoteLocationVert = noteLocationVert;
			}

			if( configuration.TryGetValue( TaskConfigurationConstants.NoteSizeWidth, out long noteSizeWidth ) )
			{
				NoteSizeWidth = noteSizeWidth;
			}

			if( configuration.TryGetValue( TaskConfigurationConstants.NoteSizeHeight, out long noteSizeHeight ) )
			{
				NoteSizeHeight = noteSizeHeight;
			}

			if( configuration.TryGetValue( TaskConfigurationConstants.NotePageOption, out long notePageOption ) )
			{
				NotePageOption = (NotePageOptionEnum)notePageOption;
			}

			if( configuration.TryGetValue( TaskConfigurationConstants.NotePageNum, out long notePageNum ) )
			{
				NotePageNum = notePageNum;
			}

			// Flags arrive as one packed value under the "Flags" key, using the same bit mapping
			// as the FLAGS database column.
			if( configuration.TryGetValue( TaskConfigurationConstants.Flags, out long flags ) )
			{
				DisplayForInput = flags.IsFlagSet( ActionFlags.DisplayForInput );
				AllowUserToCancel = flags.IsFlagSet( ActionFlags.InheritKeywords );
			}
		}

		/// <inheritdoc/>
		protected override void ConvertToStudioTaskConfigurationOverride( ITaskConfigurationSerializationContext ctx, ITaskConfiguration configuration )
		{
			Guard.VerifyArgumentNotNull( ctx, nameof(ctx) );
			Guard.VerifyArgumentNotNull( configuration, nameof( configuration ) );
			configuration.Set( TaskConfigurationConstants.IsNoteFromProp, IsNoteFromProp );
			if( IsNoteFromProp )
			{
				configuration.Set( TaskConfigurationConstants.NotePropertyName, NotePropertyName ?? string.Empty );
			}
			else
			{
				// The design tool receives the note type as a typed item reference rather than a
				// raw number; it is built through ctx, which is why ctx must not be null.
				configuration.Set( TaskConfigurationConstants.NoteType, ctx.ItemID.Create( IDType.NoteType, NoteType ) );
			}

			configuration.Set( TaskConfigurationConstants.NoteContent, NoteContent ?? string.Empty );
			configuration.Set( TaskConfigurationConstants.NoteLocationHorz, NoteLocationHorz );
			configuration.Set( TaskConfigurationConstants.NoteLocationVert, NoteLocationVert );
			configuration.Set( TaskConfigurationConstants.NoteSizeWidth, NoteSizeWidth );
			configuration.Set( TaskConfigurationConstants.NoteSizeHeight, NoteSizeHeight );
			configuration.Set( TaskConfigurationConstants.NotePageOption, (long)NotePageOption );
			// Unlike WriteOverride, the page number is always sent to the design tool, whatever
			// the page option.
			configuration.Set( TaskConfigurationConstants.NotePageNum, NotePageNum );

			long flags = 0;
			flags = flags.SetFlag( ActionFlags.DisplayForInput, DisplayForInput );
			flags = flags.SetFlag( ActionFlags.InheritKeywords, AllowUserToCancel );
			// The flags key is taken from the FLAGS column name, not from
			// TaskConfigurationConstants.Flags, so the two keys must match for ConvertFromStudio
			// to find the value.
			configuration.Set( (string)(DatabaseColumn)action.Columns.FLAGS, flags );
		}
		#endregion

		#region Private Members
		/// <summary>
		/// Key names exchanged with the design tool; renaming one breaks round-tripping of existing
		/// designs.
		/// </summary>
		private static class TaskConfigurationConstants
		{
			public const string IsNoteFromProp = "IsNoteFromProp";
			public const string NotePropertyName = "NotePropertyName";
			public const string NoteType = "NoteType";
			public const string NoteContent = "NoteContent";
			public const string NoteLocationHorz = "NoteLocationHorz";
			public const string NoteLocationVert = "NoteLocationVert";
			public const string NoteSizeWidth = "NoteSizeWidth";
			public const string NoteSizeHeight = "NoteSizeHeight";
			public const string NotePageOption = "NotePageOption";
			public const string NotePageNum = "NotePageNum";
			public const string Flags = "Flags";
			public const string DisplayForInput = "DisplayForInput";
			public const string AllowUserToCancel = "AllowUserToCancel";
		}
		#endregion

		/// <summary>
		/// The options for the page that the note can be placed on.
		/// </summary>
		public enum NotePageOptionEnum : long
		{
			/// <summary>
			/// Note displayed on first page of work item.
			/// </summary>
			FirstPage = 0,

			/// <summary>
			/// Note displayed on first non-blank page of work item.
			/// </summary>
			FirstNonBlankPage = 1,

			/// <summary>
			/// Note displayed on the current page in the Work Item that is displayed in the Document Viewer at the time that the Work Item is returned to the user’s queue.
			/// </summary>
			CurrentPage = 2,

			/// <summary>
			/// Note displayed on last page of work item.
			/// </summary>
			LastPage = 3,

			/// <summary>
			/// User prompted for static page on which to display note.
			/// </summary>
			Prompt = 4,

			/// <summary>
			/// Note displayed on the specified page.
			/// </summary>
			SpecifiedPage = 5,
			First = FirstPage,
			FirstNonBlank = FirstNonBlankPage,
			Current = CurrentPage,
			Last = LastPage,
			PromptUser = Prompt,
			PageNumber = SpecifiedPage,
			PageDefinedInKeyword = SpecifiedPage
		}
	}
}

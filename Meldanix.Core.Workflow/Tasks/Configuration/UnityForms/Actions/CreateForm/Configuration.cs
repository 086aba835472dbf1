using Meldanix.Common;
using Meldanix.Workflow;
using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.Tasks;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.Core.Workflow.Tasks.Configuration.UnityForms.Actions.CreateForm
{
	/// <summary>
	/// Provides a set of properties to inform Application Server how to execute the Create Form action.
	/// </summary>
	public class Configuration : TaskConfigurationBase
	{
		internal const string FLAGSPROPERTYNAME = "Flags";
		internal const string FORMIDACTIONPROPERTYNAME = "UnityFormID";
		internal const string SELECTEDKEYWORDTYPESPROPERTYNAME = "UnityFormSelectedKeytypes";
		internal const string DOCHANDLEPROPERTYNAME = "DocHandleProperty";
		internal const string LANGUAGEID = "LanguageID";

		private ITaskConfiguration _taskConfiguration;
		private CreateFormWithKeywordCollection _createFormWithKeywords;
		private bool _allowDiscardAndCancel = false;
		private bool _allowDiscardAndContinue = false;
		private bool _displayForInput = false;
		private bool _fillDocumentHandleKeyword = false;
		/// <summary>
		/// Zero means no form is selected; WriteOverride then omits the form property.
		/// </summary>
		private long _formID = 0;
		private bool _inheritCommonKeywords = false;
		private bool _inheritSelectCommonKeywords = false;
		private bool _copyDocHandleToProperty = false;
		private string _docHandlePropertyName = null;
		private string _languageID;
		/// <summary>
		/// Starts empty rather than null so callers can enumerate it before a read.
		/// </summary>
		private IEnumerable<long> _selectKeywordTypesForInheriting = Enumerable.Empty<long>();

		/// <summary>
		/// Determines whether the user should be allowed to discard data and cancel execution on the form.
		/// </summary>
		public bool AllowDiscardAndCancel
		{
			get { return _allowDiscardAndCancel; }
			set { SetField(ref _allowDiscardAndCancel, value); }
		}

		/// <summary>
		/// Determines whether the user should be allowed to discard data and continue execution on the form.
		/// </summary>
		public bool AllowDiscardAndContinue
		{
			get { return _allowDiscardAndContinue; }
			set { SetField(ref _allowDiscardAndContinue, value); }
		}

		/// <summary>
		/// Determines whether the form should display UI for the user.
		/// </summary>
		public bool DisplayForInput
		{
			get { return _displayForInput; }
			set { SetField(ref _displayForInput, value); }
		}

		/// <summary>
		/// Determines whether the document handle keyword should be filled on the generated document.
		/// </summary>
		public bool FillDocumentHandleKeyword
		{
			get { return _fillDocumentHandleKeyword; }
			set { SetField(ref _fillDocumentHandleKeyword, value); }
		}

		/// <summary>
		/// Gets or sets the FormID from Schema.Form table to use for document creation.
		/// </summary>
		public long FormID
		{
			get { return _formID; }
			set { SetField(ref _formID, value); }
		}

		/// <summary>
		/// Determines whether to inherit common keywords from the source document.
		/// </summary>
		private bool InheritCommonKeywords
		{
			get { return _inheritCommonKeywords; }
			set { SetField(ref _inheritCommonKeywords, value); }
		}

		/// <summary>
		/// Determines the type of keyword inheritance the action should perform.
		/// </summary>
		public InheritKeywordsAction InheritKeywordsAction
		{
			// InheritSelected counts only when InheritKeywords is set: both flags give Selected,
			// InheritKeywords alone gives All, and InheritSelected alone gives None.
			get
			{
				if (!InheritCommonKeywords)
				{
					return InheritKeywordsAction.None;
				}
				if (InheritSelectCommonKeywords)
				{
					return InheritKeywordsAction.Selected;
				}
				return InheritKeywordsAction.All;
			}
		}

		/// <summary>
		/// Determines whether to inherit selected keywords from the source document.
		/// </summary>
		private bool InheritSelectCommonKeywords
		{
			get { return _inheritSelectCommonKeywords; }
			set { SetField(ref _inheritSelectCommonKeywords, value); }
		}

		/// <summary>
		/// Gets or sets whether create form task should copy the newly created document
		/// handle to the property value specified in the DocHandlePropertyName property
		/// </summary>
		public bool CopyDocHandleToProperty
		{
			get { return _copyDocHandleToProperty; }
			set { SetField(ref _copyDocHandleToProperty, value); }
		}

		/// <summary>
		/// Gets or sets the property name where the document handle that was produced
		/// will be placed when CopyDocHandleToProperty is true.
		/// </summary>
		public string DocHandlePropertyName
		{
			get { return _docHandlePropertyName; }
			set { SetField(ref _docHandlePropertyName, value); }
		}

		/// <summary>
		/// Gets or sets the list of keyword types to inherit from the source document.
		/// </summary>
		public IEnumerable<long> SelectKeywordTypesForInheriting
		{
			get { return _selectKeywordTypesForInheriting; }
			set { SetField(ref _selectKeywordTypesForInheriting, value); }
		}

		/// <summary>
		/// Gets the set of mapped keyword configuration. Unity Forms will then map the
		/// result of a document that was created into the keywords defined by TargetKeywordTypeID
		/// and the value defined.
		/// </summary>
		public IEnumerable<CreateFormKeywordInfo> CreateFormWithKeywords
		{
			get { return _createFormWithKeywords; }
		}

		/// <summary>
		/// Gets or sets the Language ID of the Form. Blank value will cause
		/// the form to display in app server Windows Language.
		/// </summary>
		public string LanguageID
		{
			get { return _languageID; }
			set { SetField(ref _languageID, value); }
		}

		/// <inheritdoc cref="TaskConfigurationBase" />
		protected override void ReadOverride(ITaskConfigurationSerializationContext ctx,
			ITaskTypeConfigurationReader reader)
		{
			Guard.VerifyArgumentNotNull(reader, nameof(reader));

			// The raw task configuration is needed because the keyword collection reads and writes
			// its properties directly instead of through this reader.
			ITaskTypeConfigurationInternalReader castReader = GetReaderAs<ITaskTypeConfigurationInternalReader>(reader);

			_taskConfiguration = castReader.ReadAsTaskConfiguration();

			long flags;
			// If the flags property is absent, flags keeps its default of zero, so every option
			// reads as false.
			reader.TryGetValue(FLAGSPROPERTYNAME, out flags);

			AllowDiscardAndCancel = FlagUtility.IsFlagSet(flags, CreateFormActionFlags.AllowDiscardAndCancel);
			AllowDiscardAndContinue = FlagUtility.IsFlagSet(flags, CreateFormActionFlags.AllowDiscardAndContinue);
			DisplayForInput = FlagUtility.IsFlagSet(flags, CreateFormActionFlags.DisplayForInput);
			FillDocumentHandleKeyword = FlagUtility.IsFlagSet(flags, CreateFormActionFlags.FillDocumentHandle);
			InheritCommonKeywords = FlagUtility.IsFlagSet(flags, CreateFormActionFlags.InheritKeywords);
			InheritSelectCommonKeywords = FlagUtility.IsFlagSet(flags, CreateFormActionFlags.InheritSelected);
			CopyDocHandleToProperty = FlagUtility.IsFlagSet(flags, CreateFormActionFlags.CopyDocHandleToProperty);

			IItemID formID;
			if (reader.TryGetValue(FORMIDACTIONPROPERTYNAME, out formID))
			{
				// Assigned to the field so the form ID is not passed through SetField while
				// reading.
				_formID = formID.ID;
			}

			string docHandleProperty;
			if (reader.TryGetValue(DOCHANDLEPROPERTYNAME, out docHandleProperty))
			{
				DocHandlePropertyName = docHandleProperty;
			}

			IItemID[] keywordIDs;
			if (reader.TryGetValue(SELECTEDKEYWORDTYPESPROPERTYNAME, out keywordIDs))
			{
				// Deferred LINQ query; it is evaluated each time the property is enumerated.
				SelectKeywordTypesForInheriting = keywordIDs.Select(o => o.ID);
			}

			string languageID;
			if (reader.TryGetValue(LANGUAGEID, out languageID))
			{
				LanguageID = languageID;
			}

			// Built after the reader has been cast because the collection loads its values from
			// _taskConfiguration.
			_createFormWithKeywords = new CreateFormWithKeywordCollection(_taskConfiguration);
		}

		/// <inheritdoc cref="TaskConfigurationBase" />
		protected override void WriteOverride(ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationWriter writer)
		{
			Guard.VerifyArgumentNotNull(writer, nameof(writer));

			// Every flag is rebuilt from the properties, so bits not mapped here are not kept from
			// the value that was read.
			long flags = 0L;

			flags = FlagUtility.SetFlag(flags, CreateFormActionFlags.AllowDiscardAndCancel, AllowDiscardAndCancel);
			flags = FlagUtility.SetFlag(flags, CreateFormActionFlags.AllowDiscardAndContinue, AllowDiscardAndContinue);
			flags = FlagUtility.SetFlag(flags, CreateFormActionFlags.DisplayForInput, DisplayForInput);
			flags = FlagUtility.SetFlag(flags, CreateFormActionFlags.FillDocumentHandle, FillDocumentHandleKeyword);
			flags = FlagUtility.SetFlag(flags, CreateFormActionFlags.InheritKeywords, InheritCommonKeywords);
			flags = FlagUtility.SetFlag(flags, CreateFormActionFlags.InheritSelected, InheritSelectCommonKeywords);
			flags = FlagUtility.SetFlag(flags, CreateFormActionFlags.CopyDocHandleToProperty, CopyDocHandleToProperty);

			writer.Set(FLAGSPROPERTYNAME, flags);

			if (FormID != 0)
			{
				writer.Set(FORMIDACTIONPROPERTYNAME, IDType.WorkflowForm, FormID);
			}

			if (!String.IsNullOrWhiteSpace(DocHandlePropertyName))
			{
				writer.Set(DOCHANDLEPROPERTYNAME, DocHandlePropertyName);
			}

			// Always written, even when empty, so a cleared selection replaces the stored list.
			writer.Set(SELECTEDKEYWORDTYPESPROPERTYNAME, IDType.KeywordType, SelectKeywordTypesForInheriting);

			if (!String.IsNullOrWhiteSpace(LanguageID))
			{
				writer.Set(LANGUAGEID, LanguageID);
			}

			// Null when nothing has been read yet; in that case no keyword properties are written.
			_createFormWithKeywords?.Write(writer);
		}
	}
}

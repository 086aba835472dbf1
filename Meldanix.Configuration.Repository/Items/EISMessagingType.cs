using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.Xml.Xsl;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.OnBaseStudio;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Repository.Items;
using Meldanix.Common.Core.Repository.Services;
using Meldanix.Configuration.Repository.Commands;
using Meldanix.Configuration.Repository.Commands.EISMessaging;
using Meldanix.Configuration.Repository.Events;
using Meldanix.Configuration.Repository.Items.Helpers;
using Meldanix.Configuration.Repository.Items.Interfaces;
using Meldanix.Localization;
using FenteLor;
using Meldanix.Types;
using Newtonsoft.Json;

namespace Meldanix.Configuration.Repository.Items
{
	[RepositoryItem(RepositoryItemType.EISMsgType)]
	[RepositoryItemScopedTo(RepositoryItemType.EISMessagingProject)]
	[RepositoryItemDataObjectFor(typeof(eismbmsgtype), nameof(eismbmsgtype.eisgwoperationnum), RepositoryItemType.EISGWOperation)]
	public class EISMessagingType : RepositoryItem<eismbmsgtype>, IEISMessagingProjectScope, IUserGroupAccess, IXMLConfigRepositoryItem
	{
		/// <summary>
		/// Upper bound, in bytes, for an imported XSD or XSLT file: 1024000 * 10 = 10,240,000.
		/// readBlob rejects any file longer than this before reading it.
		/// </summary>
		public const long MAXBLOBSIZE = 1024000 * 10;
		/// <summary>
		/// These pending-content fields stay null until a file is imported. A delete, a reset or a
		/// successful save sets them back to null, so null means "no unsaved content" for that
		/// slot.
		/// </summary>
		private string _newXsdData = null;
		private string _newXsltData = null;
		private string _newReplyXsdData = null;
		private string _newReplyXsltData = null;
		private string _newRawReplyXsdData = null;

		/// <summary>
		/// Binding event arguments
		/// </summary>
		public class BindingEventArgs : RepositoryItemBindingEventArgs
		{
			public static readonly PropertyChangedEventArgs MessageTypeCanonicalName = PropertyHelper.CreateEventArg<EISGWOperation, string>(o => o.CanonicalName);
			public static readonly PropertyChangedEventArgs MessageTypeCode = PropertyHelper.CreateEventArg<EISMessagingType, string>(o => o.MessageTypeCode);
			public static readonly PropertyChangedEventArgs MessageFormat = PropertyHelper.CreateEventArg<EISMessagingType, long>(o => o.MessageFormat);
			public static readonly PropertyChangedEventArgs MessageTypeFlagValue = PropertyHelper.CreateEventArg<EISMessagingType, long>(o => o.MessagingTypeFlagValue);
			public static readonly PropertyChangedEventArgs OnPublishScriptID = PropertyHelper.CreateEventArg<EISMessagingType, ItemID>(o => o.OnPublishScriptID);
			public static readonly PropertyChangedEventArgs OnPublishPostTransformScriptID = PropertyHelper.CreateEventArg<EISMessagingType, ItemID>(o => o.OnPublishPostTransformScriptID);
			public static readonly PropertyChangedEventArgs OnResponseScriptID = PropertyHelper.CreateEventArg<EISMessagingType, ItemID>(o => o.OnResponseScriptID);
			public static readonly PropertyChangedEventArgs OnResponsePostTransformScriptID = PropertyHelper.CreateEventArg<EISMessagingType, ItemID>(o => o.OnResponsePostTransformScriptID);
			public static readonly PropertyChangedEventArgs ResponsesMsgItemTypeID = PropertyHelper.CreateEventArg<EISMessagingType, ItemID>(o => o.ResponsesMsgItemTypeID);
			public static readonly PropertyChangedEventArgs XSDNameValue = PropertyHelper.CreateEventArg<EISMessagingType, string>(o => o.XsdName);
			public static readonly PropertyChangedEventArgs XSLTNameValue = PropertyHelper.CreateEventArg<EISMessagingType, string>(o => o.XsltName);
			public static readonly PropertyChangedEventArgs ReplyXSDNameValue = PropertyHelper.CreateEventArg<EISMessagingType, string>(o => o.ReplyXsdName);
			public static readonly PropertyChangedEventArgs ReplyXSLTNameValue = PropertyHelper.CreateEventArg<EISMessagingType, string>(o => o.ReplyXsltName);
			public static readonly PropertyChangedEventArgs RawReplyXSDNameValue = PropertyHelper.CreateEventArg<EISMessagingType, string>(o => o.RawReplyXsdName);
		}

		[Obsolete("You must use RepositoryItemFactory.CreateAsync to create this item", true)]
		public EISMessagingType(Repository repository, RepositoryItemType itemType, RepositoryItemData itemData)
				: base(repository, itemType, itemData, eismbmsgtype.Columns.EISMSGTYPENUM, eismbmsgtype.Columns.MESSAGETYPECODE)
		{
		}

		/// <summary>
		/// The DB* names record what is stored in the database. The UI can then tell a saved file
		/// from an unsaved selection. OnRepositorySavedOverrideAsync refreshes these values after
		/// every save.
		/// </summary>
		protected internal override Task InitializeAsync(CancellationToken cancellation)
		{
			// NB: Used so we can determine what's in the DB vs. what's actually selected in the client
			DBXsdName = dataObject.xsdname;
			DBXsltName = dataObject.xsltname;
			DBReplyXsdName = dataObject.replyxsdname;
			DBReplyXsltName = dataObject.replyxsltname;
			DBRawReplyXsdName = dataObject.rawreplyxsdname;

			return base.InitializeAsync(cancellation);
		}

		/// <summary>
		/// Gets or sets the name of the Web Operation
		/// </summary>
		public string MessageTypeCanonicalName
		{
			get { return this.EISMessagingOperation.CanonicalName; }
			set
			{
				SetDataObjectProperty(this.EISMessagingOperation.CanonicalName, value, StringComparison.CurrentCulture, v =>
																															{
																															this.EISMessagingOperation.CanonicalName = v;
																															}, BindingEventArgs.MessageTypeCanonicalName);
			}
		}

		/// <summary>
		/// Gets or sets the code of the Web operation.
		/// </summary>
		public string MessageTypeCode
		{
			get => dataObject.messagetypecode;
			set => SetDataObjectProperty(dataObject.messagetypecode, value, StringComparison.CurrentCulture, v => dataObject.messagetypecode = v, BindingEventArgs.MessageTypeCode);
		}

		/// <summary>
		/// Gets or sets the message format
		/// </summary>
		public long MessageFormat
		{
			get => dataObject.formattype;
			set
			{
				// The explicit equality check skips SetDataObjectProperty when the format is
				// unchanged, so no change is recorded for an identical value.
				if (MessageFormat != value)
					SetDataObjectProperty(dataObject.formattype, value, v => dataObject.formattype = v, BindingEventArgs.MessageFormat);
			}
		}

		/// <summary>
		/// Gets if the DeActivate All flag is set or not. 
		/// </summary>
		public bool IsDeactivateSet
		{
			get
			{
				return dataObject.flags.IsFlagSet(EISMessageTypeFlags.Mt_DeactivateAll);
			}
		}
		/// <summary>
		/// Gets or sets the Message Type Flags
		/// </summary>
		public long MessagingTypeFlagValue
		{
			get => dataObject.flags;
			set
			{
				SetDataObjectProperty(dataObject.flags, value, v => dataObject.flags = v, BindingEventArgs.MessageTypeFlagValue);
				// IsDeactivateSet is derived from the flags, so its binding must be refreshed
				// whenever the flags change.
				OnPropertyChanged(nameof(IsDeactivateSet));
			}
		}

		/// <summary>
		/// Gets or sets the XSD file name
		/// </summary>
		public string XsdName
		{
			get => dataObject.xsdname;
			set
			{
				//allow clearing
				SetDataObjectProperty(dataObject.xsdname, value, StringComparison.CurrentCulture, v => dataObject.xsdname = v, BindingEventArgs.XSDNameValue);
				// This raises a second notification for XsdName after SetDataObjectProperty has
				// run; the other name setters don't do this.
				OnPropertyChanged(nameof(XsdName));
			}
		}

		/// <summary>
		/// NB: For UI purposes. If the XSD name in the db is different than the one in the UI then we need to diff
		/// </summary>
		public string DBXsdName { get; private set; }

		/// <summary>
		/// Gets the XSD ID
		/// </summary>
		public long XsdID => dataObject.xsdblobnum;

		/// <summary>
		/// Gets or sets the XSLT file name
		/// </summary>
		public string XsltName
		{
			get => dataObject.xsltname;
			set
			{
				//allow clearing
				SetDataObjectProperty(dataObject.xsltname, value, StringComparison.CurrentCulture, v => dataObject.xsltname = v, BindingEventArgs.XSLTNameValue);
			}
		}

		/// <summary>
		/// NB: For UI purposes. If the XSLT name in the db is different than the one in the UI then we need to diff
		/// </summary>
		public string DBXsltName { get; private set; }

		/// <summary>
		/// Gets the XSLT ID
		/// </summary>
		public long XsltID => dataObject.xsltblobnum;

		/// <summary>
		/// Gets or sets the reply XSD file name
		/// </summary>
		public string ReplyXsdName
		{
			get => dataObject.replyxsdname;
			set
			{
				//allow clearing
				SetDataObjectProperty(dataObject.replyxsdname, value, StringComparison.CurrentCulture, v => dataObject.replyxsdname = v, BindingEventArgs.ReplyXSDNameValue);
			}
		}

		/// <summary>
		/// Gets or sets the reply XSLT file name
		/// </summary>
		public string ReplyXsltName
		{
			get => dataObject.replyxsltname;
			set
			{
				//allow clearing
				SetDataObjectProperty(dataObject.replyxsltname, value, StringComparison.CurrentCulture, v => dataObject.replyxsltname = v, BindingEventArgs.ReplyXSLTNameValue);
			}
		}

		/// <summary>
		/// Gets or sets the Raw reply XSD file name
		/// </summary>
		public string RawReplyXsdName
		{
			get => dataObject.rawreplyxsdname;
			set
			{
				//allow clearing
				SetDataObjectProperty(dataObject.rawreplyxsdname, value, StringComparison.CurrentCulture, v => dataObject.rawreplyxsdname = v, BindingEventArgs.RawReplyXSDNameValue);
			}
		}

		/// <summary>
		/// NB: For UI purposes. Compared value of Reply XSD name in DB vs the selected Reply XSD name
		/// </summary>
		public string DBReplyXsdName { get; private set; }

		/// <summary>
		/// NB: For UI purposes. Compared value of Reply XSLT name in DB vs the selected Reply XSLT name
		/// </summary>
		public string DBReplyXsltName { get; private set; }

		/// <summary>
		/// NB: For UI purpose. COmpared value of Raw Reply XSD name in the DB vs the selected Raw Reply XSD name
		/// </summary>
		public string DBRawReplyXsdName { get; private set; }
		/// <summary>
		/// Gets the reply XSD ID
		/// </summary>
		public long ReplyXsdID => dataObject.replyxsdblobnum;
		/// <summary>
		/// Gets the Raw reply XSD ID
		/// </summary>
		public long RawReplyXsdID => dataObject.rawreplyxsdblobnum;
		/// <summary>
		/// Gets the reply XSLT ID
		/// </summary>
		public long ReplyXsltID => dataObject.replyxsltblobnum;

		/// <summary>
		/// NB: for UI purposes. This is the new XSD selection that hasn't been saved to the DB yet.
		/// </summary>
		public string PendingXsdData => _newXsdData;
		/// <summary>
		/// NB: for UI purposes. This is the new XSLT selection that hasn't been saved to the DB yet.
		/// </summary>
		public string PendingXsltData => _newXsltData;
		/// <summary>
		/// NB: for UI purposes. This is the new reply XSD selection that hasn't been saved to the DB yet.
		/// </summary>
		public string PendingReplyXsdData => _newReplyXsdData;
		/// <summary>
		/// NB: for UI purposes. This is the new reply XSLT selection that hasn't been saved to the DB yet.
		/// </summary>
		public string PendingReplyXsltData => _newReplyXsltData;
		/// <summary>
		/// NB: for UI purposes.This is the new Raw reply XSD selection that hasn't been saved to the DB yet.
		/// </summary>
		public string PendingRawReplyXsdData => _newRawReplyXsdData;

		/// <summary>
		/// NB: for UI purposes; indicates that the associated XSD is flagged for deletion
		/// </summary>
		public bool IsDeleteXSDSet { get; set; }
		/// <summary>
		/// NB: for UI purposes; indicates that the associated XSLT is flagged for deletion
		/// </summary>
		public bool IsDeleteXSLTSet { get; set; }
		/// <summary>
		/// NB: for UI purpose; indictates that the associated Reply XSD is flagged for deletion
		/// </summary>
		public bool IsDeleteReplyXSDSet { get; set; }
		/// <summary>
		/// NB: for UI purpose. indicates that the associated Reply XSLT is flagged for deletion
		/// </summary>
		public bool IsDeleteReplyXSLTSet { get; set; }
		/// <summary>
		/// NB: for UI purpose. indicates that the associated raw reply XSD is flagged for deletion
		/// </summary>
		public bool IsDeleteRawReplyXSDSet { get; set; }

		/// <summary>
		/// Gets or sets the Script that will run on publish of a message
		/// </summary>
		public ItemID OnPublishScriptID
		{
			get => GetDataObjectPropertyAsItemID(RepositoryItemType.Script, dataObject.onpublishscriptid);
			set
			{
				//Sets Script on publish value
				SetDataObjectProperty(dataObject.onpublishscriptid, value, v => dataObject.onpublishscriptid = v, BindingEventArgs.OnPublishScriptID);
			}
		}

		/// <summary>
		/// Gets or sets the Script After Transform that will run on publish of a message
		/// </summary>
		public ItemID OnPublishPostTransformScriptID
		{
			get => GetDataObjectPropertyAsItemID(RepositoryItemType.Script, dataObject.onpblshpostxfrmscriptid);
			set
			{
				SetDataObjectProperty(dataObject.onpblshpostxfrmscriptid, value, v => dataObject.onpblshpostxfrmscriptid = v, BindingEventArgs.OnPublishPostTransformScriptID);
			}
		}

		/// <summary>
		/// Gets or sets the Script that will run on Response of a message
		/// </summary>
		public ItemID OnResponseScriptID
		{
			get => GetDataObjectPropertyAsItemID(RepositoryItemType.Script, dataObject.onresponsescriptid);
			set
			{
				SetDataObjectProperty(dataObject.onresponsescriptid, value, v => dataObject.onresponsescriptid = v, BindingEventArgs.OnResponseScriptID);
			}
		}

		/// <summary>
		/// Gets or sets the Script After Transform that will run on Respone of a message
		/// </summary>
		public ItemID OnResponsePostTransformScriptID
		{
			get => GetDataObjectPropertyAsItemID(RepositoryItemType.Script, dataObject.onrspnspostxfrmscriptid);
			set
			{
				SetDataObjectProperty(dataObject.onrspnspostxfrmscriptid, value, v => dataObject.onrspnspostxfrmscriptid = v, BindingEventArgs.OnResponsePostTransformScriptID);
			}
		}

		/// <summary>
		/// Gets or sets the mapping information - the message type referenced for mapping to/from LOB system 
		/// </summary>
		public long MappingReplyID
		{
			// A reply XSD is used only when a reply XSLT also exists. The raw reply XSD is used
			// only when neither a reply XSD nor a reply XSLT is stored. When only a reply XSLT
			// exists, or only a reply XSD exists, the result is 0. This getter also respects the
			// pending delete flags, which MappingReplyName and MappingLabel do not check, so the
			// three can disagree while a delete is unsaved.
			get
			{
				// if the reply XSD && reply XSLT are populated, use that.
				if (ReplyXsdID != 0L && ReplyXsltID != 0L && !IsDeleteReplyXSDSet)
				{
					return ReplyXsdID;
				}

				// else if the Raw XSD is populated use it (as long as the Reply XSLT is not)
				if (RawReplyXsdID != 0L && ReplyXsltID == 0 && ReplyXsdID == 0 && !IsDeleteRawReplyXSDSet)
				{
					return RawReplyXsdID;
				}

				// else, return 0
				return 0L;
			}
		}

		/// <summary>
		/// Gets or sets the mapping information - the name of the reference to/from LOB system 
		/// </summary>
		public string MappingReplyName
		{
			// Same precedence as MappingReplyID, but without the delete-flag checks. It returns
			// the in-memory name, which may already be cleared by a pending delete.
			get
			{
				// if the reply XSD && reply XSLT are populated, use that.
				if (ReplyXsdID != 0L && ReplyXsltID != 0L)
				{
					return ReplyXsdName;
				}

				// else if the Raw XSD is populated use it (as long as the Reply XSLT is not)
				if (RawReplyXsdID != 0L && ReplyXsltID == 0 && ReplyXsdID == 0)
				{
					return RawReplyXsdName;
				}

				// else return String.Empty
				return String.Empty;
			}
		}

		/// <summary>
		/// Gets or sets the mapping information - the label to describe the item 
		/// </summary>
		public string MappingLabel
		{
			get
			{
				// if the reply XSD && reply XSLT are populated, use that.
				if (ReplyXsdID != 0L && ReplyXsltID != 0L)
				{
					return Strings.GetString("STR_RC_TRANSFORMED_XSD");
				}

				// else if the Raw XSD is populated use it (as long as the Reply XSLT is not)
				if (RawReplyXsdID != 0L && ReplyXsltID == 0 && ReplyXsdID == 0)
				{
					return Strings.GetString("STR_RC_LOBXSD");
				}

				// else return String.Empty
				return String.Empty;
			}
		}

		/// <summary>
		/// Gets or sets the Response Transformation State.
		/// </summary>
		public TransformationState ResponseTransformationState { get; set; }

		/// <summary>
		/// Gets or sets the Response transformation type
		/// </summary>
		public ItemID ResponsesMsgItemTypeID
		{
			get => GetDataObjectPropertyAsItemID(RepositoryItemType.EISMessagingFormatType, dataObject.rspnsesmsgitemtypenum);
			set
			{
				SetDataObjectProperty(dataObject.rspnsesmsgitemtypenum, value, v => dataObject.rspnsesmsgitemtypenum = v, BindingEventArgs.ResponsesMsgItemTypeID);
			}
		}

		/// <summary>
		/// Deletes all mappings asynchronously.
		/// </summary>
		/// <returns></returns>
		public async Task<bool> DeleteAllMappingsAsync(CancellationToken cancellation)
		{
			// Mappings blocks on the asynchronous query. Each mapping is then deleted in sequence
			// through its own repository command. The method always returns true; any failure
			// comes out as an exception.
			foreach (EISMsgTypeMapping map in Mappings)
				await DeleteMappingAsync(map, cancellation);
			return true;
		}

		/// <summary>
		/// Delete Mapping Asynchronously
		/// </summary>
		/// <param name="map"></param>
		/// <param name="cancellation"></param>
		/// <returns></returns>
		public async Task<bool> DeleteMappingAsync(EISMsgTypeMapping map, CancellationToken cancellation)
		{
			DeleteEISMsgTypeMappingCommand mappingCommand = new DeleteEISMsgTypeMappingCommand(map);
			//Delete the mapping asynchrously
			await Repository.ExecuteCommandAsync(mappingCommand, cancellation).ConfigureAwait(false); ;
			return true;
		}

		/// <summary>
		/// Sets the XSD file
		/// NB: This function is intended for UI so I can determine the chap to display w/o having to go back
		///     to the db.
		/// </summary>
		/// <param name="filename">The file name of the XSD</param>
		/// <returns>The root element of the XSD</returns>
		public string SetXsdFileName(string filename)
		{
			string content = readBlob(filename, true);
			string name = string.Empty;

			// The file is parsed only after readBlob has passed the size check. The pending
			// content is stored only after parsing succeeds, so a schema that fails to parse or
			// has multiple roots never replaces the earlier pending data.
			parseXsdDoc(filename, out name);
			_newXsdData = content;
			//That is done to make sure that ProhibitedXsltEventRule will always pick both XSD and XSLT for testing, from any random import/edit.
			XsdName = String.IsNullOrEmpty(name) ? " " : string.Empty;
			XsdName = name;
			return XsdName;
		}

		/// <summary>
		/// Sets the XSLT file
		/// NB: This function is intended for UI so I can determine the chap to display w/o having to go back
		///     to the db.
		/// </summary>
		/// <param name="filename">The file name of the XSLT</param>
		/// <returns>The file name of the XSLT</returns>
		public string SetXsltFileName(string filename)
		{
			string content = readBlob(filename, true);
			XmlDocument xmlDoc = new XmlDocument();
			xmlDoc.SecureLoadXml(content);
			string name = string.Empty;

			// The XSLT is compiled from the file path, not from xmlDoc. SecureLoadXml above
			// therefore only checks that the text loads as XML. Like the XSD setters,
			// _newXsltData is assigned only after compilation succeeds, so a failed import
			// leaves the earlier pending content in place.
			parseXsltDoc(xmlDoc, filename, out name);
			_newXsltData = content;

			//That is done to make sure that ProhibitedXsltEventRule will always pick both XSD and XSLT for testing, from any random import/edit.
			XsltName = String.IsNullOrEmpty(name) ? " " : string.Empty;
			XsltName = name;
			return XsltName;
		}

		/// <summary>
		/// Sets the Reply XSD file
		/// NB: This function is intended for UI so I can determine the chap to display w/o having to go back
		///     to the db.
		/// </summary>
		/// <param name="filename">The file name of the XSD</param>
		/// <returns>The root element of the XSD</returns>
		public string SetReplyXsdFileName(string filename)
		{
			string content = readBlob(filename, true);
			string name = String.Empty;

			parseXsdDoc(filename, out name);
			_newReplyXsdData = content;

			//Set name as blank or value
			ReplyXsdName = String.IsNullOrEmpty(name) ? " " : string.Empty;
			ReplyXsdName = name;

			return ReplyXsdName;
		}

		/// <summary>
		/// Sets the Raw Reply XSD file
		/// NB: This function is intended for UI so I can determine the chap to display w/o having to go back
		///     to the db.
		/// </summary>
		/// <param name="filename">The file name of the XSD</param>
		/// <returns>The root element of the XSD</returns>
		public string SetRawReplyXsdFileName(string filename)
		{
			string content = readBlob(filename, true);
			string name = String.Empty;

			parseXsdDoc(filename, out name);
			_newRawReplyXsdData = content;

			//Set name as blank or value
			RawReplyXsdName = String.IsNullOrEmpty(name) ? " " : string.Empty;
			RawReplyXsdName = name;

			return RawReplyXsdName;
		}

		/// <summary>
		/// Sets the Reply XSLT file
		/// NB: This function is intended for UI so I can determine the chap to display w/o having to go back
		///     to the db.
		/// </summary>
		/// <param name="filename">The file name of the XSLT</param>
		/// <returns>The file name of the XSLT</returns>
		public string SetReplyXsltFileName(string filename)
		{
			string content = readBlob(filename, true);
			XmlDocument xmlDoc = new XmlDocument();
			xmlDoc.SecureLoadXml(content);
			string name = string.Empty;

			// Pending content is assigned only after the stylesheet compiles. A failed import
			// leaves the earlier reply XSLT selection in place.
			parseXsltDoc(xmlDoc, filename, out name);
			_newReplyXsltData = content;
			//Set name as blank or value
			ReplyXsltName = String.IsNullOrEmpty(name) ? " " : string.Empty;
			ReplyXsltName = name;

			return ReplyXsltName;
		}

		/// <summary>
		/// Indicates that the currently-selected XSD file should be removed
		/// NB: This function is intended for UI when removing a file from the UI
		/// </summary>
		/// <returns>Just for validation purposes, returns the now-blank XSD name</returns>
		public string DeleteXsdFile()
		{
			// Setting the name to empty and raising the delete flag marks the stored file for
			// removal. The blob ID still points at the stored file until the item is saved. The
			// flag is cleared only in OnRepositorySavedOverrideAsync.
			_newXsdData = null;

			XsdName = string.Empty; // Reset set our in-memory name (this'll let us do validations)
			IsDeleteXSDSet = true;

			return XsdName;
		}

		/// <summary>
		/// Indicate that the currently-selected XSLT file should be removed
		/// NB: This function is intended for UI when removing a file from the UI
		/// </summary>
		/// <returns>Just for validation purposes, returns the now-blank XSLT name</returns>
		public string DeleteXsltFile()
		{
			_newXsltData = null;

			XsltName = string.Empty; // Reset out in-memory name (this'll let us do validations)

			IsDeleteXSLTSet = true;
			return XsltName;
		}

		/// <summary>
		/// Indicates that the currently-selected Reply XSD file should be removed
		/// NB: This function is intended for UI when removing a file from the UI
		/// </summary>
		/// <returns>Just for validation purposes, returns the now-blank XSD name</returns>
		public string DeleteReplyXsdFile()
		{
			_newReplyXsdData = null;

			ReplyXsdName = string.Empty; // Reset set our in-memory name (this'll let us do validations)
			IsDeleteReplyXSDSet = true;

			return ReplyXsdName;
		}

		/// <summary>
		/// Indicates that the currently-selected Raw Reply XSD file should be removed
		/// NB: This function is intended for UI when removing a file from the UI
		/// </summary>
		/// <returns>Just for validation purposes, returns the now-blank XSD name</returns>
		public string DeleteRawReplyXsdFile()
		{
			_newRawReplyXsdData = null;

			RawReplyXsdName = string.Empty; // Reset set our in-memory name (this'll let us do validations)
			IsDeleteRawReplyXSDSet = true;

			return RawReplyXsdName;
		}

		/// <summary>
		/// Indicate that the currently-selected Reply XSLT file should be removed
		/// NB: This function is intended for UI when removing a file from the UI
		/// </summary>
		/// <returns>Just for validation purposes, returns the now-blank XSLT name</returns>
		public string DeleteReplyXsltFile()
		{
			_newReplyXsltData = null;

			ReplyXsltName = string.Empty; // Reset out in-memory name (this'll let us do validations)

			IsDeleteReplyXSLTSet = true;
			return ReplyXsltName;
		}

		/// <summary>
		/// Reverts the currently-selected XSD to what is in the DB, if anything
		/// NB: This function is intended for UI when importing a file and then we cancel the import
		/// </summary>
		/// <returns>The previously-store XSD name</returns>
		public string ResetXsdFile()
		{
			// This restores the name that was last saved and drops any unsaved content. It does
			// not clear IsDeleteXSDSet, so a delete followed by a reset still keeps the delete
			// flag.
			_newXsdData = null;
			XsdName = DBXsdName; //that we need to reset because of ProhibitXsltEventRule, pointing at blank XSD which still point at XSD in blob

			return XsdName;
		}

		/// <summary>
		/// Reverts the currently-selected XSLT to what is in the DB, if anything
		/// NB: This function is intended for UI when importing a file and then we cancel the import
		/// </summary>
		/// <returns>The previously-stored XSLT name</returns>
		public string ResetXsltFile()
		{
			_newXsltData = null;
			XsltName = DBXsltName; //that we need to reset because of ProhibitXsltEventRule, pointing at blank XSD which still point at XSD in blob

			return XsltName;
		}

		/// <summary>
		/// Reverts the currently-selected Reply XSD to what is in the DB, if anything
		/// NB: This function is intended for UI when importing a file and then we cancel the import
		/// </summary>
		/// <returns>The previously-store XSD name</returns>
		public string ResetReplyXsdFile()
		{
			_newReplyXsdData = null;
			ReplyXsdName = DBReplyXsdName; //that we need to reset because of ProhibitXsltEventRule, pointing at blank XSD which still point at XSD in blob

			return ReplyXsdName;
		}

		/// <summary>
		/// Reverts the currently-selected Reply XSLT to what is in the DB, if anything
		/// NB: This function is intended for UI when importing a file and then we cancel the import
		/// </summary>
		/// <returns>The previously-stored XSLT name</returns>
		public string ResetReplyXsltFile()
		{
			_newReplyXsltData = null;
			ReplyXsltName = DBReplyXsltName; //that we need to reset because of ProhibitXsltEventRule, pointing at blank XSD which still point at XSD in blob

			return ReplyXsltName;
		}

		/// <summary>
		/// Reverts the currently-selected Raw Reply XSD to what is in the DB, if anything
		/// NB: This function is intended for UI when importing a file and then we cancel the import
		/// </summary>
		/// <returns>The previously-store XSD name</returns>
		public string ResetRawReplyXsdFile()
		{
			_newRawReplyXsdData = null;
			RawReplyXsdName = DBRawReplyXsdName; //that we need to reset because of ProhibitXsltEventRule, pointing at blank XSD which still point at XSD in blob

			return RawReplyXsdName;
		}

		/// <summary>
		/// Gets the repository items related to this message type by the given relationship.
		/// </summary>
		/// <param name="relationshipType">The relationship type.</param>
		/// <param name="cancellation">The cancellation token.</param>
		/// <returns>The mappings for the mapping relationship; otherwise an empty list.</returns>
		public override async Task<IEnumerable<IRepositoryItem>> GetRelatedRepositoryItemsAsync(RepositoryItemRelationshipType relationshipType, CancellationToken cancellation)
		{
			IEnumerable<IRepositoryItem> relatedItems = Enumerable.Empty<IRepositoryItem>();
			if (relationshipType == RepositoryItemRelationshipType.EISMsgTypeMapping)
			{
				relatedItems = await GetMappingsAsync(cancellation);
			}
			return relatedItems;
		}

		/// <summary>
		/// Reads the content of the file, rejecting files larger than MAXBLOBSIZE.
		/// </summary>
		/// <param name="filename">The file to read</param>
		/// <param name="bParseXsd">Not used</param>
		/// <returns>The file content</returns>
		private string readBlob(string filename, bool bParseXsd = false)
		{
			// FileInfo.Length is checked before the file is read, so an oversized file is never
			// loaded. A missing file makes Length throw FileNotFoundException. bParseXsd has no
			// effect here.
			FileInfo fileInfo = new FileInfo(filename);
			if (fileInfo.Length > MAXBLOBSIZE)
			{
				throw new ArgumentException("Invalid file size.");
			}
			return File.ReadAllText(filename);
		}

		/// <summary>
		/// Parses the XSD file and returns the qualified name of its root element.
		/// </summary>
		/// <param name="filename">The file name of the XSD</param>
		/// <param name="name">The root element as namespace#element</param>
		private void parseXsdDoc(string filename, out string name)
		{
			XmlSchemas schemas = new XmlSchemas();
			name = string.Empty;
			XmlReaderSettings settings = new XmlReaderSettings();
			settings.IgnoreComments = true;
			// DTDs are ignored and comments are skipped while the schema is read. Only a single
			// schema is loaded, and imports or includes are not resolved into the set.
			settings.DtdProcessing = DtdProcessing.Ignore;

			using (XmlReader reader = XmlReader.Create(filename, settings))
			{
				XmlSchema schema = XmlSchema.Read(reader, null);
				schemas.Add(schema);
			}

			XmlSchemaImporter importer = new XmlSchemaImporter(schemas);
			// A schema with more than one top-level element is rejected, so the root name is
			// unambiguous. A schema with no elements passes this check and the method returns an
			// empty name.
			if (schemas.Count > 1 || schemas.First().Elements.Count > 1)
			{
				throw new MultipleSchemaRootException("Attempted to parse Multiple-rooted Schema file");
			}

			foreach (XmlSchema schema in schemas)
			{
				foreach (XmlSchemaElement element in schema.Elements.Values)
				{
					// Only a non-abstract element is used. If the single element is abstract, name
					// stays empty. The result has the form namespace#element, for example
					// "urn:a#Order".
					if (!element.IsAbstract)
					{
						XmlTypeMapping typeMapping = importer.ImportTypeMapping(element.QualifiedName);
						name = typeMapping.XsdTypeNamespace + "#" + typeMapping.XsdElementName;
						return;
					}
				}
				return;
			}
		}

		/// <summary>
		/// Validates the XSLT file by compiling it and returns its file name.
		/// </summary>
		/// <param name="xmlDoc">The loaded XSLT document</param>
		/// <param name="filename">The file name of the XSLT</param>
		/// <param name="name">The file name without its path</param>
		private void parseXsltDoc(XmlDocument xmlDoc, string filename, out string name)
		{
			XslCompiledTransform transform = new XslCompiledTransform();
			// Loading the stylesheet into XslCompiledTransform is used purely as validation: an
			// invalid stylesheet throws here. The stored name is the file name without its path,
			// not anything taken from the stylesheet.
			transform.Load(filename);
			FileInfo fileInfo = new FileInfo(filename);
			name = fileInfo.Name;
		}

		/// <summary>
		/// Gets all of the EISGWMessageTypes.
		/// </summary>
		/// <param name="cancellation">The cancellation token.</param>
		/// <returns>The retrieved repository item list of EISMessagingTypes.</returns>
		public static Task<RepositoryItemList<EISMessagingType>> GetAllMessageTypesAsync(
			Repository repository,
			CancellationToken cancellation)
		{
			return repository.GetAllItemsAsync<EISMessagingType>(RepositoryItemType.EISMsgType, cancellation);
		}

		/// <summary>
		/// Gets the EISMessaging project
		/// </summary>
		public EISMessagingProject EISMessagingProject
		{
			get
			{
				// This blocks on the asynchronous lookup every time the property is read, and
				// nothing is cached. In loops, prefer the async methods.
				return AsyncUtils.RunSynchronously(() => EISMessagingProject.FromIDAsync(Repository, EISMessagingProjectID, CancellationToken.None));
			}
		}
		/// <summary>
		/// Gets the EISMessaging Operation
		/// </summary>
		public EISMessagingOperation EISMessagingOperation
		{
			get
			{
				return AsyncUtils.RunSynchronously(() => EISMessagingOperation.FromIDAsync(Repository, EISGWOperationID, CancellationToken.None));
			}
		}

		/// <summary>
		/// Gets the EISGWWebOperation
		/// </summary>
		/// <returns></returns>
		public Task<EISMessagingOperation> GetEISMessagingOperationAsync(CancellationToken cancellation)
		{
			return EISMessagingOperation.FromIDAsync(Repository, EISGWOperationID, cancellation);
		}

		/// <summary>
		/// Gets the message type name 
		/// </summary>
		public string MessageTypeName
		{
			get
			{
				return EISMessagingOperation.EISGWWebOperationName;
			}
			set
			{
				EISMessagingOperation.EISGWWebOperationName = value;
			}
		}

		/// <summary>
		/// Gets the message type name async
		/// </summary>
		/// <returns></returns>
		public async Task<string> GetMessageTypeNameAsync(CancellationToken cancellation)
		{
			return (await GetEISMessagingOperationAsync(cancellation)).EISGWWebOperationName;
		}

		/// <summary>
		/// Does nothing; the name comes from the messaging operation.
		/// </summary>
		/// <param name="newName">The new name</param>
		protected override void SetName(string newName)
		{
		}

		/// <summary>
		/// Gets the ItemID for the MessagingProject 
		/// </summary>
		public ItemID EISMessagingProjectID
		{
			get
			{
				return GetDataObjectPropertyAsItemID(RepositoryItemType.EISMessagingProject, dataObject.eismsgprojectnum);
			}
		}

		/// <summary>
		/// Gets the ItemID for EISMessagingOperation
		/// </summary>
		public ItemID EISGWOperationID
		{
			get
			{
				return GetDataObjectPropertyAsItemID(RepositoryItemType.EISGWOperation, dataObject.eisgwoperationnum);
			}
		}

		/// <summary>
		/// Gets a EISMessagingType with the given ID
		/// </summary>
		/// <param name="repository">The repository to query against</param>
		/// <param name="id">ID of the object.</param>
		/// <param name="cancellation">The cancellation token.</param>
		/// <returns>A EISMessagingType if found; Null if not.</returns>
		public static Task<EISMessagingType> FromIDAsync(Repository repository, ItemID id, CancellationToken cancellation)
		{
			return repository.TryGetRepositoryItemAsync<EISMessagingType>(id, cancellation);
		}

		/// <summary>
		/// Get the EISMessagingType from repository
		/// </summary>
		/// <param name="repository"></param>
		/// <param name="name"></param>
		/// <returns></returns>
		public static EISMessagingType FromName(Repository repository, string name)
		{
			EISMessagingType item;
			if (repository.TryGetFirstItem<EISMessagingType>(name, RepositoryItemType.EISMsgType, out item))
			{
				return item;
			}
			return null;
		}


		/// <summary>
		/// Gets the message type Name 
		/// </summary>
		/// <returns></returns>
		public override Task<string> GetDisplayNameAsync()
		{
			return GetMessageTypeNameAsync(CancellationToken.None);
		}

		/// <summary>
		/// Gets the EISMessaging project display name
		/// </summary>
		public string DisplayParentName
		{
			get
			{
				return EISMessagingProject.DisplayName;
			}
		}

		/// <summary>
		/// Checks if the message type name already in use
		/// </summary>
		public bool IsMessageTypeNameInUse(String name)
		{
			// The name comparison ignores case and culture. Any descendant that is not an
			// EISMessagingType becomes null after the "as" cast, and reading MessageTypeName on it
			// would throw.
			var lst = EISMessagingProject.GetDecendants(RepositoryItemType.EISMsgType).Select(rp => rp as EISMessagingType).Where(msgtype => String.Equals(msgtype.MessageTypeName, name, StringComparison.InvariantCultureIgnoreCase));

			if (lst != null && lst.Any())
				return true;
			else
				return false;
		}

		#region Repository Creation Methods

		/// <summary>
		/// Creates a new instance of an EISMessagingType
		/// </summary>
		/// <param name="repository">The repository where this object will live</param>
		/// <param name="eisWebProject">The EIS Web Project this object will be bound to</param>
		/// <param name="operation">The EIS Web Operation this object will be bound to</param>
		/// <param name="messageTypeCode">The operation name this object will be bound to</param>
		/// <param name="msgFormat">The Message Format this object will support</param>
		/// <param name="cancellation"></param>
		/// <returns>The new item</returns>
		internal static async Task<EISMessagingType> CreateAsync(Repository repository, EISMessagingProject eisWebProject, EISMessagingOperation operation, string messageTypeCode, EISMessagingFormat msgFormat, CancellationToken cancellation)
		{
			// NB: we pass empty the 1st param because we can't get a database id here given we haven't inserted the DB object yet.
			RepositoryItemData itemData = new RepositoryItemData();

			// The ID is allocated before the database insert. The project and operation numbers
			// come from items that may not be saved yet; after a save,
			// OnRepositorySavedOverrideAsync refreshes the project number.
			eismbmsgtype dataObject = new eismbmsgtype
			{
				eismsgtypenum = repository.AllocateNewID(RepositoryItemType.EISMsgType),
				eisgwoperationnum = operation.ID.DatabaseID,
				eismsgprojectnum = eisWebProject.ID.DatabaseID,
				messagetypecode = messageTypeCode,
				formattype = (int)msgFormat,
			};
			// The format is written both as formattype and as a flag in flags, so both must be
			// kept in step when either one changes.
			dataObject.flags = dataObject.flags.SetFlag<EISMessagingFormat>(msgFormat, true);
			itemData.AddDataObject(dataObject, "");
			itemData.SetProperty("CanConfigure", true);

			var eisMessageType = await RepositoryItemFactory.CreateAsync<EISMessagingType>(repository, RepositoryItemType.EISMsgType, itemData, cancellation);

			// OnCreated runs before the item is added to the repository.
			eisMessageType.OnCreated();

			await repository.AddRepositoryItemAsync(eisMessageType);
			return eisMessageType;
		}
		#endregion
		

		#region EIS Web Operation Management

		/// <summary>
		/// Detaches the specified EIS Web operation
		/// </summary>
		/// <param name="eisGWWebOperation">The EIS web operation.</param>
		internal void DetachEISWebOperation(EISMessagingOperation eisGWWebOperation)
		{
			if (!Repository.RelationshipManager.RemoveChild(this, eisGWWebOperation, RelationshipKeys.EIS.MessagingType.MessagingOperation))
			{
				throw new Exception(string.Format("Web Service {0} does not contain the Web Operation {1}", Name, eisGWWebOperation.Name));
			}
			OnWebOperationDetached(eisGWWebOperation);
		}

		#endregion

		#region Deleting

		/// <summary>
		/// Deletes a EISMessagingType under a EISMessagingProject
		/// </summary>
		/// <param name="messagingType">The EISMessagingType to delete</param>
		internal static async Task DeleteAsync(EISMessagingType messagingType)
		{
			var repository = messagingType.Repository;
			var eisWebProject = messagingType.EISMessagingProject;
			// The item is detached from its project before it is removed from the repository. A
			// missing project only skips the detach step.
			if (eisWebProject != null)
				await eisWebProject.DetachEISMessageTypeAsync(messagingType);

			await repository.RemoveRepositoryItemAsync(messagingType);
		}

		#endregion

		#region Events

		/// <summary>
		/// Occurs when a EIS Web Operation is added to this message type
		/// </summary>
		public event EventHandler<WeboperationEventArgs> WeboperationAttached;

		/// <summary>
		/// Fire the WebOperationAdded event.
		/// </summary>
		/// <param name="eisGWWebOperation">The EIS web operation.</param>
		protected void OnWebOperationAttached(EISMessagingOperation eisGWWebOperation)
		{
			WeboperationAttached?.Invoke(this, new WeboperationEventArgs(eisGWWebOperation));
		}

		/// <summary>
		/// Occurs when a EIS web operation is removed from this project
		/// </summary>
		public event EventHandler<WeboperationEventArgs> WeboperationDetached;

		/// <summary>
		/// Fire the WebOperationRemoved event.
		/// </summary>
		/// <param name="eisGWWebOperation">The EIS web operation.</param>
		protected void OnWebOperationDetached(EISMessagingOperation eisGWWebOperation)
		{
			WeboperationDetached?.Invoke(this, new WeboperationEventArgs(eisGWWebOperation));
		}

		#endregion

		/// <summary>
		/// Determines whether this instance is orphaned.
		/// </summary>
		/// <returns>
		///   <c>true</c> if this instance is orphaned; otherwise, <c>false</c>.
		/// </returns>
		public bool IsOrphaned()
		{
			return !GetParents(RepositoryItemType.EISMessagingProject).Any();
		}

		/// <summary>
		/// Gets the scoped to asynchronous.
		/// </summary>
		/// <param name="cancellation">The cancellation.</param>
		/// <returns></returns>
		public Task<ScopedToIdList> GetScopedToAsync(CancellationToken cancellation)
		{
			if (EISMessagingProjectID == null || EISMessagingProjectID == ItemID.None)
				return Task.FromResult(ScopedToIdList.Empty);

			return Task.FromResult(new ScopedToIdList(EISMessagingProjectID));
		}

		/// <summary>
		/// Performs any follow-on logic after this repository item has been successfully
		/// saved in the repository. 
		/// </summary>
		/// <param name="postSaveCtx"></param>
		/// <returns></returns>
		protected async override Task OnRepositorySavedOverrideAsync(PostRepositorySaveContext postSaveCtx)
		{
			// make sure this is set to the correct ID in case it gets asked for again
			dataObject.eismsgprojectnum = await GetUpdatedDatabaseIDAsync(RepositoryItemType.EISMessagingProject, dataObject.eismsgprojectnum);

			//Re-initialize the state of the blob columns after save.
			_newXsdData = null;
			_newXsltData = null;
			_newReplyXsdData = null;
			_newReplyXsltData = null;
			_newRawReplyXsdData = null;

			DBXsdName = dataObject.xsdname;
			DBXsltName = dataObject.xsltname;
			DBReplyXsdName = dataObject.replyxsdname;
			DBReplyXsltName = dataObject.replyxsltname;
			DBRawReplyXsdName = dataObject.rawreplyxsdname;

			IsDeleteXSDSet = false;
			IsDeleteXSLTSet = false;
			IsDeleteReplyXSDSet = false;
			IsDeleteReplyXSLTSet = false;
			IsDeleteRawReplyXSDSet = false;
		}

		/// <summary>
		/// Allow additional functionalty after the repository item has been mod-ed
		/// </summary>
		/// <param name="changeType"></param>
		/// <param name="propertyName"></param>
		///<param name="cancellation"></param>
		/// <returns></returns>
		protected override Task OnModifiedOverrideAsync(ChangeType changeType, string propertyName, CancellationToken cancellation)
		{
			// Every property change is turned into an update command, so edits go through the
			// repository's command handling.
			return Repository.ExecuteCommandAsync(new UpdateEISMessagingTypeCommand(this), cancellation);
		}

		/// <summary>
		/// Value indicating if the repository item requires async processing to compute its name.
		/// </summary>
		public override bool NameRequiresAsync => true;

		public override async Task<string> GetNameAsync()
		{
			var op = await GetEISMessagingOperationAsync(CancellationToken.None);
			// A missing operation gives an empty name instead of throwing.
			if (op == null)
				return String.Empty;

			return await op.GetNameAsync();

		}

		/// <summary>
		/// Gets the user groups with access asynchronous.
		/// </summary>
		/// <param name="cancellation">The cancellation.</param>
		/// <returns></returns>
		public Task<IEnumerable<UserGroup>> GetUserGroupsWithAccessAsync(CancellationToken cancellation)
		{
			return Repository.RelationshipManager.GetChildrenAsync<UserGroup>(this, RelationshipKeys.EIS.MessagingType.UserGroup, cancellation);
		}

		/// <summary>
		/// Mapping information - the message type referenced for mapping to/from LOB system 
		/// </summary>
		public IEnumerable<EISMsgTypeMapping> Mappings => AsyncUtils.RunSynchronously(() => GetMappingsAsync(CancellationToken.None));

		public async Task<IEnumerable<RepositoryItem>> GetAllRepositoryItemOfThisType()
		{
			return await GetAllMessageTypesAsync(Repository, CancellationToken.None);
		}

		/// <summary>
		/// Gets the Script Mappings.
		/// </summary>
		/// <returns></returns>
		public Task<IEnumerable<EISMsgTypeMapping>> GetMappingsAsync(CancellationToken cancellation)
		{
			return Repository.RelationshipManager.GetChildrenAsync<EISMsgTypeMapping>(this, RelationshipKeys.EIS.MessagingType.MsgTypeMapping, cancellation);
		}

		/// <summary>
		/// Attach a Message Mapping
		/// </summary>
		/// <param name="mapping"></param>
		public async Task AttachMappingAsync(EISMsgTypeMapping mapping)
		{
			// The mapping must already point to this message type. The check compares references,
			// so a different instance of the same item fails.
			if (await mapping.GetEISMessagingTypeAsync(CancellationToken.None) != this)
				throw new Exception(String.Format("Mapping {0} does not reference the Message Type {1}", mapping.Name, Name));

			// TryAddChildAsync returns false when the relationship already exists; that case is
			// reported as a duplicate.
			if (!await Repository.RelationshipManager.TryAddChildAsync(this, mapping, RelationshipKeys.EIS.MessagingType.MsgTypeMapping, CancellationToken.None))
			{
				throw new Exception(String.Format("Duplicate Mapping {0} cannot be inserted under the Message Type {1}", mapping.Name, Name));
			}
			OnMappingAttached(mapping);
		}

		/// <summary>
		/// Detach a mapping
		/// </summary>
		/// <param name="mapping"></param>
		public void DetachMapping(EISMsgTypeMapping mapping)
		{ 
			if (!Repository.RelationshipManager.RemoveChild(this, mapping, RelationshipKeys.EIS.MessagingType.MsgTypeMapping))
			{
				throw new ArgumentException(String.Format("Mapping {0} not found in the Message Type {1}", mapping.Name, Name));
			}
			OnMappingDetached(mapping);
		}

		/// <summary>
		/// Mapping Attached
		/// </summary>
		public event EventHandler<RepositoryItemEventArgs<EISMsgTypeMapping>> MappingAttached;
		protected void OnMappingAttached(EISMsgTypeMapping mapping)
		{
			MappingAttached?.Invoke(this, new RepositoryItemEventArgs<EISMsgTypeMapping>(mapping));
		}

		/// <summary>
		/// Mapping detached
		/// </summary>
		public event EventHandler<RepositoryItemEventArgs<EISMsgTypeMapping>> MappingDetached;
		protected void OnMappingDetached(EISMsgTypeMapping mapping)
		{
			MappingDetached?.Invoke(this, new RepositoryItemEventArgs<EISMsgTypeMapping>(mapping));
		}

		/// <summary>
		/// Attaches Usergroup
		/// </summary>
		/// <param name="userGroup"></param>
		/// <returns></returns>
		public async Task AttachUserGroupAsync(UserGroup userGroup)
		{
			// A user group from another repository cannot be linked.
			if (Repository != userGroup.Repository)
			{
				throw new ArgumentException(Strings.GetString("STR_RC_ATTACH_USER_REPOSITORY_WARNING", userGroup.Name, Name));
			}

			if (!await Repository.RelationshipManager.TryAddChildAsync(this, userGroup, RelationshipKeys.EIS.MessagingType.UserGroup, CancellationToken.None))
			{
				throw new ArgumentException(Strings.GetString("STR_RC_ATTACH_USER_WARNING", Name, userGroup.Name));
			}
			OnUserGroupAttached(userGroup);
		}

		/// <summary>
		/// Detaches the usergroup.
		/// </summary>
		/// <param name="userGroup">The user group.</param>
		/// <returns></returns>
		public async Task DetachUserGroupAsync(UserGroup userGroup)
		{
			if (!await Repository.RelationshipManager.RemoveChildAsync(this, userGroup, RelationshipKeys.EIS.MessagingType.UserGroup, CancellationToken.None))
			{
				// The detach message is passed to String.Format as a literal key, not through
				// Strings.GetString, so the text shown is the key itself.
				throw new ArgumentException(String.Format("STR_RC_DETACH_USER_WARNING", Name, userGroup.Name));
			}
			OnUserGroupDetached(userGroup);
		}

		/// <summary>
		/// Occurs when a usergroup is attached to the mapping
		/// </summary>
		public event EventHandler<RepositoryItemEventArgs<UserGroup>> UserGroupAttached;
		protected void OnUserGroupAttached(UserGroup usergroup)
		{
			UserGroupAttached?.Invoke(this, new RepositoryItemEventArgs<UserGroup>(usergroup));
		}

		/// <summary>
		/// Occurs when a usergroup is detached from the mapping
		/// </summary>
		public event EventHandler<RepositoryItemEventArgs<UserGroup>> UserGroupDetached;
		protected void OnUserGroupDetached(UserGroup usergroup)
		{
			UserGroupDetached?.Invoke(this, new RepositoryItemEventArgs<UserGroup>(usergroup));
		}

		/// <summary>
		/// Attaches a user group.
		/// </summary>
		/// <param name="userGroup">The user group.</param>
		/// <param name="cancellation">The cancellation.</param>
		/// <returns></returns>
		Task IUserGroupAccess.AttachUserGroupAsync(UserGroup userGroup, CancellationToken cancellation)
		{
			// The explicit interface implementations go through repository commands. The public
			// methods of the same name change the relationship directly.
			return Repository.ExecuteCommandAsync(new AddUserGroupToEISMessagingTypeCommand(this, userGroup), cancellation);
		}

		/// <summary>
		/// Detaches a user group.
		/// </summary>
		/// <param name="userGroup">The user group.</param>
		/// <param name="cancellation">The cancellation.</param>
		/// <returns></returns>
		Task IUserGroupAccess.DetachUserGroupAsync(UserGroup userGroup, CancellationToken cancellation)
		{
			return Repository.ExecuteCommandAsync(new RemoveUserGroupFromEISMessagingTypeCommand(this, userGroup), cancellation);
		}
	}
}

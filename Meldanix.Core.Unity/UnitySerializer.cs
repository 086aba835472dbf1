/*
 * Converts domain objects such as note types, keysets, print settings, document types, documents,
 * folders, keywords, revisions, users, script locations and project statistics into generic
 * Element and ElementList property trees. It also rebuilds keywords, keyword records, document,
 * folder and full-text queries, and rules-engine variable values from such trees. List serializers
 * loop over their input and call the single-item overloads. Document and work-item serialization
 * dispatches on the work item type and on option flags to pull in revisions, notes, display
 * columns and keyword records. Keyword values travel under a key chosen by data type
 * (AlphaNumValue, DateTimeValue, FloatValue, DecimalValue, SmallNumValue), which is the same key
 * DeserializeKeywordInner reads back. Retrieval audit entries are either saved at once or
 * collected into a list for a later single-transaction save.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;

using Meldanix.Common;
using Meldanix.Common.Core.Keywords;
using Meldanix.Common.Core;
using Meldanix.Core.Audit;
using static Meldanix.Core.Audit.LogTransactionItem;
using Meldanix.Core.Gateway;
using Meldanix.Core.IDOL;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Keywords;
using Meldanix.Types;
using Meldanix.Types.Emit;
using Meldanix.Workflow;

namespace Meldanix.Core.Unity
{
	/// <summary>
	/// Holds no static fields, so every method depends only on its arguments and on the session or
	/// objects it is handed. Element trees built here carry plain values, converted enums (usually
	/// Int64), epoch dates and nested ElementLists.
	/// </summary>
	public static class UnitySerializer
	{
		/// <summary>
		/// Builds a NoteType element. The display flag, flavor and privilege enums are widened to
		/// Int64 so the element holds plain numbers rather than enum instances.
		/// </summary>
		public static Element CreateElement( Session session, NoteType type )
		{
			Element e = new Element();

			e.Name = "NoteType";
			e.Properties.Add( "BitmapID", type.BitmapID );
			e.Properties.Add( "DefaultText", type.DefaultText );
			e.Properties.Add( "IconID", type.IconID );
			e.Properties.Add( "ID", type.ID );
			e.Properties.Add( "Name", type.Name );
			e.Properties.Add( "DisplayFlags", Convert.ToInt64( type.NoteTypeDisplayFlag ) );
			e.Properties.Add( "Flavor", Convert.ToInt64( type.NoteFlavor ) );
			// Privileges are evaluated for the passed session, so two sessions can get different
			// values in an otherwise identical element.
			e.Properties.Add( "Privileges", Convert.ToInt64( type.GetPrivileges( session ) ) );

			return e;
		}

		/// <summary>
		/// Needs no session because only the gateway's ID and name are copied.
		/// </summary>
		public static Element CreateElement( GatewayServer type )
		{
			Element e = new Element();

			e.Name = "Server";
			e.Properties.Add( "ID", type.GatewayId );
			e.Properties.Add( "Name", type.GatewayName );

			return e;
		}

		/// <summary>
		/// List-appending wrapper around the element-returning overload. The PrintFormat,
		/// PrintQueue and PrintJob overloads below follow the same pattern.
		/// </summary>
		public static void CreateElement( Session session, Keyset keyset, ElementList list )
		{
			list.AddFast( CreateElement( session, keyset ) );
		}

		/// <summary>
		/// Builds a Keyset element whose KeywordTypes property is a nested list. Each nested item
		/// comes from CreateElement(session, KeywordType), so the output has the same shape as
		/// Serialize(Keyset, session) further down.
		/// </summary>
		public static Element CreateElement( Session session, Keyset keyset )
		{
			Element e = new Element();

			e.Name = "Keyset";
			e.Properties.Add( "ID", keyset.ID );
			e.Properties.Add( "Name", keyset.Name );
			e.Properties.Add( "IsExternal", keyset.External );
			e.Properties.Add( "PrimaryKeywordType", keyset.PrimaryKeywordTypeID );

			// The nested list is created even for a keyset with no keyword types, so KeywordTypes
			// is always present, possibly empty.
			ElementList kwTypes = new ElementList( "KWTypes" );
			foreach( KeywordType kwType in keyset.KeywordTypes )
			{
				Element xmlKwType = UnitySerializer.CreateElement( session, kwType );
				kwTypes.AddFast( xmlKwType );
			}
			e.Properties.Add( "KeywordTypes", kwTypes );

			return e;
		}

		public static void CreateElement( Session session, PrintFormat pFormat, ElementList list )
		{
			list.AddFast( CreateElement( session, pFormat ) );
		}
		
		/// <summary>
		/// Copies every print format setting without conversion. Serialize(PrintFormat) further
		/// down writes the same keys without needing a session.
		/// </summary>
		public static Element CreateElement( Session session, PrintFormat pFormat )
		{
			Element e = new Element();

			e.Name = "PrintFormat";
			e.Properties.Add( "ID", pFormat.ID );
			e.Properties.Add( "Name", pFormat.Name );
			e.Properties.Add( "BottomMargin", pFormat.BottomMargin );
			e.Properties.Add( "FontID", pFormat.FontID );
			e.Properties.Add( "HorizontalGutter", pFormat.HorizontalGutter );
			e.Properties.Add( "LeftMargin", pFormat.LeftMargin );
			e.Properties.Add( "NumberOfPrintColumns", pFormat.NumberOfPrintColumns );
			e.Properties.Add( "NumberOfPrintRows", pFormat.NumberOfPrintRows );
			e.Properties.Add( "Orientation", pFormat.Orientation );
			e.Properties.Add( "OverlayFaxCompatible", pFormat.OverlayFaxCompatible );
			e.Properties.Add( "OverlayID", pFormat.OverlayID );
			e.Properties.Add( "PrintAnnotationOnDocument", pFormat.PrintAnnotationOnDocument );
			e.Properties.Add( "PrintCurrentPageInHeader", pFormat.PrintCurrentPageInHeader );
			e.Properties.Add( "PrintDateInHeader", pFormat.PrintDateInHeader );
			e.Properties.Add( "PrintTimeInHeader", pFormat.PrintTimeInHeader );
			e.Properties.Add( "PrintNoteTextAfterDocument", pFormat.PrintNoteTextAfterDocument );
			e.Properties.Add( "PrintTotalPagesInHeader", pFormat.PrintTotalPagesInHeader );
			e.Properties.Add( "PrintNoteWindowOnDocument", pFormat.PrintNoteWindowOnDocument );
			e.Properties.Add( "RightMargin", pFormat.RightMargin );
			e.Properties.Add( "ShowDocumentOverlay", pFormat.ShowDocumentOverlay );
			e.Properties.Add( "TopMargin", pFormat.TopMargin );
			e.Properties.Add( "VerticalGutter", pFormat.VerticalGutter );

			return e;
		}

		public static void CreateElement( Session session, PrintQueue pQueue, ElementList list )
		{
			list.AddFast( CreateElement( session, pQueue ) );
		}
		
		/// <summary>
		/// Besides ID, name and queue type, this overload also writes IconID and BitmapID.
		/// Serialize(PrintQueue) does not write those two keys.
		/// </summary>
		public static Element CreateElement( Session session, PrintQueue pQueue )
		{
			Element e = new Element();

			e.Name = "PrintQueue";
			e.Properties.Add( "ID", pQueue.ID );
			e.Properties.Add( "Name", pQueue.Name );
			e.Properties.Add( "IconID", pQueue.IconID );
			e.Properties.Add( "BitmapID", pQueue.BitmapID );
			// The queue type enum is widened to Int64 so consumers receive a number.
			e.Properties.Add( "QueueType", Convert.ToInt64( pQueue.PrintQueueType ) );

			return e;
		}

		public static void CreateElement( Session session, PrintJob pringJob, ElementList list )
		{
			list.AddFast( CreateElement( session, pringJob ) );
		}

		/// <summary>
		/// Writes only ID and name. The element name is taken exactly as set on the next line, so
		/// consumers that match on element names must use that spelling.
		/// </summary>
		public static Element CreateElement( Session session, PrintJob pringJob )
		{
			Element e = new Element();

			e.Name = "PringJob";
			e.Properties.Add( "ID", pringJob.ID );
			e.Properties.Add( "Name", pringJob.Name );

			return e;
		}

		/// <summary>
		/// Drives the results through MoveNext and Current itself. It starts from the enumerator's
		/// current position and leaves it past the last item, so items the caller already consumed
		/// are not included.
		/// </summary>
		public static void CreateElement( Session session, KeysetDataResults keysetDataResults, ElementList list )
		{
			while( keysetDataResults.MoveNext() )
			{
				Element xml = new Element( "KeysetData" );

				// A new keyword list is made for each row so values from one keyset data row never
				// carry over into the next.
				KeywordList kwList = new KeywordList();

				KeysetData ksData = keysetDataResults.Current;
				xml.Properties[ "ID" ] = ksData.ID;
				// Embeds the full keyset description, including its keyword types, in every row.
				xml.Properties[ "Keyset" ] = Serialize( ksData.Keyset, session );

				foreach( KeysetValue ksVal in ksData.KeysetValues )
				{
					// Each stored keyset value is turned into a typed keyword so the keyword
					// serializer can choose the value key by data type and apply security masking.
					Meldanix.Common.Core.Keywords.Keyword kw = ksVal.CreateKeyword();
					kwList.Add( kw );
				}

				// Uses the keyword-list serializer with the session, so masked string values are
				// replaced for users without the keywording admin privilege.
				xml.Properties[ "KeysetValues" ] = Serialize( kwList, session );

				list.AddFast( xml );
			}
		}
		
		/// <summary>
		/// The file type's display enum is stored as Int64 under DisplayID, alongside the
		/// identifying and extension fields.
		/// </summary>
		public static Element CreateElement( Session session, FileType fileType )
		{
			Element e = new Element();

			e.Name = "FileType";
			e.Properties.Add( "DisplayID", Convert.ToInt64( fileType.DisplayType ) );
			e.Properties.Add( "ID", fileType.ID );
			e.Properties.Add( "Name", fileType.Name );
			e.Properties.Add( "Extension", fileType.Extension );
			e.Properties.Add( "MIMEType", fileType.MIMEType );

			return e;
		}

		/// <summary>
		/// Serializes a custom query's settings plus the IDs of its document types and keyword
		/// types as two nested lists.
		/// </summary>
		public static Element CreateElement( Session session, CustomQuery cq )
		{
			Element ret = new Element();

			ret.Name = "CustomQuery";
			ret.Properties.Add( "BinaryOperator", cq.BinaryOperator );
			// DateOptions and Type are cast to long so they are written as numbers.
			ret.Properties.Add( "DateOptions", (long) cq.DateOptions );
			// The default range bounds are optional: a key is written only when the getter returns
			// a value, so a consumer treats a missing key as no default bound.
			if( cq.GetDefaultDateRangeEnd().HasValue )
			{
				ret.Properties.Add("DefaultDateRangeEnd", Public.Utility.DateTimeToEpoch( cq.GetDefaultDateRangeEnd().Value ));
			}
			if( cq.GetDefaultDateRangeStart().HasValue )
			{
				ret.Properties.Add("DefaultDateRangeStart", Public.Utility.DateTimeToEpoch(cq.GetDefaultDateRangeStart().Value));
			}
			ret.Properties.Add( "Instructions", cq.Instructions );
			ret.Properties.Add( "IconID", cq.IconID );
			ret.Properties.Add( "ID", cq.ID );
			ret.Properties.Add( "KeywordDropDown", cq.KeywordDropDown );
            ret.Properties.Add("UseOrForDuplicates", cq.UseOrForDuplicates);
			ret.Properties.Add( "UseKeywordEdit", cq.UseKeywordEdit );
			ret.Properties.Add( "AllowTextSearch", cq.AllowTextSearch );
			ret.Properties.Add( "SortByDocumentType", cq.SortByDocumentType );
			ret.Properties.Add( "WorkflowFilterOnly", cq.WorkflowFilterOnly );
			ret.Properties.Add( "Name", cq.Name );
			ret.Properties.Add( "Type", (long) cq.Type );
			ret.Properties.Add( "QueryWarningLevel", cq.QueryWarningLevel );
			ret.Properties.Add( "SmallIconID", cq.SmallIconID );
			ret.Properties.Add( "UnaryOperator", cq.UnaryOperator );
			// The sort order comes from the session-specific sequence number, so it can differ
			// between sessions.
			ret.Properties.Add( "SortOrder", cq.GetSequenceNumber( session ) );

			// Only IDs are written for each document type; clients resolve the full definitions
			// separately.
			ElementList dts = new ElementList( "DocumentType" );
			foreach( DocumentType dt in cq.GetDocumentTypes( session ) )
			{
				Element tmp = new Element();
				tmp.Properties.Add( "ID", dt.ID );
				dts.AddFast( tmp );
			}
			ret.Properties.Add( "DocumentTypes", dts );

			// Reassigning the local variable does not affect the list already stored under
			// DocumentTypes, because the property keeps the earlier reference.
			dts = new ElementList( "KeywordType" );
			foreach( KeywordType kt in cq.GetKeywordTypes() )
			{
				Element tmp = new Element();
				tmp.Properties.Add( "ID", kt.ID );
				dts.AddFast( tmp );
			}
			ret.Properties.Add( "KeywordTypes", dts );

			return ret;
		}
		
		public static Element CreateElement( Session session, Meldanix.Common.Core.CurrencyFormat cf )
		{
			Element e = new Element();

			e.Name = "CurrencyFormat";
			e.Properties.Add( "CurrencyFormatID", cf.ID );
			e.Properties.Add( "CurrencyFormatName", cf.Name );
			e.Properties.Add( "CurrencyMask", Convert.ToInt64( cf.CurrencyMask ) );
			e.Properties.Add( "CurrencySymbol", cf.CurrencySymbol );
			e.Properties.Add( "DecimalPlaces", cf.DecimalPlaces );
			e.Properties.Add( "DecimalSymbol", cf.DecimalSymbol );
			e.Properties.Add( "GroupDigits", cf.GroupingDigits );
			e.Properties.Add( "GroupSymbol", cf.GroupingSymbol );
			e.Properties.Add( "ISOCurrencyName", cf.IsoCurrencyName );

			return e;
		}

        /// <summary>
        /// Builds a keyword record type element with a comma-separated list of its keyword type
        /// IDs.
        /// </summary>
        public static Element CreateElement(Session session, Meldanix.Common.Core.Keywords.KeywordRecordType recordType)
        {
            Element e = new Element();

            e.Name = "KeywordRecordType";
            e.Properties.Add("ID", recordType.ID);
            e.Properties.Add("Name", recordType.Name);
            e.Properties.Add("Type", Convert.ToInt64(recordType.Type));

            // TranslatedName is added only when Name is non-null and differs ordinally from the
            // localized name. For example, Name "Invoice" with localized "Factura" adds it, while
            // identical strings add nothing.
            string localizedName = recordType.NameLocalized;
            if (recordType.Name != null &&
                !recordType.Name.Equals(localizedName, StringComparison.Ordinal))
            {
                e.Properties.Add("TranslatedName", localizedName);
            }

            // Pass the keyword types as CSV
            System.Text.StringBuilder sb = new System.Text.StringBuilder(recordType.KeywordTypes.Count * 4);
            // Joins IDs into text, for example 5, 12 and 40 become "5,12,40", and an empty
            // collection gives "". The initial capacity only sizes the buffer and does not limit
            // the length.
            foreach (KeywordType kt in recordType.KeywordTypes)
            {
                // A comma goes before every ID except the first. The first ID is detected by an
                // empty builder, which works because each appended ID is non-empty text.
                if (sb.Length > 0)
                {
                    sb.Append(",");
                }

                sb.Append(kt.ID);
            }
            e.Properties.Add("KeywordTypeIDs", sb.ToString());

            return e;
        }

        /// <summary>
        /// Writes a keyword type's definition. The data type enum is widened to Int64 and the
        /// currency format is written as its ID.
        /// </summary>
        public static Element CreateElement(Session session, KeywordType keywordType)
        {
            Element e = new Element();

            e.Name = "KeywordType";
            e.Properties.Add("ID", keywordType.ID);
            e.Properties.Add("Name", keywordType.Name);
            e.Properties.Add("Mask", keywordType.Mask);

            // Uses the same TranslatedName rule as the other types: the key appears only when the
            // localized name differs ordinally from a non-null Name.
            string localizedName = keywordType.NameLocalized;
            if (keywordType.Name != null &&
                !keywordType.Name.Equals(localizedName, StringComparison.Ordinal))
            {
                e.Properties.Add("TranslatedName", localizedName);
            }

            e.Properties.Add("Static", keywordType.Static);
            e.Properties.Add("DataType", Convert.ToInt64(keywordType.DataType));
            e.Properties.Add("DataLength", keywordType.DataLength);
            e.Properties.Add("CaseSensitive", keywordType.CaseSensitive);
            e.Properties.Add("CurrencyFormat", keywordType.CurrencyFormatID);
            e.Properties.Add("UseDataSet", keywordType.UsesDataSet);
            e.Properties.Add("KeysetID", keywordType.KeysetID);
            e.Properties.Add("FullFieldRequired", keywordType.FullFieldRequired);
            e.Properties.Add("KeywordMustExistInDataSet", keywordType.MustExist);
            e.Properties.Add("AllowsDropDownList", keywordType.DropDownList);

            return e;
        }

		/// <summary>
		/// Builds a document type group element with its session-dependent query warning level and
		/// two ID lists in comma-separated form.
		/// </summary>
		public static Element CreateElement( Session session, DocumentTypeGroup dtg )
		{
			Element e = new Element();

			e.Name = "DocumentTypeGroup";
			e.Properties.Add("ID", dtg.ID);
			e.Properties.Add("Name", dtg.Name);
			e.Properties.Add("GroupSearch", dtg.GroupSearchEnabled);
			e.Properties.Add("QueryWarningLevel", (long)dtg.GetQueryWarningLevel(session));

            string localizedName = dtg.NameLocalized;
            if (dtg.Name != null &&
                !dtg.Name.Equals(localizedName, StringComparison.Ordinal))
            {
                e.Properties.Add("TranslatedName", localizedName);
            }

            // Record type IDs are joined into "KeywordRecordTypeIDs" in the same way as elsewhere,
            // for example "1,7".
            Meldanix.Common.Core.Keywords.KeywordRecordTypeList recordTypes = dtg.GetKeywordRecordTypes();
            System.Text.StringBuilder sb = new System.Text.StringBuilder(recordTypes.Count * 3); // 2-digit IDs + comma
            foreach (Meldanix.Common.Core.Keywords.KeywordRecordType krt in recordTypes)
            {
                if (sb.Length > 0)
                {
                    sb.Append(",");
                }

                sb.Append(krt.ID);
            }
            e.Properties.Add("KeywordRecordTypeIDs", sb.ToString());

            // The builder is reused for the document type IDs. Without Clear, those IDs would be
            // appended after the record type IDs and the comma test would see a non-empty builder.
            sb.Clear();
            foreach (DocumentType dt in dtg.GetDocumentTypes(session))
            {
                if (sb.Length > 0)
                {
                    sb.Append(",");
                }

                sb.Append(dt.ID);
            }
            e.Properties.Add("DocumentTypeIDs", sb.ToString());
        
			return e;
		}

		/// <summary>
		/// Describes a document type for a session. usePrivs decides whether the session's document
		/// type privileges are looked up and written.
		/// </summary>
		public static Element CreateElement( Session session, DocumentType docType, bool usePrivs )
		{
			Element docTypeInfo = new Element();

			docTypeInfo.Name = "DocumentType";

			docTypeInfo.Properties.Add( "ID", docType.ID );
			docTypeInfo.Properties.Add( "Name", docType.Name );
			docTypeInfo.Properties.Add( "DocumentTypeGroupID", docType.DocumentTypeGroupID );
			docTypeInfo.Properties.Add( "KeysetID", docType.AutofillKeysetID );
			docTypeInfo.Properties.Add( "IconID", docType.IconID );
			docTypeInfo.Properties.Add( "BitmapID", docType.BitmapID );
			docTypeInfo.Properties.Add( "rawRevisionFlags", docType.RawRevisionFlags );
			docTypeInfo.Properties.Add( "DefaultFileTypeID", docType.FileTypeID );
			DocumentTypeProperties props = DocumentTypeProperties.GetDocumentTypeProperties(docType);
			docTypeInfo.Properties.Add( "RedactedDocumentTypeID", docType.RedactedDocumentTypeID );
			docTypeInfo.Properties.Add( "DocumentDateDisplayName", docType.DocumentDateDisplayName );
			docTypeInfo.Properties.Add( "Revisable", docType.Options.Revisable );
			docTypeInfo.Properties.Add( "Renditionable", docType.Options.Renditionable );

			// When usePrivs is false, documentTypePrivileges is absent rather than zero, so
			// consumers must handle a missing key.
			if( usePrivs )
			{
				docTypeInfo.Properties.Add( "documentTypePrivileges", Convert.ToInt64( docType.GetDocumentTypePrivileges( session ) ) );
			}

            string localizedName = docType.NameLocalized;
            if (docType.Name != null &&
                !docType.Name.Equals(localizedName, StringComparison.Ordinal))
            {
                docTypeInfo.Properties.Add("TranslatedName", localizedName);
            }
			// Six lists are created up front so every list property is written, empty or not. The
			// five keyword type lists are filled across all record types of the document type.
			ElementList krts = new ElementList( "KeywordRecordType" );
			ElementList krtsReq4Archive = new ElementList( "KeywordType" );
			ElementList krtsReq4Unique = new ElementList( "KeywordType" );
			ElementList krtsReq4Retrieval = new ElementList( "KeywordType" );
			ElementList krtsHidden = new ElementList( "KeywordType" );
			ElementList krtsReadOnly = new ElementList( "KeywordType" );

			// For each record type, every keyword type is tested against each per-document-type
			// rule and appended by ID to each matching list.
			foreach( Meldanix.Common.Core.Keywords.KeywordRecordType krt in docType.KeywordRecordTypes )
			{
				ElementList displayKwTypes = null;
				
				foreach( KeywordType kt in krt.KeywordTypes )
				{
					// Only the record type with ID 0 contributes to the KeywordTypes property. Its
					// list is created lazily, on the first keyword type seen in that record type.
					if( krt.ID == 0 )
					{
						if( displayKwTypes == null )
						{
							displayKwTypes = new ElementList( "KeywordType" );
						}
						Element xmlKwType = new Element();
						xmlKwType.Properties.Add( "ID", kt.ID );
						displayKwTypes.AddFast( xmlKwType );
					}
					
					// The rule checks take the document type, so a keyword type shared by several
					// document types can be required in one and optional in another. A keyword
					// type that appears in several record types here can be listed more than once.
					if( kt.RequiredForArchival( docType ) )
					{
						Element k = new Element();
						k.Properties.Add( "ID", kt.ID );
						krtsReq4Archive.AddFast( k );
					}

					if( kt.ForUniqueDocumentCheck( docType ) )
					{
						Element k = new Element();
						k.Properties.Add( "ID", kt.ID );
						krtsReq4Unique.Add( k );
					}
					
					if( kt.RequiredForRetrieval( docType ) )
					{
						Element krtRtrvlType = new Element();
						krtRtrvlType.Properties.Add( "ID", kt.ID );
						krtsReq4Retrieval.Add( krtRtrvlType );
					}					
					
					// The hidden and read-only tests also take the session, so these two lists
					// vary by user.
					if( docType.IsKeywordTypeHiddenForSession( session, kt ) )
					{
						Element k = new Element();
						k.Properties.Add( "ID", kt.ID );
						krtsHidden.Add( k );
					}
					
					if( docType.IsKeywordTypeReadOnlyForSession( session, kt ) )
					{
						Element k = new Element();
						k.Properties.Add( "ID", kt.ID );
						krtsReadOnly.Add( k );
					}
				}
				
				// KeywordTypes is written only when record type 0 had at least one keyword type.
				// Otherwise the property is absent.
				if( displayKwTypes != null )
				{
					docTypeInfo.Properties.Add( "KeywordTypes", displayKwTypes );
				}
				
				// Every record type, including ID 0, contributes its ID to KeywordRecordTypes.
				Element xmlKrt = new Element();
				xmlKrt.Properties.Add( "ID", krt.ID );
				krts.AddFast( xmlKrt );
			}

			docTypeInfo.Properties.Add( "KeywordRecordTypes", krts );
			docTypeInfo.Properties.Add( "KeywordTypesRequiredForArchival", krtsReq4Archive );
			docTypeInfo.Properties.Add( "KeywordTypesUsedForNewDocumentUniqueness", krtsReq4Unique );
			docTypeInfo.Properties.Add( "KeyTypesRequiredForRetrieval", krtsReq4Retrieval );
			docTypeInfo.Properties.Add( "HiddenKeyTypes", krtsHidden );
			docTypeInfo.Properties.Add( "ReadOnlyKeyTypes", krtsReadOnly );

			return docTypeInfo;
		}

		/// <summary>
		/// Returns null instead of an empty element when there is no post data, so callers must
		/// check for null.
		/// </summary>
		public static Element CreateElement( PostData postData, Services.FieldSerializationVersion version )
		{
			if ( postData == null )
			{
				return null;
			}

			Element e = new Element( "Fields" );
			var pco = e.Properties;

			foreach ( string fieldName in postData.FieldNames )
			{
				// Version2 prefixes each key with an underscore, for example field "amount"
				// becomes "_amount". Any other version uses the bare field name.
				string elementKeyName = ( version == Services.FieldSerializationVersion.Version2 ) ? "_" + fieldName : fieldName;
				// Only the first value of each field is kept, so additional values of a
				// multi-valued field are not included.
				pco.Add( elementKeyName, postData.GetFirstValue( fieldName ) );
			}

			return e;
		}

		/// <summary>
		/// Writes the rendering flag AllowNativeFormat as ANF inside a nested RP element of a DocP
		/// element.
		/// </summary>
		internal static Element Serialize( DocumentProperties docProps )
		{
			Element e = new Element( "DocP" );

			// Throws ArgumentException when RenderingInfo is missing, so no partial element is
			// returned.
			if ( docProps.RenderingInfo == null )
				throw new System.ArgumentException( "Unable to find RenderingInfo cannot serialize the DocumentProperties", "docProps" );

			Element r = new Element( "RP" );
			r.SetPropertyDirect( "ANF", docProps.RenderingInfo.AllowNativeFormat );
			e.SetPropertyDirect( "RP", r );

			return e;
		}
		
		/// <summary>
		/// Bit flags callers combine to choose which extra parts Serialize(Document, ...) writes.
		/// Each member occupies its own bit, from 0 to 6.
		/// </summary>
		[Flags]
		public enum DocumentSerializationOptions : long
		{
			None = 0,

			/// <summary>
			/// The serializer reads LogUnityKeywordRetrieved only inside the Keywords branch, so
			/// setting the logging flag alone changes nothing.
			/// </summary>
			Keywords = 1L << 0,
			/// <summary>
			/// This flag cannot be specified on its own, you must also specify <see cref="Keywords"/>, however it is not enforced
			/// </summary>
			LogUnityKeywordRetrieved = 1L << 1,
			/// <summary>
			/// Display columns are written only when the document also has non-null DisplayItems.
			/// </summary>
			Columns = 1L << 2,
			/// <summary>
			/// Revisions are always written under this flag, but versions only when the document
			/// type allows versioning.
			/// </summary>
			RevisionsAndVersions = 1L << 3,
			/// <summary>
			/// The serializer passes LogUnityNoteRetrieved on only inside the Notes branch, so the
			/// logging flag has no effect without this one.
			/// </summary>
			Notes = 1L << 4,
			/// <summary>
			/// This flag cannot be specified on its own, you must also specify <see cref="Notes"/>, however it is not enforced
			/// </summary>
			LogUnityNoteRetrieved = 1L << 5,
			/// <summary>
			/// Adds the file type ID of the default rendition of the latest revision, read under a
			/// temporary privilege override.
			/// </summary>
			FileType = 1L << 6,
		};

		/// <summary>
		/// Carries one flag, LoadKeywords, which the folder list serializer maps to its
		/// includeKeywords argument.
		/// </summary>
		[Flags]
		public enum FolderSerializationOptions : long
		{
			None = 0,
			LoadKeywords = 1L << 0,
		};

		[Flags]
		public enum WorkviewObjectSerializationOptions : long
		{
			None = 0,
		};

		/// <summary>
		/// Serializes only the base document properties, with no log list.
		/// </summary>
		public static Element Serialize( Document doc )
		{
			return Serialize( doc, DocumentSerializationOptions.None, null );
		}

		/// <summary>
		/// Passes a null log list, so any keyword retrieval audit entry is saved immediately
		/// instead of batched.
		/// </summary>
		public static Element Serialize( Document doc, DocumentSerializationOptions dsOptions )
		{
			return Serialize( doc, dsOptions, null );
		}

		/// <summary>
		/// Writes the base properties always, then the optional parts the flags request. When
		/// itemsToLog is supplied, the keyword retrieval audit entry is appended to it for a later
		/// SaveLogItemList call instead of being saved here.
		/// </summary>
		internal static Element Serialize( Document doc, DocumentSerializationOptions dsOptions, TransactionLogAuditEntryList itemsToLog )
		{
			Element element = new Element( "Document" );
			// docInfo is the element's own property collection, so writes through docInfo and
			// through element.Properties land in the same place.
			var docInfo = element.Properties;

			docInfo.Add( "ID", doc.ID );
			docInfo.Add( "Name", doc.Name );
			// Both dates go through DateTimeToEpoch so the element carries numbers instead of
			// DateTime values.
			docInfo.Add( "DocumentDate", Public.Utility.DateTimeToEpoch( doc.DocumentDate ) );
			docInfo.Add( "DateStored", Public.Utility.DateTimeToEpoch( doc.DateStored ) );
			docInfo.Add( "DocumentType", doc.DocumentTypeID );
			docInfo.Add( "LatestAllowedRevisionID", doc.LatestRevisionID );
			docInfo.Add( "MaximumRevisionID", doc.MaximumRevisionID );
			docInfo.Add( "CreatedBy", doc.UserID );
			docInfo.Add( "AllowVersioning", doc.DocumentType.Options.AllowVersioning );
			docInfo.Add( "Status", Convert.ToInt64( doc.Status ) );

			if ( ( dsOptions & DocumentSerializationOptions.RevisionsAndVersions ) != 0 )
			{
				// The retrieval privilege override covers only the revision read and ends when the
				// using block disposes it. Versions are read after that, without the override.
				using ( doc.Session.Security.OverrideDocumentTypePrivilegeChecks( DocumentPrivilege.DPRIV_RETRIEVE_DOCUMENT ) )
				{
					docInfo.Add( "Revisions", Serialize( doc.Revisions ) );
				}
				if ( doc.DocumentType.Options.AllowVersioning )
				{
					docInfo.Add( "versions", Serialize( doc.Versions ) );
				}
			}

			if ( ( dsOptions & DocumentSerializationOptions.Notes ) != 0 )
			{
				// The note serializer receives the document so it can attach retrieval audit
				// entries when the log flag is set.
				element.Properties.Add( "Notes", Serialize( doc.Notes, doc, FlagUtility.IsFlagSet( dsOptions, DocumentSerializationOptions.LogUnityNoteRetrieved ) ) );
			}

			if ( ( dsOptions & DocumentSerializationOptions.FileType ) != 0 )
			{
				// Both client privileges are overridden only while the file type ID of the default
				// rendition is read.
				using ( doc.Session.Security.OverrideClientPrivilegeChecks( new List<ClientPrivilege>() { ClientPrivilege.PRIV_FILETYPE_READ, ClientPrivilege.PRIV_CAN_RETRIEVE_DOCUMENT_PAGES } ) )
				{
					element.Properties.Add( "FileTypeID", doc.DefaultRenditionOfLatestRevision.FileTypeID );
				}
			}

			// With the Columns flag set but no display items, DisplayColumns is simply absent.
			if ( ( dsOptions & DocumentSerializationOptions.Columns ) != 0 && doc.DisplayItems != null )
				docInfo.Add( "DisplayColumns", Serialize( doc.DisplayItems, doc.Session ) );

			if ( ( dsOptions & DocumentSerializationOptions.Keywords ) != 0 )
			{
				// Keyword records are serialized with the document's session, so masked string
				// keywords depend on that session's privileges.
				ElementList xmlKwRecords = Serialize( doc.KeywordRecords, doc.Session );
				docInfo.Add( "KeywordRecords", xmlKwRecords );
				//log the unity keyword retrieval if option is set
				if ( FlagUtility.IsFlagSet( dsOptions, DocumentSerializationOptions.LogUnityKeywordRetrieved ) )
				{
					// The audit entry records the document whose keywords were returned. It is
					// saved now when no log list was passed, or queued otherwise.
					DocumentKeywordUnityRetrieved keywordRetrieved = AuditEntry.NewEntry<DocumentKeywordUnityRetrieved>( doc.Session );
					keywordRetrieved.Document = doc;
					if( itemsToLog == null )
					{
						keywordRetrieved.Save();
					}
					else
					{
						itemsToLog.Add( keywordRetrieved );
					}
				}
			}

			return element;
		}

		/// <summary>
		/// Saves queued audit entries in one transaction and does nothing when the list is empty.
		/// Every entry is written through a context for the data source of the first entry's
		/// session, and Commit runs only after every Save returns.
		/// </summary>
		internal static void SaveLogItemList( TransactionLogAuditEntryList itemsToLog )
		{
			if( itemsToLog.Count > 0 )
			{
				DatabaseContext databaseContext = new DatabaseContext( itemsToLog[0].Session.DataSourceName );
				using( DatabaseTransaction transactionalConnection = databaseContext.BeginTransaction() )
				{
					foreach( TransactionLogAuditEntry item in itemsToLog )
					{
						item.Save( databaseContext );
					}
					transactionalConnection.Commit();
				}
			}
		}
		/// <summary>
		/// Convenience overload with no flags and no limit.
		/// </summary>
		public static Types.ElementList Serialize( System.Collections.Generic.IEnumerable<Document> results, Session session )
		{
			return Serialize( results, DocumentSerializationOptions.None, session );
		}

		static Types.ElementList Serialize( System.Collections.Generic.IEnumerable<Document> results, DocumentSerializationOptions dsOptions, Session session )
		{
			// The documents are cast to IWorkItem so they go through the general work item
			// serializer. Cast fails at enumeration for any element that is not an IWorkItem.
			return Serialize( results.Cast<IWorkItem>(), null, dsOptions, session );
		}

		/// <summary>
		/// Returns the default when the request has no value for the name. Otherwise the value goes
		/// through Convert.ToBoolean, so the strings "true" and "False" parse and other strings
		/// throw FormatException.
		/// </summary>
		static bool getRequestProperty( Types.Request request, string propertyName, bool defaultValue )
		{
			object obj = request[ propertyName ];
			if( obj != null )
			{
				return Convert.ToBoolean( obj );
			}

			return defaultValue;
		}

		/// <summary>
		/// No limit and no option flags.
		/// </summary>
		public static Types.ElementList Serialize( System.Collections.Generic.IEnumerable<IWorkItem> results, Session session )
		{
			return Serialize( results, null, DocumentSerializationOptions.None, session );
		}

		/// <summary>
		/// Serializes work items in order until the optional limit is reached. A null maxDocs means
		/// no limit.
		/// </summary>
		public static Types.ElementList Serialize( System.Collections.Generic.IEnumerable<IWorkItem> results, long? maxDocs, DocumentSerializationOptions dsOptions, Session session )
		{
			Types.ElementList retLst = new Types.ElementList( "Document" );

			foreach( IWorkItem wi in results )
			{
				// The pre-decrement makes maxDocs a count. For example, with 2 the first item
				// leaves 1, the second 0, and the third reaches -1 and breaks. A limit of 0
				// returns an empty list.
				if( maxDocs != null && --maxDocs < 0 )
				{
					break;
				}

				Types.Element docInfo = UnitySerializer.Serialize( wi, session, dsOptions );

				retLst.AddFast( docInfo );
			}

			return retLst;
		}
		
		/// <summary>
		/// Each work item is cast directly to Folder, so any other work item type throws
		/// InvalidCastException. The limit works as in the document overload above.
		/// </summary>
		public static Types.ElementList Serialize( System.Collections.Generic.IEnumerable<IWorkItem> results, long? maxDocs, FolderSerializationOptions fsOptions )
		{
			Types.ElementList retLst = new Types.ElementList("Folder");
	
			foreach( IWorkItem wi in results )
			{
				if( maxDocs != null && --maxDocs < 0 )
				{
					break;
				}

                // Only the LoadKeywords bit is read, and it becomes the includeKeywords argument.
                Element folderInfo = UnitySerializer.Serialize((Folder)wi, (fsOptions & FolderSerializationOptions.LoadKeywords) != 0);

				retLst.AddFast( folderInfo );
			}
	
			return retLst;
		}

		/// <summary>
		/// Serializes one work item with no option flags.
		/// </summary>
		public static Types.Element Serialize( Meldanix.Workflow.IWorkItem wiContent, Session session )
		{
			return Serialize( wiContent, session, DocumentSerializationOptions.None );
		}

		/// <summary>
		/// Dispatches on WorkItemType and then renames any result to WorkItemContent and tags it
		/// with the type. The result is null when no branch produced an element.
		/// </summary>
		static Types.Element Serialize( Meldanix.Workflow.IWorkItem wiContent, Session session, DocumentSerializationOptions dsOptions )
		{
			Types.Element wisXmlContent = null;

			switch( wiContent.WorkItemType )
			{
				// Workflow instances take the document path, so they are serialized as Document
				// objects with the same flags.
				case WorkItemType.Document:
				case WorkItemType.WorkFlowInstance:
				{
					Document doc = wiContent as Document;
					wisXmlContent = Serialize( doc, dsOptions );
				}
				break;

				case WorkItemType.Folder:
				{
                    // Among the document flags, only Keywords affects folders, as the switch to
                    // include keyword records.
                    bool loadKeywords = false;
                    if (FlagUtility.IsFlagSet(dsOptions, DocumentSerializationOptions.Keywords))
                    {
                        loadKeywords = true;
                    }
                    Folder folder = wiContent as Folder;
                    wisXmlContent = Serialize(folder, loadKeywords);
                }
				break;

				case WorkItemType.WorkView:
				{
					// The WorkView serializer is resolved from the service provider at call time,
					// and its result is cast to Element.
					var legacyWorkView = Common.Core.ServiceProvider.GetRequiredService<Meldanix.WorkView.ILegacyWorkView>();
					var wwi = wiContent as Meldanix.WorkView.IWorkViewWorkItem;
					wisXmlContent = (Types.Element)legacyWorkView.UnitySerializer_Serialize( wwi.Object );
				}
				break;

				default:
				{
					// let the work item support for serializing it's content
					ISerializeForUnityScripts customSerializer = wiContent as ISerializeForUnityScripts;

					if( customSerializer != null )
					{
						wisXmlContent = customSerializer.SerializeForUnityScript();
					}

					// When Keywords is requested, keyword records are attached even without a
					// custom serializer, creating an empty element for them. If neither applies,
					// the work item yields null.
					if( FlagUtility.IsFlagSet( dsOptions, DocumentSerializationOptions.Keywords ) )
					{
						IWorkItemWithKeywords kwWorkItem = wiContent as IWorkItemWithKeywords;
						if( kwWorkItem != null )
						{
							if( wisXmlContent == null )
							{
								wisXmlContent = new Types.Element();
							}
							ElementList xmlKwRecords = Serialize( kwWorkItem.KeywordRecords.Cast<Meldanix.Common.Core.Keywords.KeywordRecord>(), session );
							wisXmlContent.SetProperty( "KeywordRecords", xmlKwRecords );
						}
					}
				}
				break;
			}

			// Renaming overwrites the branch's own name, such as Document or Folder.
			// WorkItemContentType holds the enum value itself, not a number.
			if( wisXmlContent != null )
			{
				wisXmlContent.Name = "WorkItemContent";
				wisXmlContent.Properties.Add( "WorkItemContentType", wiContent.WorkItemType );
			}

			return wisXmlContent;
		}



		/// <summary>
		/// Serializes only the notes whose flavor passes the filter. When logging is on and a
		/// document is given, one audit entry per returned note is collected and saved together at
		/// the end.
		/// </summary>
		internal static ElementList Serialize( NoteList noteList, Document doc, bool logUnityNotesRetrieved )
		{
			var list = new ElementList( "Note" );
			TransactionLogAuditEntryList logList = null;
			if( logUnityNotesRetrieved && doc != null )
			{
				logList = new TransactionLogAuditEntryList();
			}
			foreach( Note note in noteList )
			{
				// A flavor whose numeric value is below 100 always passes, for example 3. Values
				// of 100 or more pass only for Pushpin and Hyperlink.
				if( (long)note.NoteType.NoteFlavor < 100 ||
					note.NoteType.NoteFlavor == NoteTypeFlavor.Pushpin ||
					note.NoteType.NoteFlavor == NoteTypeFlavor.Hyperlink )
				{
					Element e = Serialize( note );
					list.AddFast( e );
					if( logUnityNotesRetrieved && doc != null )
					{
						var logItem = AuditEntry.NewEntry<DocumentNoteUnityRetrieved>( doc.Session );
						logItem.Document = doc;
						logItem.Note = note;
						logList.Add( logItem );
					}
				}
			}
			// The save runs whenever logging is on and the document is known, even if no note
			// passed the filter and the list is empty.
			if( logUnityNotesRetrieved && doc != null )
			{
				logList.Save( doc.Session.DataSourceName );
			}
			return list;
		}

		/// <summary>
		/// Writes a note's geometry, ownership, staple links, text and type. Values are set through
		/// the IDictionary indexer of the property collection.
		/// </summary>
		static Element Serialize( Note note )
		{
			var element = new Element( "Note" );
			var noteIn = (System.Collections.IDictionary)element.Properties;
			noteIn[ "ID" ] = note.ID;
			noteIn[ "Width" ] = note.Size.Width;
			noteIn[ "Height" ] = note.Size.Height;
			noteIn[ "XPosition" ] = note.Position.X;
			noteIn[ "YPosition" ] = note.Position.Y;
			noteIn[ "CreatedBy" ] = note.UserID;
			noteIn[ "CreationDate" ] = Public.Utility.DateTimeToEpoch( note.CreationDate );
			noteIn[ "DocumentID" ] = note.DocumentID;
			noteIn[ "DocumentRevisionID" ] = note.DocumentRevisionID;
			// The flags enum is cast to long so the element holds a number.
			noteIn[ "Flags" ] = (long)note.NoteFlags;
			noteIn[ "OtherStapleID" ] = note.OtherStapleID;
			// Adds one to the stored page number, so a stored 0 is written as 1.
			noteIn[ "PageNumber" ] = note.Page + 1;
			noteIn[ "StapledDocumentID" ] = note.StapledDocumentID;
			noteIn[ "Text" ] = note.Text;
			noteIn[ "Title" ] = note.Title;
			noteIn[ "TypeID" ] = note.NoteType.ID;
			return element;
		}

		/// <summary>
		/// Keeps only columns whose Display flag is set; hidden columns are dropped from the list.
		/// </summary>
		internal static Types.ElementList Serialize( System.Collections.Generic.IEnumerable<QueryDisplayItem> columns, Session session )
		{
			var list = new Types.ElementList( "ColumnInfo" );

			foreach( QueryDisplayItem qdi in columns )
			{
				if( qdi.Display )
				{
					Types.Element e = UnitySerializer.Serialize( qdi, session );
					list.AddFast( e );
				}
			}

			return list;
		}

		internal static Types.Element Serialize( QueryDisplayItem column, Session session )
		{
			Types.Element element = new Types.Element( "ColumnInfo" );

			element.Properties.Add( "Heading", column.Heading );

			// Exactly one key is written: KeywordType with the keyword type ID for keyword
			// columns, or Attribute with the token value as Int64 for all others.
			if( column.Type == DisplayItemTokenType.KeywordType )
				element.Properties.Add( "KeywordType", column.KeywordType.ID );
			else
				element.Properties.Add( "Attribute", Convert.ToInt64( column.TokenValue ) );

			return element;
		}

		/// <summary>
		/// Serializes one display value in one of three shapes: a blank marker, a full keyword
		/// element, or an attribute value with typed keys.
		/// </summary>
		static Types.Element Serialize( DocumentDisplayItem column, Session session )
		{
			var xml = new Types.Element( "DisplayColumn" );

			if( StringUtils.IsNullOrEmpty( column.Value ) )
			{
				// A blank column carries only IsBlank, as the string "true" rather than a boolean.
				xml.Properties.Add( "IsBlank", "true" );
			}
			else if( column.Type == DisplayItemTokenType.KeywordType )
			{
				// The localized text is parsed into a keyword value, with Normalize passed as the
				// failure option. The keyword serializer then replaces the element entirely, so
				// keyword columns get KeywordType, IsBlank, LzdStr, a typed value and masking,
				// renamed to DisplayColumn.
				IKeywordValue kv = column.KeywordType.CreateKeywordValue( session );
				kv.TrySetLocalizedValue( column.Value, FailureOptions.Normalize );
				xml = Serialize( column.KeywordType.CreateKeyword( session, kv ), session );
				xml.Name = "DisplayColumn";
			}
			else
			{
				xml.Properties.Add( "IsBlank", "false" );
				xml.Properties.Add( "LzdStr", column.Value );

				object val = null;

				// Each supported data type writes one typed key and copies the same value into
				// Value. For example, a Currency column writes DecimalValue, CurrencyFormat and
				// Value. A data type not listed writes no typed key and leaves Value null.
				switch( column.DataType )
				{
					case KeywordDataType.AlphaNumeric:
					case KeywordDataType.Masked:
					case KeywordDataType.SystemString:
					case KeywordDataType.URL:
						val = column.GetValue<string>();
						xml.Properties.Add( "AlphaNumValue", column.GetValue<string>() );
						break;
					case KeywordDataType.DateTime:
					case KeywordDataType.SystemDate:
						DateTime dtTmp = column.GetValue<DateTime>();
						// Dates are written as epoch numbers in both DateTimeValue and Value.
						val = Public.Utility.DateTimeToEpoch( dtTmp );
						xml.Properties.Add( "DateTimeValue", Public.Utility.DateTimeToEpoch( dtTmp ) );
						break;
					case KeywordDataType.Currency:
					case KeywordDataType.Decimal:
					case KeywordDataType.SystemNumeric:
						val = column.GetValue<decimal>();
						xml.Properties.Add( "DecimalValue", column.GetValue<decimal>() );
						if( column.DataType == KeywordDataType.Currency )
							xml.Properties.Add( "CurrencyFormat", column.CurrencyFormatID );
						break;
					case KeywordDataType.Float:
						val = column.GetValue<double>();
						xml.Properties.Add( "FloatValue", column.GetValue<double>() );
						break;
					case KeywordDataType.Integer:
						val = column.GetValue<long>();
						xml.Properties.Add( "SmallNumValue", column.GetValue<long>() );
						break;
				}

				xml.Properties.Add( "Value", val );
			}

			return xml;
		}

		/// <summary>
		/// Unlike the column-info overload, this one serializes every display item, with no Display
		/// filter.
		/// </summary>
		public static Types.ElementList Serialize( DocumentDisplayItemList displayItems, Session session )
		{
			ElementList elementList = new ElementList( "DisplayColumns" );
			foreach( DocumentDisplayItem column in displayItems )
			{
				Types.Element element = UnitySerializer.Serialize( column, session );
				elementList.Add( element );
			}

			return elementList;
		}

		/// <summary>
		/// Writes the same keys as CreateElement(session, PrintFormat) without needing a session.
		/// </summary>
		public static Types.Element Serialize( PrintFormat pFormat )
		{
			Types.Element e = new Types.Element();

			e.Name = "PrintFormat";
			e.Properties.Add( "ID", pFormat.ID );
			e.Properties.Add( "Name", pFormat.Name );
			e.Properties.Add( "BottomMargin", pFormat.BottomMargin );
			e.Properties.Add( "FontID", pFormat.FontID );
			e.Properties.Add( "HorizontalGutter", pFormat.HorizontalGutter );
			e.Properties.Add( "LeftMargin", pFormat.LeftMargin );
			e.Properties.Add( "NumberOfPrintColumns", pFormat.NumberOfPrintColumns );
			e.Properties.Add( "NumberOfPrintRows", pFormat.NumberOfPrintRows );
			e.Properties.Add( "Orientation", pFormat.Orientation );
			e.Properties.Add( "OverlayFaxCompatible", pFormat.OverlayFaxCompatible );
			e.Properties.Add( "OverlayID", pFormat.OverlayID );
			e.Properties.Add( "PrintAnnotationOnDocument", pFormat.PrintAnnotationOnDocument );
			e.Properties.Add( "PrintCurrentPageInHeader", pFormat.PrintCurrentPageInHeader );
			e.Properties.Add( "PrintDateInHeader", pFormat.PrintDateInHeader );
			e.Properties.Add( "PrintTimeInHeader", pFormat.PrintTimeInHeader );
			e.Properties.Add( "PrintNoteTextAfterDocument", pFormat.PrintNoteTextAfterDocument );
			e.Properties.Add( "PrintTotalPagesInHeader", pFormat.PrintTotalPagesInHeader );
			e.Properties.Add( "PrintNoteWindowOnDocument", pFormat.PrintNoteWindowOnDocument );
			e.Properties.Add( "RightMargin", pFormat.RightMargin );
			e.Properties.Add( "ShowDocumentOverlay", pFormat.ShowDocumentOverlay );
			e.Properties.Add( "TopMargin", pFormat.TopMargin );
			e.Properties.Add( "VerticalGutter", pFormat.VerticalGutter );

			return e;
		}

		/// <summary>
		/// Writes only ID, name and queue type as Int64, without icon or bitmap IDs.
		/// </summary>
		public static Types.Element Serialize( PrintQueue pQueue )
		{
			Types.Element e = new Types.Element();

			e.Name = "PrintQueue";
			e.Properties.Add( "ID", pQueue.ID );
			e.Properties.Add( "Name", pQueue.Name );
			e.Properties.Add( "QueueType", Convert.ToInt64( pQueue.PrintQueueType ) );

			return e;
		}

		/// <summary>
		/// Writes only the job's ID and name.
		/// </summary>
		public static Types.Element Serialize( PrintJob job )
		{
			Types.Element e = new Types.Element( "PrintJob" );

			e.Properties.Add( "ID", job.ID );
			e.Properties.Add( "Name", job.Name );

			return e;
		}

		/// <summary>
		/// Serializes folders in order up to the optional limit. The limit works like maxDocs: with
		/// 1, the first folder is kept and the second breaks the loop.
		/// </summary>
		public static Types.ElementList Serialize( System.Collections.Generic.IEnumerable<Folder> results, long? maxFolders, bool includeKeywords )
		{
			Types.ElementList retLst = new Types.ElementList( "Folders" );

			foreach( Folder fi in results )
			{
				if( maxFolders != null && --maxFolders < 0 )
				{
					break;
				}

				Types.Element folderInfo = UnitySerializer.Serialize( fi, includeKeywords );

				retLst.AddFast( folderInfo );
			}

			return retLst;
		}

        /// <summary>
        /// Serializes every folder, with no limit.
        /// </summary>
        public static Types.ElementList Serialize(System.Collections.Generic.IEnumerable<Folder> results, bool includeKeywords)
        {
            return Serialize(results, null, includeKeywords);
        }

		/// <summary>
		/// Writes the base folder fields. Dates go through DateTimeToEpoch, and the folder type is
		/// written as its ID.
		/// </summary>
		public static Types.Element Serialize( Folder folder )
		{
			Types.Element element = new Types.Element( "Folder" );
			var folderIn = (System.Collections.IDictionary)element.Properties;
			folderIn[ "ID" ] = folder.ID;
			folderIn[ "Name" ] = folder.Name;
			folderIn[ "CreateDate" ] = Public.Utility.DateTimeToEpoch( folder.FolderCreateDate );
			folderIn[ "ModifiedDate" ] = Public.Utility.DateTimeToEpoch( folder.FolderCreateDate );
			folderIn[ "FolderType" ] = folder.FolderType.ID;
			folderIn[ "CreatedBy" ] = folder.UserID;
			folderIn[ "ParentFolderID" ] = folder.ParentFolderID;

			return element;
		}

		/// <summary>
		/// Builds the base element and, when requested, adds KeywordRecords serialized with the
		/// folder's own session. Each record must cast to KeywordRecord.
		/// </summary>
		internal static Types.Element Serialize(Folder folder, bool includeKeywords)
		{
			Types.Element element = Serialize(folder);
			if (includeKeywords)
			{
				Types.ElementList keywords = Serialize(folder.KeywordRecords.Cast<Meldanix.Common.Core.Keywords.KeywordRecord>(), folder.Session);
				element.SetProperty("KeywordRecords", keywords);
			}

			return element;
		}

		/// <summary>
		/// Serializes each keyword with the same session, so masking is decided once per keyword by
		/// that session's privileges.
		/// </summary>
		public static Types.ElementList Serialize( IList<Meldanix.Common.Core.Keywords.Keyword> keywords, Session session )
		{
			Types.ElementList retLst = new Types.ElementList( "Keyword" );

			foreach( Meldanix.Common.Core.Keywords.Keyword kw in keywords )
			{
				Types.Element xmlKw = UnitySerializer.Serialize( kw, session );

				retLst.AddFast( xmlKw );
			}

			return retLst;
		}

		/// <summary>
		/// Always writes KeywordType. A blank keyword adds IsBlank "true" and nothing else.
		/// Otherwise it adds IsBlank "false", the localized text LzdStr and one typed value key.
		/// DeserializeKeywordInner parses these IsBlank strings back with Convert.ToBoolean.
		/// </summary>
		public static Types.Element Serialize( Meldanix.Common.Core.Keywords.Keyword keyword, Session session )
		{
			Types.Element element = new Types.Element( "Keyword" );

			element.SetPropertyDirect( "KeywordType", keyword.KeywordType.ID );

			if( keyword.IsBlank )
			{
				element.SetPropertyDirect( "IsBlank", "true" );
			}
			else
			{
				element.SetPropertyDirect( "IsBlank", "false" );
				element.SetPropertyDirect( "LzdStr", keyword.GetLocalizedString() );

				switch( keyword.DataType )
				{
					case KeywordDataType.AlphaNumeric:
					case KeywordDataType.SystemString:
					case KeywordDataType.Masked:
					case KeywordDataType.URL:
						string normalStr = keyword.GetValue<string>();
						// For masked string types, users without the admin keywording privilege
						// get the normalized string in AlphaNumValue instead of the value.
						if( keywordShouldBeSecurityMasked( keyword, session ) )
						{
							normalStr = keyword.GetNormalizedString();
						}
						element.SetPropertyDirect( "AlphaNumValue", normalStr );
						break;

					case KeywordDataType.SystemDate:
					case KeywordDataType.DateTime:
						long epochedTime = Meldanix.Public.Utility.DateTimeToEpoch( keyword.GetValue<DateTime>() );
						element.SetPropertyDirect( "DateTimeValue", epochedTime );
						break;

					case KeywordDataType.Float:
						double doubleVal = keyword.GetValue<double>();
						element.SetPropertyDirect( "FloatValue", doubleVal );
						break;

					case KeywordDataType.Decimal:
						decimal decimalVal = keyword.GetValue<decimal>();
						element.SetPropertyDirect( "DecimalValue", decimalVal );
						break;

					case KeywordDataType.Integer:
						long longVal = keyword.GetValue<long>();
						element.SetPropertyDirect( "SmallNumValue", longVal );
						break;

					// Currency and SystemNumeric add CurrencyFormat next to DecimalValue. Plain
					// Decimal does not.
					case KeywordDataType.Currency:
					case KeywordDataType.SystemNumeric:
						decimal curVal = keyword.GetValue<decimal>();
						element.SetPropertyDirect( "DecimalValue", curVal );
						element.SetPropertyDirect( "CurrencyFormat", keyword.CurrencyFormatID );
						break;

					// Any data type not handled above throws ApplicationException, so one
					// unsupported keyword stops the whole list.
					default:
						throw new ApplicationException( "Invalid keyword type." );
				}
			}

			return element;
		}

		/// <summary>
		/// Serializes data set values with their data type as long and KeywordType, but without
		/// IsBlank or LzdStr.
		/// </summary>
		public static Types.ElementList Serialize( KeywordDataSetResults keywordDataSetResults, Session session )
		{
			Types.ElementList xmlLst = new Types.ElementList( "Keyword" );

			foreach( Meldanix.Common.Core.Keywords.Keyword kw in keywordDataSetResults )
			{
				Types.Element xmlKw = new Types.Element( "Keyword" );

				xmlKw.SetPropertyDirect( "DataType", (long)kw.DataType );
				xmlKw.SetPropertyDirect( "KeywordType", kw.KeywordType.ID );

				// Only the string types, Integer and Decimal are handled. Any other type, such as
				// DateTime, throws ApplicationException.
				switch( kw.DataType )
				{
					case KeywordDataType.AlphaNumeric:
					case KeywordDataType.Masked:
					case KeywordDataType.SystemString:
					case KeywordDataType.URL:
						string normalStr = kw.GetValue<string>();
						if( keywordShouldBeSecurityMasked( kw, session ) )
						{
							normalStr = kw.GetNormalizedString();
						}
						xmlKw.SetProperty( "AlphaNumValue", normalStr );
						break;
					case KeywordDataType.Integer:
						long longVal = kw.GetValue<long>();
						xmlKw.SetProperty( "SmallNumValue", longVal );
						break;
					case KeywordDataType.Decimal:
						decimal decVal = kw.GetValue<decimal>();
						xmlKw.SetProperty( "DecimalValue", decVal );
						break;
					default:
						throw new ApplicationException( "Invalid keyword type." );
				}

				xmlLst.Add( xmlKw );
			}

			return xmlLst;
		}

		/// <summary>
		/// Masking applies only when the keyword type is security-masked and either there is no
		/// session or the session lacks PRIV_ADMIN_KEYWORDING. For example, a masked type with an
		/// admin session returns the raw value, and with a null session the normalized string.
		/// </summary>
		static bool keywordShouldBeSecurityMasked( Meldanix.Common.Core.Keywords.Keyword kwd, Session session )
		{
			return kwd.KeywordType.IsSecurityMasked && (session == null || !User.AccessPermissions( session, ClientPrivilege.PRIV_ADMIN_KEYWORDING ));
		}

		/// <summary>
		/// Each record becomes a KeywordRecord element with its record type ID, its ID and its
		/// keywords. DeserializeKeywordRecord reads these same three keys back.
		/// </summary>
		public static Types.ElementList Serialize( IEnumerable<Meldanix.Common.Core.Keywords.KeywordRecord> records, Session session )
		{
			Types.ElementList lst = new Types.ElementList( "KeywordRecordList" );

			foreach( Meldanix.Common.Core.Keywords.KeywordRecord record in records )
			{
				Types.Element ele = new Types.Element( "KeywordRecord" );
				ele.SetProperty( "KeywordRecordType", record.KeywordRecordTypeID );
				ele.SetProperty( "ID", record.ID );
				ele.SetProperty( "Keywords", Serialize( record.Keywords, session ) );
				lst.AddFast( ele );
			}

			return lst;
		}

		#region kfiKeysetData
		/// <summary>
		/// Like the list-appending KeysetDataResults overload, this consumes the enumerator from
		/// its current position to the end.
		/// </summary>
		public static Types.ElementList Serialize( KeysetDataResults results, Session session )
		{
			Types.ElementList lst = new Types.ElementList( "KSData" );

			while( results.MoveNext() )
			{
				Types.Element ele = Serialize( results.Current, session );
				lst.AddFast( ele );
			}

			return lst;
		}
		#endregion

		#region KfiKeyset
		public static Types.ElementList Serialize( IEnumerable<Keyset> keysets, Session session )
		{
			Types.ElementList lst = new Types.ElementList( "KSList" );

			foreach( Keyset ks in keysets )
			{
				Types.Element ele = Serialize( ks, session );
				lst.AddFast( ele );
			}

			return lst;
		}

		/// <summary>
		/// Writes the same keys as CreateElement(session, Keyset) but sets them through the
		/// element's indexer.
		/// </summary>
		public static Types.Element Serialize( Keyset keyset, Session session )
		{
			Types.Element ele = new Types.Element( "Keyset" );

			ele[ "ID" ] = keyset.ID;
			ele[ "IsExternal" ] = keyset.External;
			ele[ "Name" ] = keyset.Name;
			ele[ "PrimaryKeywordType" ] = keyset.PrimaryKeywordTypeID;

			Types.ElementList kwTypes = new Types.ElementList( "KWTypes" );
			foreach( KeywordType kwType in keyset.KeywordTypes )
			{
				Types.Element xmlKwType = UnitySerializer.CreateElement( session, kwType );
				kwTypes.AddFast( xmlKwType );
			}
			ele[ "KeywordTypes" ] = kwTypes;

			return ele;
		}

		/// <summary>
		/// Builds the same KeysetData shape as the loop in the list-appending CreateElement
		/// overload: ID, the embedded keyset and the values as keywords.
		/// </summary>
		public static Types.Element Serialize( KeysetData keysetData, Session session )
		{
			Types.Element xml = new Types.Element( "KeysetData" );

			KeywordList kwList = new KeywordList();

			(xml.Properties as System.Collections.IDictionary)[ "ID" ] = keysetData.ID;
			(xml.Properties as System.Collections.IDictionary)[ "Keyset" ] = Serialize( keysetData.Keyset, session );

			// Each keyset value becomes a keyword so the keyword serializer can choose the typed
			// value key and apply masking.
			foreach( KeysetValue ksVal in keysetData.KeysetValues )
			{
				Meldanix.Common.Core.Keywords.Keyword kw = ksVal.CreateKeyword();
				kwList.Add( kw );
			}

			(xml.Properties as System.Collections.IDictionary)[ "KeysetValues" ] = UnitySerializer.Serialize( kwList, session );

			return xml;
		}
		#endregion

		/// <summary>
		/// Serializes each scan format in list order.
		/// </summary>
		public static Types.ElementList Serialize( ScanFormatList scanFormats )
		{
			Types.ElementList scanFormatList = new Types.ElementList( "ScanFormat" );

			foreach( ScanFormat sf in scanFormats )
			{
				Types.Element scanFormatXml = Serialize( sf );
				scanFormatList.AddFast( scanFormatXml );
			}

			return scanFormatList;
		}
		
		/// <summary>
		/// Writes scan settings under short lowercase keys, copying each value without conversion.
		/// </summary>
		public static Types.Element Serialize( ScanFormat scanFormat)
		{
			Types.Element sfXml = new Types.Element( "ScanFormat" );

			sfXml.SetPropertyDirect( "formatnum", scanFormat.ID );
			sfXml.SetPropertyDirect( "formatname", scanFormat.Name );
			sfXml.SetPropertyDirect( "autorotate", scanFormat.AutoRotate );
			sfXml.SetPropertyDirect( "bitsperpixel", scanFormat.BitsPerPixel );
			sfXml.SetPropertyDirect( "colorgreybw", scanFormat.ColorGreyBlackWhite );
			sfXml.SetPropertyDirect( "dotsperinch", scanFormat.DotsPerInch );
			sfXml.SetPropertyDirect( "duplex", scanFormat.Duplex );
			sfXml.SetPropertyDirect( "fileformat", scanFormat.FileFormat );
			sfXml.SetPropertyDirect( "manualfeed", scanFormat.ManualFeed );
			sfXml.SetPropertyDirect( "multidoc", scanFormat.MultipleDocuments );
			sfXml.SetPropertyDirect( "onedoc", scanFormat.OneDocument );
			sfXml.SetPropertyDirect( "pagesperdoc", scanFormat.PagesPerDocument );
			sfXml.SetPropertyDirect( "scanheight", scanFormat.ScanHeight );
			sfXml.SetPropertyDirect( "scansystem", scanFormat.AcquisitionType );
			sfXml.SetPropertyDirect( "scanwidth", scanFormat.ScanWidth );
			sfXml.SetPropertyDirect( "sfoptions", scanFormat.RawOptions );
			sfXml.SetPropertyDirect( "xfermethod", scanFormat.XFEMethod );
			sfXml.SetPropertyDirect( "registernum", scanFormat.RegisterID );
			sfXml.SetPropertyDirect( "kfinicontents", scanFormat.Contents );
			sfXml.SetPropertyDirect( "scansource", scanFormat.ScanSource );
			sfXml.SetPropertyDirect( "disksource", scanFormat.DiskSource );

			return sfXml;
		}

		/// <summary>
		/// Maps the numeric TextSearchType property of a text search request.
		/// DeserializeTextSearchQuery accepts only the member with value 2 and rejects 0 and 1.
		/// </summary>
		private enum TextSearchType: int
		{
			None = 0,
			IDOLFullTextSearch = 1,
			OnBaseFullText = 2,
		}

		/// <summary>
		/// For each version, writes release data plus the IDs of the version's rendition and of
		/// that rendition's revision, so clients can locate the stored content.
		/// </summary>
		public static Types.ElementList Serialize( VersionList versions )
		{
			Types.ElementList versionsElement = new Types.ElementList( "Version" );

			foreach( Version vers in ( VersionList )versions )
			{
				Types.Element e = new Types.Element( "Version" );

				// The release date goes through DateTimeToEpoch. The version's Name is written as
				// ReleaseName.
				e.SetProperty( "ReleaseDate", Public.Utility.DateTimeToEpoch( vers.ReleaseDate ) );
				e.SetProperty( "ReleaseName", vers.Name );
				e.SetProperty( "ReleaseUserID", vers.ReleaseUserID );
				e.SetProperty( "ID", vers.ID );

				e.SetProperty( "RenditionID", vers.Rendition.ID );
				e.SetProperty( "RevisionID", vers.Rendition.Revision.ID );

				versionsElement.AddFast( e );
			}

			return versionsElement;
		}

		/// <summary>
		/// Writes only the revision ID and the file type ID of its default rendition.
		/// </summary>
		public static Types.Element Serialize( Revision revision )
		{
			Types.Element revisionInfo = new Types.Element( "Revision" );

			revisionInfo.SetProperty( "ID", revision.ID );
			revisionInfo.SetProperty( "DefaultRenditionFileType", revision.DefaultRendition.FileType.ID );

			return revisionInfo;
		}

		/// <summary>
		/// Writes each revision with its default rendition file type and a nested list of every
		/// rendition, including a page count.
		/// </summary>
		public static Types.ElementList Serialize( RevisionList revisions )
		{
			Types.ElementList revisionInfos = new Types.ElementList( "Revision" );

			foreach( Revision rev in ( RevisionList )revisions )
			{
				Types.Element revisionInfo = new Types.Element( "Revision" );
				revisionInfo.SetProperty( "ID", rev.ID );

				revisionInfo.SetProperty( "DefaultRenditionFileType", rev.DefaultRendition.FileType.ID );

				// Renditions

				Types.ElementList renditions = new Types.ElementList( "Rendition" );

				foreach( Rendition ren in rev.Renditions )
				{
					Types.Element rendition = new Types.Element( "Rendition" );

					rendition.SetProperty( "FileType", ren.FileType.ID );
					rendition.SetProperty( "Comment", ren.Comment );
					rendition.SetProperty( "CreationDate", Public.Utility.DateTimeToEpoch( ren.Date ) );
					rendition.SetProperty( "CreatedBy", ren.UserID );
					rendition.SetProperty( "FileExtension", ren.FileExtension );

					// The stored page collection is trusted only when it has more than one page
					// and the display type is not ASCII, TIFFImageLarge or OLEPicture. For
					// example, a 5-page image rendition reports 5.
					if( ren.Pages.Count > 1
						&& ren.DisplayType != DisplayType.ASCII
						&& ren.DisplayType != DisplayType.TIFFImageLarge
						&& ren.DisplayType != DisplayType.OLEPicture )
					{
						rendition.SetProperty( "NumberOfPages", ren.Pages.Count );
					}
					else
					{
						// Otherwise the count comes from a document properties query: the text
						// page-count option for ASCII, the OLE option for everything else,
						// including single-page renditions.
						DocumentProperties.QueryParameters pageQueryParams = new DocumentProperties.QueryParameters();
						if( ren.DisplayType == DisplayType.ASCII )
						{
							pageQueryParams.GetPageCountForText = true;
						}
						else
						{
							pageQueryParams.GetPageCountForOLE = true;
						}

						DocumentProperties docProps = DocumentProperties.GetDocumentProperties( rev.Document.Session, ren, DocumentProperties.QueryFlags.Static,
							pageQueryParams );

						rendition.SetProperty( "NumberOfPages", docProps.RenderingInfo.PageCount );
					}

					renditions.AddFast( rendition );
				}

				// The nested list is stored under the lowercase key "renditions".
				revisionInfo.SetProperty( "renditions", renditions );
				revisionInfos.Add( revisionInfo );
			}

			return revisionInfos;
		}

		/// <summary>
		/// Writes the user summary, with Disabled taken from IsDeleted.
		/// </summary>
		public static Types.Element Serialize( UserInfo user )
		{
			Types.Element userElem = new Types.Element( "User" );

			userElem.SetProperty( "ID", user.ID );
			userElem.SetProperty( "DisplayName", user.DisplayName );
			userElem.SetProperty( "RealName", user.RealName );
			userElem.SetProperty( "Name", user.Name );
			userElem.SetProperty( "Disabled", user.IsDeleted );
			userElem.SetProperty( "EmailAddress", user.EmailAddress );

			return userElem;
		}
		
		/// <summary>
		/// Writes the same keys as the UserInfo overload, but Disabled comes from
		/// Settings.DeletedUser. The three named-license flags are added only when requested.
		/// </summary>
		public static Types.Element Serialize( User user, bool addNamedLicenses )
		{
			Types.Element userElem = new Types.Element( "User" );

			userElem.SetProperty( "ID", user.ID );
			userElem.SetProperty( "DisplayName", user.DisplayName );
			userElem.SetProperty( "RealName", user.RealName );
			userElem.SetProperty( "Name", user.Name );
			userElem.SetProperty( "Disabled", user.Settings.DeletedUser );
			userElem.SetProperty( "EmailAddress", user.EmailAddress );

			// Include Named User License information
			if( addNamedLicenses )
			{
				userElem.SetProperty( "NamedClient", user.LicenseOptions.NamedUser );
				userElem.SetProperty( "NamedWorkflow", user.LicenseOptions.NamedWorkflowUser );
				userElem.SetProperty( "NamedWorkView", user.LicenseOptions.NamedWorkViewUser );
			}

			return userElem;
		}


		/// <summary>
		/// Writes only the institution's ID and name.
		/// </summary>
		public static Types.Element Serialize( Institution institution )
		{
			Types.Element userElem = new Types.Element( "Institution" );

			userElem.SetProperty( "ID", institution.ID );
			userElem.SetProperty( "Name", institution.Name );

			return userElem;
		}
	
		/// <summary>
		/// Writes a role's ID and name. The rolestable overload further down produces the same
		/// shape.
		/// </summary>
		public static Types.Element Serialize( IRole role )
		{
			var element = new Types.Element( "Role" );
			element.Properties.Add( "ID", role.ID );
			element.Properties.Add( "Name", role.Name );
			return element;
		}

		/// <summary>
		/// Builds a full-text query from a request element. It first validates the search string
		/// and type, then applies sort, display, custom query, type, keyword, record, date, note
		/// and ID-range constraints in that order. SortBy, CustomQueries, QueryKeywords,
		/// QueryRecords, DateRanges and DocumentRanges are iterated directly, so callers must
		/// always supply them, possibly empty. DisplayField is optional.
		/// </summary>
		internal static ILegacyQuery DeserializeTextSearchQuery( Types.Element docQryElem, Session session )
		{
			ILegacyQuery query = null;

			string fullTextSearchString = ( docQryElem.GetProperty( "FullTextSearchString" ) ).ToString();
			TextSearchType selectedTextSearchType = (TextSearchType)Convert.ToInt64( docQryElem.GetProperty( "TextSearchType" ) );

			// An empty search string throws InvalidOperationException before any query object is
			// created.
			if ( string.IsNullOrEmpty( fullTextSearchString ) )
			{
				throw new InvalidOperationException( "FullTextSearchString cannot be blank if specified." );
			}

			// Only the text search type with value 2 is accepted; every other value throws. The
			// query is created with PagesWithHits set to 0 before the search term is applied.
			if ( selectedTextSearchType == TextSearchType.OnBaseFullText )
			{
				query = new Meldanix.FullText.PseudoIDOLQuery( session );
				query.PagesWithHits = 0;
			}
			else
			{
				throw new InvalidOperationException( "Invalid Text Search Type is provided" );
			}

			query.SetSearchTerm( fullTextSearchString );

			Types.ElementList sortByList = docQryElem.GetProperty( "SortBy" ) as Types.ElementList;

			foreach( Types.Element elem in sortByList )
			{
				long keywordType = Convert.ToInt64( elem.GetProperty( "KeywordType" ) );
				long attribute = Convert.ToInt64( elem.GetProperty( "Attribute" ) );
				// Ascending goes through Convert.ToBoolean, so a missing value means descending.
				DisplayItemOrder order = Convert.ToBoolean( elem.GetProperty( "Ascending" ) ) ? DisplayItemOrder.Ascending : DisplayItemOrder.Descending;

				// A positive KeywordType sorts by that keyword type. Otherwise Attribute is used,
				// so KeywordType 0 with Attribute 3 sorts by attribute 3.
				if( keywordType > 0 )
					query.AddSortKeywordType( keywordType, order );
				else
					query.AddSortAttribute( ( DisplayItemAttribute )attribute, order );
			}

			Types.ElementList displayFieldList = docQryElem.GetProperty( "DisplayField" ) as Types.ElementList;
			if( displayFieldList != null )
			{
				foreach( Types.Element elem in displayFieldList )
				{
					long keywordType = Convert.ToInt64( elem.GetProperty( "KeywordType" ) );
					long attribute = Convert.ToInt64( elem.GetProperty( "Attribute" ) );

					if( keywordType > 0 )
						query.AddDisplayKeywordType( keywordType );
					else
						query.AddDisplayAttribute( ( DisplayItemAttribute )attribute );
				}
			}

			Types.ElementList customQueries = docQryElem.GetProperty( "CustomQueries" ) as Types.ElementList;
			// Zero or one custom query is allowed and more throws. A listed query must be found
			// and be of type FullText or HTMLFullText; otherwise InvalidOperationException reports
			// its name, ID and type.
			if( customQueries.Count > 1 )
			{
				throw new InvalidOperationException( "No more than one custom query is allowed per document query." );
			}

			Types.Element cust = null;
			if( EnumerableUtils.TryGetFirstItem( customQueries, out cust ) )
			{
				long id = Convert.ToInt64( cust.GetProperty( "ID" ) );
				Meldanix.Core.CustomQuery custQueryObj = Meldanix.Core.CustomQuery.GetCustomQueries( session, Services.Core.unityAPICustomQueryDelegate ).Find( id );
				if( custQueryObj != null && (custQueryObj.Type == CustomQueryType.FullText || custQueryObj.Type == CustomQueryType.HTMLFullText) )
				{
					query.AddCustomQueryConstraint( custQueryObj );
				}
				else
				{
					throw new InvalidOperationException( $"Cannot specify a CustomQuery 'FullTextSearchString' without adding a CustomQuery of type 'FullText' or 'HTMLFullText'; custom query '{custQueryObj?.Name}' ({custQueryObj?.ID}) is type '{custQueryObj?.Type.ToString()}'." );
				}
			}



			// Both type constraints are read as comma-separated IDs, for example "101,102", and
			// resolved through getListFromIDs.
			string dtgs = Convert.ToString( docQryElem.GetProperty( "DocumentTypeGroups" ) );
			if( !string.IsNullOrEmpty( dtgs ) )
			{
				foreach( Meldanix.Core.DocumentTypeGroup dtg in getListFromIDs<Meldanix.Core.DocumentTypeGroup>( dtgs, Meldanix.Core.DocumentTypeGroup.GetDocumentTypeGroups( session ) ) )
				{
					query.AddDocumentTypeGroupConstraint( dtg );
				}
			}

			string dts = Convert.ToString( docQryElem.GetProperty( "DocumentTypes" ) );
			if( !string.IsNullOrEmpty( dts ) )
			{
				foreach( Meldanix.Core.DocumentType dt in getListFromIDs<Meldanix.Core.DocumentType>( dts, Meldanix.Core.DocumentType.GetDocumentTypes( session ) ) )
				{
					query.AddDocumentTypeConstraint( dt );
				}
			}

			Types.ElementList queryKeywords = docQryElem.GetProperty( "QueryKeywords" ) as Types.ElementList;

			foreach( Types.Element queryKeywordElement in queryKeywords )
			{
				KeywordOperator keywordOperator;
				KeywordRelation keywordRelation;
				Meldanix.Common.Core.Keywords.Keyword keyword;
				deserializeQueryKeyword( queryKeywordElement, session, out keyword, out keywordOperator, out keywordRelation );

				// Blank keywords are skipped, so a criterion sent with IsBlank true adds no
				// constraint.
				if( !keyword.IsBlank )
				{
					query.AddKeywordConstraint( keyword, keywordOperator, keywordRelation );
				}
			}

			Types.ElementList queryRecords = docQryElem.GetProperty( "QueryRecords" ) as Types.ElementList;

			foreach( Types.Element queryRecordElement in queryRecords )
			{
				long queryRecordTypeID = Convert.ToInt64( queryRecordElement.GetProperty( "KeywordRecordType" ) );
				// The record type is looked up by ID in the session's data source before its
				// keywords are added to a QueryRecord.
				Meldanix.Common.Core.Keywords.KeywordRecordType queryRecordType = Meldanix.Common.Core.Keywords.KeywordRecordType.GetKeywordRecordTypes( session.DataSourceName ).Find( queryRecordTypeID );

				string relation = Convert.ToString( queryRecordElement.GetProperty( "Relation" ) );
				// Enum.IsDefined with a string accepts only exact member names, case-sensitively,
				// so numeric text such as "1" is rejected with ApplicationException.
				if( !Enum.IsDefined( typeof( KeywordRelation ), relation ) )
				{
					throw new ApplicationException( "Invalid keyword relation." );
				}
				KeywordRelation queryRelation = (KeywordRelation)Enum.Parse( typeof( KeywordRelation ), relation );

				// Query records created here use KeyQueryType.AllDocument. The folder query uses
				// AllFolder instead.
				QueryRecord queryRecord = new QueryRecord( session, queryRecordType, KeyQueryType.AllDocument );

				Types.ElementList queryRecordKeywords = queryRecordElement.GetProperty( "QueryKeywords" ) as Types.ElementList;

				foreach( Types.Element queryKeywordElement in queryRecordKeywords )
				{
					KeywordOperator keywordOperator;
					KeywordRelation keywordRelation;
					Meldanix.Common.Core.Keywords.Keyword keyword;
					deserializeQueryKeyword( queryKeywordElement, session, out keyword, out keywordOperator, out keywordRelation );

					if( !keyword.IsBlank )
					{
						queryRecord.AddKeyword( keyword, keywordOperator, keywordRelation );
					}
				}

				query.AddKeywordRecordConstraint( queryRecord, queryRelation );
			}

			Types.ElementList dateRanges = docQryElem.GetProperty( "DateRanges" ) as Types.ElementList;

			foreach( Types.Element dateRange in dateRanges )
			{
				DateTime fromDate = Meldanix.Public.Utility.EpochToDateTime( Convert.ToInt64( dateRange.GetProperty( "From" ) ) );
				DateTime toDate = Meldanix.Public.Utility.EpochToDateTime( Convert.ToInt64( dateRange.GetProperty( "To" ) ) );

				// A From date falling on the calendar day of DateTime.MinValue snaps to MinValue,
				// and a To date on the day of DateTime.MaxValue snaps to MaxValue, whatever time
				// of day the epoch conversion produced. Open-ended ranges thus reach the extreme
				// bounds.
				if( fromDate.Date.Equals( DateTime.MinValue.Date ) )
				{
					fromDate = DateTime.MinValue;
				}

				if( toDate.Date.Equals( DateTime.MaxValue.Date ) )
				{
					toDate = DateTime.MaxValue;
				}

				query.AddDateRangeConstraint( fromDate, toDate );
			}

			string ntsCSV = Convert.ToString( docQryElem.GetProperty( "NoteTypes" ) );
			if( !string.IsNullOrEmpty( ntsCSV ) )
			{
				// All listed note types are gathered into a single note constraint holding their
				// IDs.
				List<NoteType> nts = getListFromIDs<NoteType>( ntsCSV, NoteType.GetNoteTypes( session ) );
				Meldanix.Common.Core.IDOL.NoteConstraint noteConstraint = new Meldanix.Common.Core.IDOL.NoteConstraint();
				foreach( NoteType nt in nts )
				{
					noteConstraint.NoteTypeIDs.Add( nt.ID );
				}
				query.AddNoteConstraint( noteConstraint );
			}

			Types.ElementList documentRanges = docQryElem.GetProperty( "DocumentRanges" ) as Types.ElementList;

			foreach( Types.Element documentRange in documentRanges )
			{
				// Document ranges are pairs of document IDs passed straight to the query.
				long from = Convert.ToInt64( documentRange.GetProperty( "From" ) );
				long to = Convert.ToInt64( documentRange.GetProperty( "To" ) );

				query.AddDocumentRangeConstraint( from, to );
			}

			return query;
		}
		
		/// <summary>
		/// Builds a DocumentQuery from the same request properties as the text search, without a
		/// search string but with Distinct. DateRanges, DocumentRanges, SortBy, CustomQueries,
		/// QueryKeywords and QueryRecords are iterated directly, so they must be present.
		/// </summary>
		public static DocumentQuery DeserializeDocumentQuery( Types.Element docQryElem, Session session )
		{
			DocumentQuery query = new DocumentQuery( session );

			// Group, type and note type filters are comma-separated ID strings. An empty or
			// missing string adds no filter.
			string dtgidcsv = Convert.ToString( docQryElem.GetProperty( "DocumentTypeGroups" ) );

			if( !string.IsNullOrEmpty( dtgidcsv ) )
			{
				foreach( DocumentTypeGroup dtg in getListFromIDs<DocumentTypeGroup>( dtgidcsv, DocumentTypeGroup.GetDocumentTypeGroups( session ) ) )
				{
					query.AddDocumentTypeGroup( dtg );
				}
			}

			string dtidcsv = Convert.ToString( docQryElem.GetProperty( "DocumentTypes" ) );

			if( !string.IsNullOrEmpty( dtidcsv ) )
			{
				foreach( DocumentType dt in getListFromIDs<DocumentType>( dtidcsv, DocumentType.GetDocumentTypes( session ) ) )
				{
					query.AddDocumentType( dt );
				}
			}

			string ntsCSV = Convert.ToString( docQryElem.GetProperty( "NoteTypes" ) );

			if( !string.IsNullOrEmpty( ntsCSV ) )
			{
				foreach( NoteType nt in getListFromIDs<NoteType>( ntsCSV, NoteType.GetNoteTypes( session ) ) )
				{
					query.AddNoteType( nt );
				}
			}

			Types.ElementList dateRanges = docQryElem.GetProperty( "DateRanges" ) as Types.ElementList;

			foreach( Types.Element dtRange in dateRanges )
			{
				DateTime fromDate = Meldanix.Public.Utility.EpochToDateTime( Convert.ToInt64( dtRange.GetProperty( "From" ) ) );
				DateTime toDate = Meldanix.Public.Utility.EpochToDateTime( Convert.ToInt64( dtRange.GetProperty( "To" ) ) );

				// Applies the same day-based snapping to DateTime.MinValue and DateTime.MaxValue
				// as the text search query.
				if( fromDate.Date.Equals( DateTime.MinValue.Date ) )
				{
					fromDate = DateTime.MinValue;
				}

				if( toDate.Date.Equals( DateTime.MaxValue.Date ) )
				{
					toDate = DateTime.MaxValue;
				}

				query.AddDateRange( fromDate, toDate );
			}

			Types.ElementList idRanges = ( docQryElem.GetProperty( "DocumentRanges" ) ) as Types.ElementList;

			foreach( Types.Element idRange in idRanges )
			{
				long fromID = Convert.ToInt64( idRange.GetProperty( "From" ) );
				long toID = Convert.ToInt64( idRange.GetProperty( "To" ) );

				query.AddIDRange( fromID, toID );
			}

			Types.ElementList sortBy = ( docQryElem.GetProperty( "SortBy" ) ) as Types.ElementList;

			foreach( Types.Element part in sortBy )
			{
				long keywordType = Convert.ToInt64( part.GetProperty( "KeywordType" ) );
				long attribute = Convert.ToInt64( part.GetProperty( "Attribute" ) );
				DisplayItemOrder order = Convert.ToBoolean( part.GetProperty( "Ascending" ) ) ? DisplayItemOrder.Ascending : DisplayItemOrder.Descending;

				// A positive KeywordType chooses keyword sorting; otherwise the Attribute value is
				// cast to DisplayItemAttribute.
				if( keywordType > 0 )
					query.AddSortKeywordType( keywordType, order );
				else
					query.AddSortAttribute( ( DisplayItemAttribute )attribute, order );
			}

			Types.ElementList displayFieldList = docQryElem.GetProperty( "DisplayField" ) as Types.ElementList;
			if( displayFieldList != null )
			{
				foreach( Types.Element part in displayFieldList )
				{
					long keywordType = Convert.ToInt64( part.GetProperty( "KeywordType" ) );
					long attribute = Convert.ToInt64( part.GetProperty( "Attribute" ) );

					if( keywordType > 0 )
						query.AddDisplayKeywordType( keywordType );
					else
						query.AddDisplayAttribute( ( DisplayItemAttribute )attribute );
				}
			}

			Types.ElementList customQueries = docQryElem.GetProperty( "CustomQueries" ) as Types.ElementList;

			// More than one custom query throws. Unlike the text search path, the single query is
			// added without any type check.
			if( customQueries.Count > 1 )
			{
				throw new InvalidOperationException( "No more than one custom query is allowed per document query." );
			}

			Types.Element cust = null;

			if( EnumerableUtils.TryGetFirstItem( customQueries, out cust ) )
			{
				long id = Convert.ToInt64( cust.GetProperty( "ID" ) );
				CustomQuery custQueryObj = CustomQuery.GetCustomQueries( session, Services.Core.unityAPICustomQueryDelegate ).Find( id );
				query.AddCustomQuery( custQueryObj );
			}

			Types.ElementList queryKeywords = docQryElem.GetProperty( "QueryKeywords" ) as Types.ElementList;

			foreach( Types.Element queryKeywordElement in queryKeywords )
			{
				KeywordOperator keywordOperator;
				KeywordRelation keywordRelation;
				Meldanix.Common.Core.Keywords.Keyword keyword;
				deserializeQueryKeyword( queryKeywordElement, session, out keyword, out keywordOperator, out keywordRelation );

				// Blank keywords are skipped, so empty criteria never reach the query.
				if( !keyword.IsBlank )
				{
					query.AddKeyword( keyword, keywordOperator, keywordRelation );
				}
			}

			Types.ElementList queryRecords = docQryElem.GetProperty( "QueryRecords" ) as Types.ElementList;

			foreach( Types.Element queryRecordElement in queryRecords )
			{
				long queryRecordTypeID = Convert.ToInt64( queryRecordElement.GetProperty( "KeywordRecordType" ) );
				Meldanix.Common.Core.Keywords.KeywordRecordType queryRecordType = Meldanix.Common.Core.Keywords.KeywordRecordType.GetKeywordRecordTypes( session.DataSourceName ).Find( queryRecordTypeID );

				string relation = Convert.ToString( queryRecordElement.GetProperty( "Relation" ) );
				// Relation must be an exact KeywordRelation member name; anything else throws
				// ApplicationException.
				if( !Enum.IsDefined( typeof( KeywordRelation ), relation ) )
				{
					throw new ApplicationException( "Invalid keyword relation." );
				}
				KeywordRelation queryRelation = (KeywordRelation)Enum.Parse( typeof( KeywordRelation ), relation );

				QueryRecord queryRecord = new QueryRecord( session, queryRecordType, KeyQueryType.AllDocument );

				Types.ElementList queryRecordKeywords = queryRecordElement.GetProperty( "QueryKeywords" ) as Types.ElementList;

				foreach( Types.Element queryKeywordElement in queryRecordKeywords )
				{
					KeywordOperator keywordOperator;
					KeywordRelation keywordRelation;
					Meldanix.Common.Core.Keywords.Keyword keyword;
					deserializeQueryKeyword( queryKeywordElement, session, out keyword, out keywordOperator, out keywordRelation );

					if( !keyword.IsBlank )
					{
						queryRecord.AddKeyword( keyword, keywordOperator, keywordRelation );
					}
				}

				query.AddKeywordRecord( queryRecord, queryRelation );
			}

			// Convert.ToBoolean returns false for a missing (null) value, so Distinct defaults to
			// off.
			bool distinct = Convert.ToBoolean( docQryElem.GetProperty( "Distinct" ) );
			query.Distinct = distinct;

			return query;
		}
		
		/// <summary>
		/// Builds a FolderQuery from folder types, date ranges, folder ID ranges, keywords and
		/// keyword records. DateRanges, FolderRanges, QueryKeywords and QueryRecords are iterated
		/// directly and must be present.
		/// </summary>
		public static FolderQuery DeserializeFolderQuery( Types.Element folderQueryElement, Session session )
		{
			FolderQuery query = new FolderQuery( session );

			string fldTypeidcsv = Convert.ToString( folderQueryElement.GetProperty( "FolderTypes" ) );

			if( !string.IsNullOrEmpty( fldTypeidcsv ) )
			{
				foreach( FolderType fldType in getListFromIDs<FolderType>( fldTypeidcsv, FolderType.GetFolderTypes( session ) ) )
				{
					query.AddFolderType( fldType );
				}
			}

			Types.ElementList dateRanges = folderQueryElement.GetProperty( "DateRanges" ) as Types.ElementList;

			foreach( Types.Element dtRange in dateRanges )
			{
				DateTime fromDate = Meldanix.Public.Utility.EpochToDateTime( Convert.ToInt64( dtRange.GetProperty( "From" ) ) );
				DateTime toDate = Meldanix.Public.Utility.EpochToDateTime( Convert.ToInt64( dtRange.GetProperty( "To" ) ) );

				// Uses the same day-based snapping to the DateTime extremes as the document
				// queries.
				if( fromDate.Date.Equals( DateTime.MinValue.Date ) )
				{
					fromDate = DateTime.MinValue;
				}

				if( toDate.Date.Equals( DateTime.MaxValue.Date ) )
				{
					toDate = DateTime.MaxValue;
				}

				query.AddDateRange( fromDate, toDate );
			}

			// Folder ID ranges are read from FolderRanges rather than DocumentRanges.
			Types.ElementList idRanges = folderQueryElement.GetProperty( "FolderRanges" ) as Types.ElementList;

			foreach( Types.Element idRange in idRanges )
			{
				long fromID = Convert.ToInt64( idRange.GetProperty( "From" ) );
				long toID = Convert.ToInt64( idRange.GetProperty( "To" ) );

				query.AddIDRange( fromID, toID );
			}

			Types.ElementList queryKeywords = folderQueryElement.GetProperty( "QueryKeywords" ) as Types.ElementList;

			foreach( Types.Element queryKeywordElement in queryKeywords )
			{
				KeywordOperator keywordOperator;
				KeywordRelation keywordRelation;
				Meldanix.Common.Core.Keywords.Keyword keyword;
				deserializeQueryKeyword( queryKeywordElement, session, out keyword, out keywordOperator, out keywordRelation );

				if( !keyword.IsBlank )
				{
					query.AddKeyword( keyword, keywordOperator, keywordRelation );
				}
			}

			Types.ElementList queryRecords = folderQueryElement.GetProperty( "QueryRecords" ) as Types.ElementList;

			foreach( Types.Element queryRecordElement in queryRecords )
			{
				long queryRecordTypeID = Convert.ToInt64( queryRecordElement.GetProperty( "KeywordRecordType" ) );
				Meldanix.Common.Core.Keywords.KeywordRecordType queryRecordType = Meldanix.Common.Core.Keywords.KeywordRecordType.GetKeywordRecordTypes( session.DataSourceName ).Find( queryRecordTypeID );

				string relation = Convert.ToString( queryRecordElement.GetProperty( "Relation" ) );
				if( !Enum.IsDefined( typeof( KeywordRelation ), relation ) )
				{
					throw new ApplicationException( "Invalid keyword relation." );
				}
				KeywordRelation queryRelation = (KeywordRelation)Enum.Parse( typeof( KeywordRelation ), relation );

				// Folder query records use KeyQueryType.AllFolder.
				QueryRecord queryRecord = new QueryRecord( session, queryRecordType, KeyQueryType.AllFolder );

				Types.ElementList queryRecordKeywords = queryRecordElement.GetProperty( "QueryKeywords" ) as Types.ElementList;

				foreach( Types.Element queryKeywordElement in queryRecordKeywords )
				{
					KeywordOperator keywordOperator;
					KeywordRelation keywordRelation;
					Meldanix.Common.Core.Keywords.Keyword keyword;
					deserializeQueryKeyword( queryKeywordElement, session, out keyword, out keywordOperator, out keywordRelation );

					if( !keyword.IsBlank )
					{
						queryRecord.AddKeyword( keyword, keywordOperator, keywordRelation );
					}
				}

				query.AddKeywordRecord( queryRecord, queryRelation );
			}

			return query;
		}

		/// <summary>
		/// Validates Operator before Relation, so a request with both invalid reports the operator.
		/// Each must be an exact enum member name. The keyword itself comes from the nested Keyword
		/// element.
		/// </summary>
		private static void deserializeQueryKeyword( Types.Element queryKwdElem, Session session, out Meldanix.Common.Core.Keywords.Keyword keyword, out KeywordOperator op, out KeywordRelation relation )
		{
			string operatorName = Convert.ToString( queryKwdElem.GetProperty( "Operator" ) );
			if( !Enum.IsDefined( typeof( KeywordOperator ), operatorName ) )
			{
				throw new ApplicationException( "Invalid keyword operator." );
			}
			op = (KeywordOperator)Enum.Parse( typeof( KeywordOperator ), operatorName );
			 
			string relationName = Convert.ToString( queryKwdElem.GetProperty( "Relation" ) );
			if( !Enum.IsDefined( typeof( KeywordRelation ), relationName ) )
			{
				throw new ApplicationException( "Invalid keyword relation." );
			}
			relation = (KeywordRelation)Enum.Parse( typeof( KeywordRelation ), relationName );

			keyword = DeserializeKeyword( queryKwdElem, session );
		}

		/// <summary>
		/// Expects the keyword nested under a Keyword property, as in query criteria.
		/// DeserializeKeywordInner takes the keyword element directly.
		/// </summary>
		public static Meldanix.Common.Core.Keywords.Keyword DeserializeKeyword( Types.Element element, Session session )
		{
			return DeserializeKeywordInner( ( element.GetProperty( "Keyword" ) as Types.Element ), session );
		}

		/// <summary>
		/// Rebuilds a keyword from the element layout that Serialize(Keyword) writes. The value key
		/// is chosen by the data type of the keyword type found in the session's data source, not
		/// by any DataType property in the element.
		/// </summary>
		public static Meldanix.Common.Core.Keywords.Keyword DeserializeKeywordInner( Types.Element kwdElem, Session session )
		{
			long kwdTypeID = Convert.ToInt64( kwdElem.GetProperty( "KeywordType" ) );
			KeywordType kwdType = KeywordType.GetKeywordTypes( session.DataSourceName ).Find( kwdTypeID );

			Meldanix.Common.Core.Keywords.Keyword kwd = KeywordType.CreateKeyword( session, kwdType );

			// Accepts the strings "true"/"false" written by the serializer as well as booleans. A
			// missing IsBlank counts as false.
			if( Convert.ToBoolean( kwdElem.GetProperty( "IsBlank" ) ) )
			{
				kwd.SetBlank();
			}
			else
			{
				switch( kwdType.DataType )
				{
					case KeywordDataType.AlphaNumeric:
					case KeywordDataType.Masked:
					case KeywordDataType.SystemString:
					case KeywordDataType.URL:
						string asStr = Convert.ToString( kwdElem.GetProperty( "AlphaNumValue" ) );
						kwd.SetValue( asStr );
						break;

					case KeywordDataType.DateTime:
					case KeywordDataType.SystemDate:
						DateTime dtValue = Meldanix.Public.Utility.EpochToDateTime( Convert.ToInt64( kwdElem.GetProperty( "DateTimeValue" ) ) );
						kwd.SetValue( dtValue );
						break;

					case KeywordDataType.Float:
						double dblValue = Convert.ToDouble( kwdElem.GetProperty( "FloatValue" ) );
						kwd.SetValue( dblValue );
						break;

					case KeywordDataType.Decimal:
						// For a masked Decimal or Integer keyword whose element carries MaskValue,
						// the normalized string is set instead of the typed value. Appending ""
						// turns the value into text and a null into an empty string.
						if(kwd.IsMasked && kwdElem.ContainsProperty("MaskValue"))
						{
                            kwd.SetNormalizedString(kwdElem.GetProperty("MaskValue")+ "");
						}
						else
						{
							decimal decValue = Convert.ToDecimal( kwdElem.GetProperty( "DecimalValue" ) );
                            kwd.SetValue(decValue);
						}
						break;

					case KeywordDataType.Integer:
						if(kwd.IsMasked && kwdElem.ContainsProperty("MaskValue"))
						{
							kwd.SetNormalizedString(kwdElem.GetProperty("MaskValue")+"");
						}
						else
						{
							long lngValue = Convert.ToInt64(kwdElem.GetProperty("SmallNumValue"));
							kwd.SetValue(lngValue);
						}
						break;

					case KeywordDataType.Currency:
					case KeywordDataType.SystemNumeric:
						decimal currValue = Convert.ToDecimal( kwdElem.GetProperty( "DecimalValue" ) );
						// A currency format is applied only when CurrencyFormat is a non-empty
						// string ID that resolves to a format. A value of another type, such as a
						// boxed long, leaves the keyword's format unchanged.
						object objCurrencyFormat = kwdElem.GetProperty( "CurrencyFormat" );

						string currencyFormatIDStr = objCurrencyFormat as string;
						if( !string.IsNullOrEmpty( currencyFormatIDStr ) )
						{
							long currencyFormatID = Convert.ToInt64( currencyFormatIDStr );
							Meldanix.Common.Core.CurrencyFormat currencyFormat = (Meldanix.Common.Core.CurrencyFormat)session.CurrencyFormatProvider.GetCurrencyFormatByID( currencyFormatID );
							if( currencyFormat != null )
							{
								kwd.TrySetCurrencyFormat( currencyFormat );
							}
						}

						// The value is set after any currency format change.
						kwd.SetValue( currValue );
						break;

					// An unhandled data type throws ApplicationException.
					default:
						throw new ApplicationException( "Invalid keyword type." );
				}
			}

			return kwd;
		}

		/// <summary>
		/// Rebuilds a keyword record from KeywordRecordType, Keywords and ID. Record type 0,
		/// including a missing value since Convert.ToInt64 of null gives 0, creates a new
		/// standalone record type instead of a lookup.
		/// </summary>
		public static Meldanix.Common.Core.Keywords.KeywordRecord DeserializeKeywordRecord( Types.Element element, Session session )
		{
			long recordTypeID = Convert.ToInt64( element.Properties[ "KeywordRecordType" ] );

			Meldanix.Common.Core.Keywords.KeywordRecordType recordType = null;
			if( recordTypeID != (long)0 )
			{
				recordType = Meldanix.Common.Core.Keywords.KeywordRecordType.GetKeywordRecordTypes( session.DataSourceName ).Find( recordTypeID );
			}
			else
			{
				recordType = Meldanix.Common.Core.Keywords.KeywordRecordType.CreateNewStandaloneKeywordRecordType( null );
			}

			// Each keyword element is read with DeserializeKeywordInner, so these elements are
			// keyword elements themselves, not wrappers.
			Types.ElementList keywordsEle = element.Properties[ "Keywords" ] as Types.ElementList;

			KeywordList kwList = new KeywordList();
			foreach( Types.Element kwEle in keywordsEle )
			{
				kwList.Add( DeserializeKeywordInner( kwEle, session ) );
			}

			Meldanix.Common.Core.Keywords.KeywordRecord kwRecord = recordType.CreateKeywordRecord( session, kwList );
			// The ID from the element is assigned after creation, replacing whatever ID
			// CreateKeywordRecord set.
			kwRecord.ID = Convert.ToInt64( element.Properties[ "ID" ] );

			return kwRecord;
		}

		/// <summary>
		/// Converts each element in order, so the record list keeps the element order.
		/// </summary>
		public static Meldanix.Common.Core.Keywords.KeywordRecordList DeserializeKeywordRecordList( Types.ElementList elementList, Session session )
		{
			Meldanix.Common.Core.Keywords.KeywordRecordList recordList = new Meldanix.Common.Core.Keywords.KeywordRecordList();

			foreach( Types.Element element in elementList )
			{
				Meldanix.Common.Core.Keywords.KeywordRecord record = DeserializeKeywordRecord( element, session );
				recordList.Add( record );
			}

			return recordList;
		}

		/// <summary>
		/// Each element is a direct keyword element, read with DeserializeKeywordInner.
		/// </summary>
		public static KeywordList DeserializeKeywordList( Types.ElementList elementList, Session session )
		{
			KeywordList kwList = new KeywordList();

			foreach( Types.Element element in elementList )
			{
				Meldanix.Common.Core.Keywords.Keyword kwdElem = DeserializeKeywordInner( element, session );

				kwList.Add( kwdElem );
			}

			return kwList;
		}

		/// <summary>
		/// Copies rolenum and rolename into ID and Name, the same shape the IRole overload
		/// produces.
		/// </summary>
		public static Types.Element Serialize( FenteLor.rolestable role )
		{
			Types.Element rlElem = new Types.Element( "Role" );

			rlElem.Properties.Add( "ID", role.rolenum );
			rlElem.Properties.Add( "Name", role.rolename );

			return rlElem;
		}

		/// <summary>
		/// Writes isNull, then for non-null values isArray, the TypeCode as long, and the value as
		/// text. Arrays use arrayLength and per-index keys instead. For example, int[] {7, 9} gives
		/// typeCode 9, arrayLength 2, isValueNull0 false, value0 "7", isValueNull1 false and value1
		/// "9".
		/// </summary>
		public static Types.Element SerializeBusinessRulesEngineVariableValue( object value, Session session )
		{
			Types.Element ele = new Types.Element( "VariableValue" );

			ele[ "isNull" ] = value == null;

			if( value != null )
			{
				Type type = value.GetType();
				ele[ "isArray" ] = type.IsArray;

				if( !type.IsArray )
				{
					TypeCode typeCode = Type.GetTypeCode( type );
					ele[ "typeCode" ] = (long)typeCode;
					// ToString here and ChangeType on the way back both use the current culture,
					// so numbers and dates round-trip only under matching culture settings.
					ele[ "value" ] = value.ToString();
				}
				else
				{
					Array arr = ((Array)value);

					// The type code comes from the array's element type, so every slot is restored
					// as that type.
					TypeCode typeCode = Type.GetTypeCode( type.GetElementType() );
					ele[ "typeCode" ] = (long)typeCode;
					ele[ "arrayLength" ] = arr.Length;

					for( int i = 0; i < arr.Length; i++ )
					{
						object val = arr.GetValue( i );
						string key = "isValueNull" + i;
						// Null slots write only isValueNullN true and no valueN. For example,
						// string[] {"a", null} has no value1 key.
						ele[ key ] = val == null;

						if( val != null )
						{
							key = "value" + i;
							ele[ key ] = Convert.ToString( val );
						}
					}
				}
			}

			return ele;
		}

		/// <summary>
		/// Reverses SerializeBusinessRulesEngineVariableValue. A scalar goes back through
		/// Convert.ChangeType with the stored type code, so typeCode 9 and "7" give the int 7.
		/// </summary>
		public static object DeserializeBusinessRulesEngineVariableValue( Types.Element element, Session session )
		{
			object ret;

			bool isNull = Convert.ToBoolean( element[ "isNull" ] );
			if( isNull )
			{
				ret = null;
			}
			else
			{
				TypeCode typeCode = (TypeCode)Convert.ToInt64( element[ "typeCode" ] );
				bool isArray = Convert.ToBoolean( element[ "isArray" ] );

				if( !isArray )
				{
					ret = Convert.ChangeType( element[ "value" ], typeCode );
				}
				else
				{
					int arrLength = OnBaseUtility.ConvertToInt32( element[ "arrayLength" ] );

					Type arrType = null;

					// Only the listed primitive type codes, DateTime and String can be rebuilt as
					// arrays. Any other code, such as Object, throws NotSupportedException.
					switch( typeCode )
					{
						case TypeCode.Boolean:
							arrType = typeof( bool );
							break;
						case TypeCode.Char:
							arrType = typeof( char );
							break;
						case TypeCode.SByte:
							arrType = typeof( sbyte );
							break;
						case TypeCode.Byte:
							arrType = typeof( byte );
							break;
						case TypeCode.Int16:
							arrType = typeof( Int16 );
							break;
						case TypeCode.UInt16:
							arrType = typeof( UInt16 );
							break;
						case TypeCode.Int32:
							arrType = typeof( Int32 );
							break;
						case TypeCode.UInt32:
							arrType = typeof( UInt32 );
							break;
						case TypeCode.Int64:
							arrType = typeof( Int64 );
							break;
						case TypeCode.UInt64:
							arrType = typeof( UInt64 );
							break;
						case TypeCode.Single:
							arrType = typeof( float );
							break;
						case TypeCode.Double:
							arrType = typeof( double );
							break;
						case TypeCode.Decimal:
							arrType = typeof( decimal );
							break;
						case TypeCode.DateTime:
							arrType = typeof( DateTime );
							break;
						case TypeCode.String:
							arrType = typeof( string );
							break;
						default:
							throw new NotSupportedException( string.Format( "Data type {0} is not supported", typeCode.ToString() ) );
					}

					// Slots flagged as null are skipped and keep the array's default value: null
					// for strings, zero or false for value types.
					Array arr = Array.CreateInstance( arrType, arrLength );
					for( int i = 0; i < arrLength; i++ )
					{
						string key = "isValueNull" + i;
						bool isValNull = Convert.ToBoolean( element[ key ] );

						if( !isValNull )
						{
							key = "value" + i;
							arr.SetValue( Convert.ChangeType( element[ key ], typeCode ), i );
						}
					}

					ret = arr;
				}
			}

			return ret;
		}

		/// <summary>
		/// Writes each text-hit field only when it has a value, always as a string. For example,
		/// Page 3 becomes "3", and a null Line leaves no Line key.
		/// </summary>
		public static Types.Element Serialize( ITextSearchItem item )
		{
			Types.Element ele = new Types.Element( "SearchItem" );

			UnitySerializer.processNullable<long>( ele, "Length", item.Length );
			UnitySerializer.processNullable<long>( ele, "Line", item.Line );
			UnitySerializer.processNullable<long>( ele, "LineIndex", item.LineIndex );
			UnitySerializer.processNullable<string>( ele, "LineText", item.LineText );
			UnitySerializer.processNullable<long>( ele, "Page", item.Page );
			UnitySerializer.processNullable<long>( ele, "SizeX", item.SizeX );
			UnitySerializer.processNullable<long>( ele, "SizeY", item.SizeY );
			UnitySerializer.processNullable<long>( ele, "XPos", item.XPos );
			UnitySerializer.processNullable<long>( ele, "YPos", item.YPos );

			return ele;
		}

		/// <summary>
		/// Writes a script location and, recursively, its SubLocation chain as nested elements.
		/// Trivia is written only when it is not empty or whitespace, and LocationType is cast to
		/// long.
		/// </summary>
		public static Element Serialize( Meldanix.Unity.Common.ScriptLookup.ScriptLocation scriptLocation )
		{
			var element = new Element( "ScriptLocation" );

			element[ "ID" ] = scriptLocation.ID;
			element[ "Name" ] = scriptLocation.Name;
			element[ "LocationType" ] = (long)scriptLocation.LocationType;

			if( !string.IsNullOrWhiteSpace( scriptLocation.Trivia ) )
			{
				element[ "Trivia" ] = scriptLocation.Trivia;
			}

			if( scriptLocation.SubLocation != null )
			{
				element[ "SubLocation" ] = Serialize( scriptLocation.SubLocation );
			}

			return element;
		}

		/// <summary>
		/// Serializes each location, including its nested sub-locations, in input order.
		/// </summary>
		public static Types.ElementList Serialize( IEnumerable<Meldanix.Unity.Common.ScriptLookup.ScriptLocation> scriptLocations )
		{
			var elementList = new Types.ElementList( "ScriptLocations" );

			foreach( var e in scriptLocations )
			{
				elementList.AddFast( Serialize( e ) );
			}

			return elementList;
		}

		/// <summary>
		/// Wraps plain IDs in elements whose names the caller chooses. For example, IDs 4 and 8
		/// with names "Docs" and "Doc" give a Docs list of two Doc elements with ID 4 and ID 8.
		/// </summary>
		public static Types.ElementList SerializeIds( List<long> iDs, string elementListName, string elementName )
		{
			var elementList = new Types.ElementList( elementListName );

			Types.Element element;
			foreach( long id in iDs )
			{
				element = new Types.Element( elementName );
				element[ "ID" ] = id;
				elementList.Add( element );
			}
			return elementList;
		}

		/// <summary>
		/// Sets the fields through an indexer initializer. UpdateTime goes through DateTimeToEpoch
		/// and AverageExecutionTime carries the millisecond value.
		/// </summary>
		internal static Element Serialize(Metrics.ProjectStats projectStats)
		{
			return new Element("ProjectStats")
			{
				["ProjectID"] = projectStats.ProjectID,
				["Version"] = projectStats.Version,
				["UpdateTime"] = Public.Utility.DateTimeToEpoch(projectStats.UpdateTime),
				["ExecutionCount"] = projectStats.ExecutionCount,
				["ExceptionCount"] = projectStats.ExceptionCount,
				["AverageExecutionTime"] = projectStats.AverageExecutionTimeMilliseconds,
			};
		}

		/// <summary>
		/// Serializes each statistics entry in input order.
		/// </summary>
		internal static ElementList Serialize(IEnumerable<Metrics.ProjectStats> projectStatsList)
		{
			var elementList = new ElementList("ProjectStatsList");
			foreach (var projectStats in projectStatsList)
			{
				elementList.AddFast(Serialize(projectStats));
			}

			return elementList;
		}

		/// <summary>
		/// Has the same layout as the per-project statistics minus the Version key.
		/// </summary>
		internal static Element Serialize(Metrics.AggregateProjectStats aggregateStats)
		{
			return new Element("AggregateProjectStats")
			{
				["ProjectID"] = aggregateStats.ProjectID,
				["UpdateTime"] = Public.Utility.DateTimeToEpoch(aggregateStats.UpdateTime),
				["ExecutionCount"] = aggregateStats.ExecutionCount,
				["ExceptionCount"] = aggregateStats.ExceptionCount,
				["AverageExecutionTime"] = aggregateStats.AverageExecutionTimeMilliseconds,
			};
		}

		/// <summary>
		/// Chosen for nullable struct values such as long?. It adds the key only when HasValue is
		/// true, with the value's ToString text.
		/// </summary>
		private static void processNullable<T>( Types.Element e, string name, Nullable<T> val ) where T : struct
		{
			if( val.HasValue )
			{
				e.Properties.Add( name, val.Value.ToString() );
			}
		}

		/// <summary>
		/// Chosen for reference types such as string. It adds the key only for a non-null value.
		/// </summary>
		private static void processNullable<T>( Types.Element e, string name, T val ) where T : class
		{
			if( val != null )
			{
				e.Properties.Add( name, val.ToString() );
			}
		}

		/// <summary>
		/// Splits a comma-separated ID string and finds each ID in the source collection, keeping
		/// the input order and any duplicates. Convert.ToInt64 tolerates surrounding spaces, so "4,
		/// 7" works, but an empty segment as in "4,,7" throws FormatException. A null or empty
		/// string returns an empty list.
		/// </summary>
		private static List<T> getListFromIDs<T>( string idList, DataObjectList<T> sourceCollection ) where T : class, new()
		{
			List<T> ret = new List<T>();

			if( !string.IsNullOrEmpty( idList ) )
			{
				string[] ids = idList.Split( ',' );

				foreach( string id in ids )
				{
					ret.Add( sourceCollection.Find( Convert.ToInt64( id ) ) );
				}
			}

			return ret;
		}
	}
}

namespace Meldanix.Core.Data {
	#region Usings

	using System;
	using System.Collections.Generic;
	using System.Text;
	using System.Xml.Serialization;
	using Meldanix.Common.DataCapture;
	using Meldanix.Core;
	using Meldanix.Data;
	using Meldanix.Data.Legacy;
	using Meldanix.Data.StaticQuery;
	using FenteLor;
	using Meldanix.Types;

	#endregion Usings

	/// <summary>
	/// This class exists to handle any/all database CRUD activity for datacapture.
	/// </summary>
	public partial class DataCaptureDataAccess : DataAccessBase {

		#region Functions


		#region ICAP Store/Get extraction data

		/// <summary>
		/// Saves the extraction data for the document into the AISUSPECTKEYS table, partitioning the data for insertion
		/// Deletes all existing records in AISUSPECTKEYS before insertion.
		/// </summary>
		/// <param name="documentId"></param>
		/// <param name="batchId"></param>
		/// <param name="xmlString"></param>
		public void StoreExtractionData( Int64 documentId, Int64 batchId, String xmlString ) {
			// An empty string writes no chunks but still clears the old ones, so GetExtractionData
			// then returns null. A null string throws here, before anything is deleted.
			int lengthCount = xmlString.Length;
			int strPosition = 0;
			Int64 partitionCounter = 0;

			//Remove all of the entries cooresponding to the active document and batchid pair
			RemoveExtractedDocument( documentId, batchId );

			while( lengthCount > 0 )
			{
				// The 63999 chunk size must match the padding length in GetExtractionData. If one
				// changes without the other, rebuilt XML will be shifted or corrupted at every
				// chunk boundary. A 150000-character string is stored as chunks of 63999, 63999
				// and 22002.
				int newLength = ( lengthCount > 63999 ) ? 63999 : lengthCount;
				StringBuilder stringPartition = new StringBuilder( newLength + 1 );
				stringPartition.Append( xmlString.Substring( strPosition, newLength ) );
				lengthCount -= newLength;
				strPosition += newLength;

				// This will only one record for SaveKeyWord which really just tags this as part of the original
				// line item. This would be clearer if it was a non-static call.
				SaveKeyword( documentId, batchId,
					0, string.Empty, 0, 0, 0, 0, 0, 0, partitionCounter, 0,
					stringPartition.ToString(), 0 );
				// The partition counter is stored as the item page number. GetExtractionData reads
				// partitions 0, 1, 2 and so on, and stops at the first missing one, so the numbers
				// must stay contiguous from zero.
				partitionCounter++;
			}
		}

		/// <summary>
		/// Gets the extraction data for the document from the AISUSPECTKEYS table and attempts to fill an element
		/// object from that data.
		/// </summary>
		/// <param name="documentId"></param>
		/// <returns></returns>
		public Element GetExtractionData( long documentId ) {
			StringBuilder extractXml = new StringBuilder( );

			// Collect the data, partition by partition
			int partitionNum = 0;
			IQuery getKwValueQuery = Select
				.From<aisuspectkeys>( )
				.Where.Column( aisuspectkeys.Columns.ITEMNUM ).Equals.Value
				.And.Column( aisuspectkeys.Columns.SEQUENCENUM ).Equals.Value
				.And.Column( aisuspectkeys.Columns.KEYTYPENUM ).Equals.Value
				.OrderAscendingBy.Column( aisuspectkeys.Columns.ITEMPAGENUM )
				.EndQuery;
			bool finished = false;
			// Reads one partition per query until a lookup returns nothing. A gap in the partition
			// numbers silently cuts off everything after it.
			while( finished == false ) {
				ICAPSuspectKeywordValue value = getKwValueQuery.ExecuteAs<ICAPSuspectKeywordValue>( NewDataOperation( ),
					documentId, partitionNum, 0 );

				if( value == null ) {
					finished = true;
					break;
				}

				extractXml.Append( value.LineItemExtractData );
				int strLen = value.LineItemExtractData.Length;

				//The container in which the data is stored is defined as a string of mixed england and unicode.
				//Everytime we set or retrieve this field we need to do an encoding..
				//IN reverse that means each character = 2 byte characters + empty bytes.
				//So we can stored a total of 64,000 chars
				if( strLen < 63999 )
					extractXml.Append( ' ', 63999 - strLen );

				partitionNum += 1;
			}

			ExtractedDocument exDoc = null;
			Element retVal = null;
			string strXML = extractXml.ToString();
			// TrimEnd with an empty character array trims white space, so this removes the padding
			// added to the final chunk along with any other trailing white space in the XML.
			strXML = strXML.TrimEnd(new Char[] { });

			// An older form stored only the table list and not a full ExtractedDocument. Any XML
			// without that element name is first tried as a table list and wrapped in a new
			// document. If that fails or returns null, exDoc stays null and the full-document
			// parse below runs.
			if (strXML.Contains("ExtractedDocument") == false) {
				ExtractedTableList eList = null;
				try {
					if (!string.IsNullOrWhiteSpace(strXML)) {
						eList = WCFDataObjectSerializer<ExtractedTableList>.FromXml(strXML);

						if (eList != null) {
							exDoc = new ExtractedDocument() { LineItemTableList = eList };

							retVal = RecognitionObjectSerializer.SerializeExtractedDocument(exDoc);
						}
					}
				}
				catch (Exception ex) {
					DCLoggingManager.Logger.Error(ex);
				}
			}
			if (exDoc == null) {
				try {
					if (!string.IsNullOrWhiteSpace(strXML)) {
						exDoc = WCFDataObjectSerializer<ExtractedDocument>.FromXml(strXML);
						bool includePotentialCultures = true;
						// The culture names are passed on only when the stored XML actually
						// contains them.
						if ( !strXML.Contains("PotentialCultureNames")) {
							includePotentialCultures = false;
						}
						if (exDoc != null) {
							retVal = RecognitionObjectSerializer.SerializeExtractedDocument(exDoc,includePotentialCultures);
						}
					}
				} 				
				catch (Exception ex){
					DCLoggingManager.Logger.Error(ex);
				}
			}
			return retVal;
		}



		#region Zone ocr store information

		/// <summary>
		/// Performs an insert query into the zoneocrdatafield table, basically assigning a value to a keyword for a zone read.
        /// How the suspectvalue field works hasn't be established.
        /// How the keywordlink field works hasn't be established.
		/// </summary>
		/// <param name="itemnum"></param>
		/// <param name="batchnum"></param>
		/// <param name="keytypenum"></param>
		/// <param name="ocrreadvalue"></param>
		/// <param name="itempagenum"></param>
		/// <param name="keywordlink"></param>
		/// <param name="zoneleft"></param>
		/// <param name="zonetop"></param>
		/// <param name="zoneright"></param>
		/// <param name="zonebottom"></param>
		/// <param name="suspectvalue"></param>
		public void SaveZoneOcrKeyword( Int64 itemnum, Int64 batchnum,
			Int64 keytypenum, string ocrreadvalue, Int64 itempagenum, Int64 keywordlink,
			Int64 zoneleft, Int64 zonetop, Int64 zoneright, Int64 zonebottom, Int64 suspectvalue ) {
			// The object is filled in here but never passed to an insert, so this method writes
			// nothing to the database.
			zoneocrdatafield zoneocrdatafield = new zoneocrdatafield( );
			zoneocrdatafield.itemnum = itemnum;
			zoneocrdatafield.batchnum = batchnum;
			zoneocrdatafield.keytypenum = keytypenum;
			zoneocrdatafield.ocrreadvalue = ocrreadvalue;
			zoneocrdatafield.itempagenum = itempagenum;
			zoneocrdatafield.keywordlink1 = keywordlink;
			zoneocrdatafield.zoneleft = zoneleft;
			zoneocrdatafield.zonetop = zonetop;
			zoneocrdatafield.zoneright = zoneright;
			zoneocrdatafield.zonebottom = zonebottom;
			zoneocrdatafield.confidence1 = suspectvalue;
		}
		#endregion

		#region ICAP Store table definition information
		/// <summary>
		/// Insert the Table Definition information into SQL table aitabledata. The aitablenum field is an 
        /// auto increment field
		/// </summary>
		/// <param name="tableDefinition"></param>
		public void InsertLineItemTableDefinition( ICLearnedTableDefiniton tableDefinition ) {
			NewDataOperation( ).Insert( tableDefinition );
		}

        /// <summary>
        /// Updates an existing table definition within the aitabledata table
        /// </summary>
        /// <param name="tableDefinition">The <see cref="ICLearnedTableDefiniton"/> to update</param>
        /// <returns>The number of rows affected by the update. Should be 1 if successful</returns>
        public long UpdateAPLearnedTableDefinitionData( ICLearnedTableDefiniton tableDefinition ) {
			// The row is matched on document type and vendor only. Any other key fields in the
			// definition are left out of the where clause.
			WhereClause updateCriteria = new WhereClause( );
			updateCriteria.Add( aitablestats.Columns.ITEMTYPENUM, tableDefinition.DocumentTypeID );
			updateCriteria.Add( aitablestats.Columns.AILAYOUTNUM, tableDefinition.VendorID );
			return NewDataOperation( ).Update( tableDefinition, updateCriteria );
		}

		#endregion ICAP Store table definition information

		#region ICAP Store Learned Data

		/// <summary>
		/// Inserts a single <see cref="ICLearnedTag"/> instance into the
        /// AITAGSTATS table
		/// </summary>
		/// <param name="learnedTag">The <see cref="ICLearnedTag"/> to insert</param>
		/// <returns>true if the insert is successful</returns>
		public bool InsertAPLearnedData( ICLearnedTag learnedTag ) {
			// Assign the GUID on the application (C#) side
			learnedTag.Guid = Guid.NewGuid().ToString("B").ToUpper();

			return NewDataOperation( ).Insert( learnedTag );
		}

		/// <summary>
		/// Updates an existing <see cref="ICLearnedTag"/> instance, using the VendorID,
        /// KeywordTypeId and TagText to determine the row to update. 
		/// </summary>
		/// <param name="learnedTag">The <see cref="ICLearnedTag"/> instance data to update</param>
		/// <returns>0 if no matching rows, else the number of matching rows</returns>
		public long UpdateAPLearnedData( ICLearnedTag learnedTag ) {
			// The tag's GUID is filled in before the update, so a row that was stored without one
			// gets a GUID on its next update.
			if( learnedTag == null )
				throw new ArgumentNullException( "learnedTag" );

			// Ensure the learned tag has a valid guid assigned to it.
			if( learnedTag.Guid.IsNullOrEmpty( ) )
				learnedTag.Guid = Guid.NewGuid().ToString("B").ToUpper();

			// Vendor, keyword type and tag text together pick the row. If that combination matches
			// several rows, all of them are overwritten.
			WhereClause whereClause = new WhereClause( );
			whereClause.Add( aitagstats.Columns.AILAYOUTNUM, learnedTag.VendorNum );
			whereClause.Add( aitagstats.Columns.KEYTYPENUM, learnedTag.KeywordTypeID );
			whereClause.Add( aitagstats.Columns.KEYWORDTEXTTAG, learnedTag.TagText );
			return NewDataOperation( ).Update( learnedTag, whereClause );
		}

		#endregion ICAP Store Learned Data


	
		#region ICAP Get Suspect Key By Item Number

		/// <summary>
		/// Retrieves the <see cref="ICAPSuspectKeywordValue"/> instances for the given item number 
        /// </summary>
		/// <param name="itemnum">The item number to search for</param>
		/// <returns>The list of <see cref="ICAPSuspectKeywordValue"/> instances</returns>
		public ICAPSuspectKeywordValueList GetAISuspectKeysByItemnum( long itemnum ) {
			return _aiSuspectKeysBasedOnInumQuery.ExecuteListAs<ICAPSuspectKeywordValueList>( NewDataOperation( ),
				itemnum );
		}
		#endregion ICAP Get Suspect Key By Item Number

		#endregion ICAP

		#region Configuration Options

		/// <summary>
		/// Retrieve all configuration options pertaining to documents
		/// </summary>
		/// <param name="products">Product(s) to retrieve for</param>
		/// <returns>List of results</returns>
		public ICConfigurationOptionList GetAllDocumentConfiguratoinOptions( ConfigurationProductFlag products ) {
			IEnumerable<AggregateDataObject> configurationOptions = _getAllDocTypeConfigurationOptionsByProduct
				.ExecuteList( NewDataOperation( ), (long)products );
			return populateConfigurationOptionList( configurationOptions );
		}

		/// <summary>
		/// Retrieve all configuration options pertaining to keywords
		/// </summary>
		/// <param name="products">Product(s) to retrieve for</param>
		/// <param name="documentTypeId">Document type ID to retrieve for</param>
		/// <returns>List of results</returns>
		public ICConfigurationOptionList GetAllKeywordConfigurationOptions( ConfigurationProductFlag products, long documentTypeId ) {
			IEnumerable<AggregateDataObject> configurationOptions = _getAllKeyTypeConfigurationOptionsByProductDocType
				.ExecuteList( NewDataOperation( ), (long)products, documentTypeId );
			return populateConfigurationOptionList( configurationOptions );
		}

		/// <summary>
		/// Helper function - used to populate <see cref="ICConfigurationOptionList"/> from <see cref="AggregateDataObject"/>
		/// </summary>
		/// <param name="adoList">Collection to pull from</param>
		/// <returns>List of <see cref="ICConfigurationOption"/></returns>
		private ICConfigurationOptionList populateConfigurationOptionList( IEnumerable<AggregateDataObject> adoList ) {
			ICConfigurationOptionList result = new ICConfigurationOptionList( );
			// A null result set gives an empty list, never null.
			if( adoList != null ) {
				foreach( AggregateDataObject ado in adoList ) {
					ICConfigurationOption configurationOption = new ICConfigurationOption( );
					configurationOption.ID = ado.GetDataObject<aiconfigdata>( ).aiconfignum;
					configurationOption.GUID = ado.GetDataObject<aiconfigdata>( ).aggregateguid;
					configurationOption.ConfigurationData = ado.GetDataObject<aiconfigdata>( ).obblobdata;
					result.Add( configurationOption );
				}
			}
			return result;
		}

		/// <summary>
		/// Retrieve all configuration options pertaining to vendors
		/// </summary>
		/// <param name="products">Product(s) to retrieve for</param>
		/// <returns>List of results</returns>
		private ICConfigurationOptionPackageList getAllVendorConfigurationOptions( ConfigurationProductFlag products ) {
			IEnumerable<AggregateDataObject> configurationOptions = _getAllVendorConfigurationOptionsByProduct
				.ExecuteList( NewDataOperation( ), (long)products );
			return populateOptionPackageList( configurationOptions );
		}

		/// <summary>
		/// Retrieve all configuration options pertaining to document types
		/// </summary>
		/// <param name="products">Product(s) to retrieve for</param>
		/// <returns>List of results</returns>
		public ICConfigurationOptionPackageList GetAllDocumentTypeConfigurationOptions( ConfigurationProductFlag products ) {
			IEnumerable<AggregateDataObject> configurationOptions = _getAllDocTypeConfigurationOptionsByProduct
				.ExecuteList( NewDataOperation( ), (long)products );
			return populateOptionPackageList( configurationOptions );
		}

		/// <summary>
		/// Retrieve all configuration options pertaining to keyword types
		/// </summary>
		/// <param name="products">Product(s) to retrieve for</param>
		/// <param name="documentTypeId">Document type ID to retrieve for</param>
		/// <returns>List of results</returns>
		public ICConfigurationOptionPackageList GetKeywordTypeConfigurationOptionsByDocumentType( ConfigurationProductFlag products, long documentTypeId ) {
			IEnumerable<AggregateDataObject> configurationOptions = _getAllKeyTypeConfigurationOptionsByProductDocType
				.ExecuteList( NewDataOperation( ), (long)products, documentTypeId );
			return populateOptionPackageList( configurationOptions );
		}

		/// <summary>
        /// Retrieve a list of configurations associated with the vendorID
		/// </summary>
		/// <param name="products">Products to retrieve configurations for</param>
		/// <param name="vendorId">VendorID to retrieve for</param>
		/// <param name="documentTypeId">DocumentTypeID to retrieve for</param>
		/// <param name="keywordTypeId">Keyword Type to retrieve for</param>
		/// <param name="captureTypeId">Capture Type to retrieve for</param>
		/// <returns>List of <see cref="ICConfigurationOptionPackage"/></returns>
		private ICConfigurationOptionPackageList getVendorConfigurationOptionsByVendorID( 
			ConfigurationProductFlag products, 
			long vendorId, 
			long documentTypeId, 
			long keywordTypeId,
			long captureTypeId) {
			IEnumerable<AggregateDataObject> configurationOptions = _getVendorConfigurationOptionsByProductDocTypeKeyTypeCaptureType
				.ExecuteList( NewDataOperation( ), (long)products, vendorId, documentTypeId, keywordTypeId, captureTypeId );
			return populateOptionPackageList( configurationOptions );
		}

		/// <summary>
		/// Checks to see if data can be extracted within the context of the provided paramters based on vendor information
		/// </summary>
		/// <param name="vendorId">VendorID to check</param>
		/// <param name="documentTypeId">DocumentTypeID to check</param>
		/// <param name="keywordTypeId">Keyword Type to check</param>
		/// <param name="captureTypeId">Capture Type to check</param>
		/// <param name="configurationId">Out variable, pass back configuration ID</param>
		/// <returns>Bool value indicating whether or not data can be exported, true, or not, false</returns>
		public bool CanExtractICAPVendorKeywordValue(
			long vendorId,
			long documentTypeId,
			long keywordTypeId,
			long captureTypeId,
			out long configurationId
			) {
			// With no matching rule the result is true and configurationId stays 0. If several
			// packages block extraction, the ID from the last one is returned, because the break
			// exits only the inner loop.
			configurationId = 0;
			bool result = true;
			foreach( ICConfigurationOptionPackage p in getVendorConfigurationOptionsByVendorID(ConfigurationProductFlag.AP, vendorId, documentTypeId, keywordTypeId, captureTypeId) ) {
                if( p.Level.Level == ConfigurationLevel.CaptureContent ) {
					foreach( ICConfigurationItemPackage i in p.Items ) {
                        if( i.TypePackage.Type == ConfigurationType.CapturePerformAction && i.ActionPackage.Action == ConfigurationAction.CaptureDoNotProcess ) {
							configurationId = p.ID;
							result = false;
							break;
						}
					}
				}
			}
			return result;
		}

        /// <summary>
        /// Function that takes a configuration ID and removes the 'do not extract' rule from the underlying 
        /// definition settings.
        /// </summary>
        /// <param name="configurationId"></param>
        /// <returns></returns>
		public bool RemoveNoExtractionVendorConfigurationOption( long configurationId ) {
			// The result is always true, even when nothing was found or the delete failed. Callers
			// can't use it to tell success from failure.
			bool result = true;
			DataOperation operation = NewDataOperation( );
			ICConfigurationOption configurationOption = _getConfigurationOptionById
				.ExecuteAs<ICConfigurationOption>( operation, configurationId );
			if( configurationOption != null ){
				ICConfigurationOptionPackage package = DataObjectSerializer<ICConfigurationOptionPackage>.FromXml( configurationOption.ConfigurationData );
                if( package != null ) {					
					ICConfigurationItemPackage itemToRemove = null;
                    foreach ( ICConfigurationItemPackage itemPackage in package.Items) {
                        if ( itemPackage.TypePackage.Type == ConfigurationType.CapturePerformAction && itemPackage.ActionPackage.Action == ConfigurationAction.CaptureDoNotProcess ) {
							ICConfigurationOptionItem item = new ICConfigurationOptionItem( );
							item.ConfigurationID = configurationId;
							item.ProductFlag = ConfigurationProductFlag.AP;
							item.VendorID = package.Level.VendorID;
							item.DocumentTypeID = package.Level.DocumentTypeID;
							item.KeywordTypeID = package.Level.KeywordTypeID;
							item.CaptureTypeID = package.Level.CaptureTypeID;
                            item.ConfigurationType = ConfigurationType.CapturePerformAction;

							WhereClause theseRecords = new WhereClause( );
							theseRecords.Add( aiconfigxitem.Columns.AICONFIGNUM, item.ConfigurationID );
							theseRecords.Add( aiconfigxitem.Columns.PRODUCTFLAG, item.ProductFlag );
							theseRecords.Add( aiconfigxitem.Columns.AILAYOUTNUM, item.VendorID );
							theseRecords.Add( aiconfigxitem.Columns.ITEMTYPENUM, item.DocumentTypeID );
							theseRecords.Add( aiconfigxitem.Columns.KEYTYPENUM, item.KeywordTypeID );
							theseRecords.Add( aiconfigxitem.Columns.CAPTURETYPENUM, item.CaptureTypeID );
							theseRecords.Add( aiconfigxitem.Columns.CONFIGTYPE, item.ConfigurationType );
							// Only the first blocking item whose cross-reference rows are actually
							// deleted is removed from the package. If no delete succeeds, the
							// stored configuration is left unchanged.
							if( operation.Delete<aiconfigxitem>( theseRecords ) ) {
								itemToRemove = itemPackage;
								break;
							}
						}
					}

					if ( itemToRemove != null ) {
						package.Items.Remove( itemToRemove );
						// A package left with no items is deleted outright rather than saved
						// empty. Otherwise the remaining items are serialized back into the same
						// option.
						if ( package.Items.Count == 0 ) {
							operation.Delete( configurationOption );
						} else {
							string data = DataObjectSerializer<ICConfigurationOptionPackage>.ToXml( package );
							configurationOption.ConfigurationData = data;
							operation.Update( configurationOption );
						}
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Set a value in the database to tell the system that preventing data extraction is a thing
		/// </summary>
		/// <param name="vendorId">VendorID to save for</param>
		/// <param name="documentTypeId">Document type ID to save for</param>
		/// <param name="keywordTypeId">Keyword type ID to save for</param>
		/// <param name="captureTypeId">Capture type to save for</param>
		/// <param name="preventExtraction">Preven extraction true or false</param>
		/// <returns></returns>
		public bool SaveConfigurationPreventVendorKeywordExtraction(
			long vendorId,
			long documentTypeId,
			long keywordTypeId,
			long captureTypeId,
			bool preventExtraction ) {
			DataOperation operation = NewDataOperation( );
			bool result = true;
			if( !preventExtraction )
				return result;

			// When preventExtraction is false, no rule is written and the method returns
			// true. Scan queue and keyword group keep their default values, and those
			// defaults are both used in the duplicate check and written to the new rows.
			ICConfigurationOptionPackage package = new ICConfigurationOptionPackage( );
			package.Product.Product = ConfigurationProductFlag.AP;
			package.Level.VendorID = vendorId;
			package.Level.DocumentTypeID = documentTypeId;
			package.Level.KeywordTypeID = keywordTypeId;
			package.Level.CaptureTypeID = captureTypeId;
			package.Level.Level = ConfigurationLevel.CaptureContent;
			ICConfigurationItemPackage itemPackage = new ICConfigurationItemPackage( );
            itemPackage.TypePackage.Type = ConfigurationType.CapturePerformAction;
            itemPackage.ActionPackage.Action = ConfigurationAction.CaptureDoNotProcess;
			package.Items.Add( itemPackage );

			// A new rule is created only when no cross-reference row already exists for this exact
			// combination. A repeat call does nothing and returns true.
			if ( Select.From<aiconfigxitem>( )
					.Where.Column( aiconfigxitem.Columns.PRODUCTFLAG ).Equals.Value
					.And.Column( aiconfigxitem.Columns.QUEUENUM ).Equals.Value
					.And.Column( aiconfigxitem.Columns.AILAYOUTNUM ).Equals.Value
					.And.Column( aiconfigxitem.Columns.ITEMTYPENUM ).Equals.Value
					.And.Column( aiconfigxitem.Columns.KEYTYPENUM ).Equals.Value
					.And.Column( aiconfigxitem.Columns.RECORDNUM ).Equals.Value
					.And.Column( aiconfigxitem.Columns.CAPTURETYPENUM ).Equals.Value
				.EndQuery
				.ExecuteAs<ICConfigurationOptionItem>( operation, 
					package.Product.Product, package.Level.ScanQueueID, 
					package.Level.VendorID, package.Level.DocumentTypeID, 
					package.Level.KeywordTypeID, package.Level.KeywordTypeGroupID, 
					package.Level.CaptureTypeID ) == null ) {
				ICConfigurationOption option = new ICConfigurationOption( );
				option.ConfigurationData = DataObjectSerializer<ICConfigurationOptionPackage>.ToXml( package );
				option.GUID = Guid.NewGuid( ).ToString( "B" ).ToUpper( );
				// The option must be inserted first so that its generated ID can be copied into
				// each item row. If that insert fails, no item rows are written.
				if ( operation.Insert( option ) ) {
					long id = option.ID;
					foreach( ICConfigurationItemPackage item in package.Items ) {
						ICConfigurationOptionItem dcItem = new ICConfigurationOptionItem( );
						dcItem.ConfigurationID = id;
						dcItem.ProductFlag = package.Product.Product;
						dcItem.ScanQueueID = package.Level.ScanQueueID;
						dcItem.VendorID = package.Level.VendorID;
						dcItem.DocumentTypeID = package.Level.DocumentTypeID;
						dcItem.KeywordTypeID = package.Level.KeywordTypeID;
						dcItem.KeywordTypeGroupID = package.Level.KeywordTypeGroupID;
						dcItem.CaptureTypeID = package.Level.CaptureTypeID;
						dcItem.ConfigurationType = item.TypePackage.Type;
						dcItem.GUID = Guid.NewGuid().ToString("B").ToUpper();
						if ( !operation.Insert( dcItem ) ) {
							result = false;
						}
					}
				} else {
					result = false;
				}
			}
			return result;
		}

		/// <summary>
		/// Convert a list of <see cref="AggregateDataObject"/> objects into <see cref="ICConfigurationOptionPackage"/>
		/// </summary>
		/// <param name="adoList">List of ADOs to convert from</param>
		/// <returns>Packages</returns>
		private ICConfigurationOptionPackageList populateOptionPackageList( IEnumerable<AggregateDataObject> adoList ) {
			ICConfigurationOptionPackageList result = new ICConfigurationOptionPackageList( );
			if( adoList != null ) {
				foreach( AggregateDataObject ado in adoList ) {
					// This assumes every stored blob deserializes. A blob that yields null throws
					// when its ID is assigned.
					ICConfigurationOptionPackage package = DataObjectSerializer<ICConfigurationOptionPackage>.FromXml( ado.GetDataObject<aiconfigdata>( ).obblobdata );
					package.ID = ado.GetDataObject<aiconfigdata>( ).aiconfignum;
					package.GUID = ado.GetDataObject<aiconfigdata>( ).aggregateguid;
					result.Add( package );
				}
			}
			return result;
		}

		/// <summary>
		/// Removes a DataCaptureConfigurationOption item from all configuration tables. Subsequent calls 
		/// will remove the option a cooresponding table. Once an option doesn't exist in any table the data
		/// is committed and the method returns true
		/// </summary>
		/// <param name="optionId"></param>
		/// <returns>true if the data was successfully removed from all 3 tables; else false.</returns>
		public bool RemoveDataCaptureConfigurationOptionByOptionID( Int64 optionId ) {
			bool result = true;
			DataOperation operation = NewDataOperation( );
			WhereClause theseRecords = new WhereClause( );
			theseRecords.Add( aiconfigxitem.Columns.AICONFIGNUM, optionId );
			// Item rows are deleted before the option row. If the item delete reports failure, the
			// option row is kept and the method returns false.
			if ( operation.Delete<ICConfigurationOptionItem>( theseRecords ) ) {
				theseRecords = new WhereClause( );
				theseRecords.Add( aiconfigdata.Columns.AICONFIGNUM, optionId );
				if ( !operation.Delete<ICConfigurationOption>( theseRecords ) ) {
					result = false;
				}
			} else {
				result = false;
			}
			return result;
		}

		/// <summary>
		/// Removes a DataCaptureConfigurationOption item from all configuration tables based on the document type ID
		/// </summary>
		/// <param name="products">Product(s) to remove from</param>
		/// <param name="documentTypeId">Document type ID to remove for</param>
		public void RemoveDataCaptureConfigurationOptionByDocumentTypeId( 
			ConfigurationProductFlag products, 
			long documentTypeId ) {
			DataOperation operation = NewDataOperation( );
			IEnumerable<AggregateDataObject> configurationOptions = _getDocTypeConfigurationOptionsByProduct
				.ExecuteList( operation, (long)products, documentTypeId );
			// Several item rows can point at the same option, so the IDs are deduplicated and each
			// option is deleted only once.
			IList<long> uniqueIds = new List<long>( );
			if( configurationOptions != null ) {
				foreach( AggregateDataObject ado in configurationOptions ) {
					long id = ado.GetDataObject<aiconfigdata>( ).aiconfignum;
					if ( !uniqueIds.Contains( id ) ) {
						uniqueIds.Add( id );
					}
				}
				WhereClause theseRecords = new WhereClause( );
				theseRecords.Add( aiconfigxitem.Columns.ITEMTYPENUM, documentTypeId );
				// The item delete is filtered on document type only and ignores the product flags,
				// while the option IDs were collected for the given products. The results of the
				// option deletes are not checked.
				if ( operation.Delete<ICConfigurationOptionItem>( theseRecords ) ) {
					foreach( long id in uniqueIds ) {
						theseRecords = new WhereClause( );
						theseRecords.Add( aiconfigdata.Columns.AICONFIGNUM, id );
						operation.Delete<ICConfigurationOption>( theseRecords );
					}
				}
			}
		}

		/// <summary>
		/// Removes a DataCaptureConfigurationOption item from all configuration tables based on the keyword type ID
		/// </summary>
		/// <param name="products">Product(s) to remove from</param>
		/// <param name="documentTypeId">Document type ID to remove for</param>
		/// <param name="keywordTypeId">Keyword type ID to remove for</param>
		public void RemoveDataCaptureConfigurationOptionByKeywordTypeId( 
			ConfigurationProductFlag products,
			long documentTypeId,
			long keywordTypeId ) {
			DataOperation operation = NewDataOperation( );
			IEnumerable<AggregateDataObject> configurationOptions = _getKeyTypeConfigurationOptionsByProductDocType
				.ExecuteList( operation, (long)products, documentTypeId, keywordTypeId );
			IList<long> uniqueIds = new List<long>( );
			if( configurationOptions != null ) {
				foreach( AggregateDataObject ado in configurationOptions ) {
					long id = ado.GetDataObject<aiconfigdata>( ).aiconfignum;
					if ( !uniqueIds.Contains( id ) ) {
						uniqueIds.Add( id );
					}
				}
				WhereClause theseRecords = new WhereClause( );
				// Item rows are matched on document type and keyword type only, whatever the
				// product flags are.
				theseRecords.Add( aiconfigxitem.Columns.ITEMTYPENUM, documentTypeId );
				theseRecords.Add( aiconfigxitem.Columns.KEYTYPENUM, keywordTypeId );
				if ( operation.Delete<ICConfigurationOptionItem>( theseRecords ) ) {
					foreach( long id in uniqueIds ) {
						theseRecords = new WhereClause( );
						theseRecords.Add( aiconfigdata.Columns.AICONFIGNUM, id );
						operation.Delete<ICConfigurationOption>( theseRecords );
					}
				}
			}
		}
		#endregion Configuration Options

		#endregion Functions
	}
}

/*
 * Turns an XML invoice payload into calls to SAP's incoming-invoice BAPIs over RFC, and reads
 * posted invoices back into typed records. CreateInvoice and ParkInvoice share one pipeline: parse
 * the XML, load each BAPI section by its path constant into a typed record or table, convert those
 * into RFC structures and tables on the shared destination, then invoke inside a stateful session
 * context. When the BAPI reports success, a commit runs in that same context; CreateInvoice also
 * rolls back when it reports failure. GetDetails calls the detail BAPI without a session context
 * and maps each returned structure and table to typed arrays.
 */
using System.Text;

using System.Xml;
using System.IO;
using Meldanix.SAPIntegration.Common.Data;
using Meldanix.SAPIntegration.Common.SAPTypes;
using SAP.Middleware.Connector;

namespace Meldanix.SAPIntegration.Data
{
    /// <summary>
    /// Holds no state of its own beyond the inherited _destination, which every method uses for
    /// function lookup, type conversion and invocation.
    /// </summary>
    internal class InvoiceDocumentServices : BaseDataServiceObjectForRfc, IInvoiceDocumentService
    {
        #region Constructor
        /// <summary>
        /// The destination is handed to the base class, which exposes it as _destination for the
        /// repository lookups and invocations below.
        /// </summary>
        public InvoiceDocumentServices(SAPDestination dest)
            : base(dest)
        {
        }
        #endregion

        #region IInvoiceDocumentService Members
        #region CreateInvoice

        /// <summary>
        /// Returns the flattened RETURN messages of the create call, or the commit's messages if
        /// the commit reports a problem. fiscalYear and invoiceDocNum are filled from the BAPI
        /// exports before any error handling. On failure invoiceDocNum is reset to an empty string,
        /// but fiscalYear keeps whatever SAP returned.
        /// </summary>
        public string[] CreateInvoice(string xmlData, out string fiscalYear, out string invoiceDocNum)
        {
            using (StringReader srdr = new StringReader(xmlData))
            {
                XmlDocument doc = new XmlDocument();
                // The loaders below query this parsed document, so it must stay loaded until every
                // section has been read.
                doc.SecureLoad(srdr);

                //Load address data
                //<Address>...</Address>
                var addressData = XMLDataLoader.LoadDataElementGeneric<BAPI_INCINV_CREATE_ADDRESSDATA>(doc, ADDRESS_LOC);

                //Load input header
                var headerData = XMLDataLoader.LoadDataElementGeneric<BAPI_INCINV_CREATE_HEADER>(doc, HEADER_LOC);

                //Load Line Item Data
                var lineItemData = XMLDataLoader.LoadDataElementGeneric<BAPI_INCINV_CREATE_ITEMTable>(doc, LINE_ITEM_LOC);

                //Load Extension Data
                //<ArrayOfBAPIPAREX>...</ArrayOfBAPIPAREX>
                var extensionData = XMLDataLoader.LoadDataElementGeneric<BAPIPAREXTable>(doc, BAPIPAREX_LOC);

                //Load GL Account Data
                var glAccountData = XMLDataLoader.LoadDataElementGeneric<BAPI_INCINV_CREATE_GL_ACCOUNTTable>(doc, GL_ACCOUNT_DATA_LOC);

                //Load Account Data
                var accountData = XMLDataLoader.LoadDataElementGeneric<BAPI_INCINV_CREATE_ACCOUNTTable>(doc, ACCOUNT_DATA_LOC);

                //Load Material Data
                var materialData = XMLDataLoader.LoadDataElementGeneric<BAPI_INCINV_CREATE_MATERIALTable>(doc, MATERIAL_DATA_LOC);

                //Load Tax Data
                var taxData = XMLDataLoader.LoadDataElementGeneric<BAPI_INCINV_CREATE_TAXTable>(doc, TAX_DATA_LOC);

                //Load Vendor Split Data
                var splitData = XMLDataLoader.LoadDataElementGeneric<BAPI_INCINV_CREATE_VENDORSPLITTable>(doc, SPLIT_DATA_LOC);

                //Load With Tax Data
                var withTaxData = XMLDataLoader.LoadDataElementGeneric<BAPI_INCINV_CREATE_WITHTAXTable>(doc, WITHTAXDATA_LOC);

                //Create the SAP Function
                IRfcFunction createFunc = _destination.Repository.CreateFunction(
                    "BAPI_INCOMINGINVOICE_CREATE");

                // Header and address are single records, so they become RFC structures; every
                // other section below is a list and becomes an RFC table.
                createFunc.SetValue("ADDRESSDATA", addressData.RfcTypeToRfcStructure(_destination));
                createFunc.SetValue("HEADERDATA", headerData.RfcTypeToRfcStructure(_destination));

                createFunc.SetValue("ACCOUNTINGDATA", accountData.RfcTypeArrayToRfcTable(_destination));
                createFunc.SetValue("EXTENSIONIN", extensionData.RfcTypeArrayToRfcTable(_destination));
                createFunc.SetValue("GLACCOUNTDATA", glAccountData.RfcTypeArrayToRfcTable(_destination));
                createFunc.SetValue("ITEMDATA", lineItemData.RfcTypeArrayToRfcTable(_destination));
                createFunc.SetValue("MATERIALDATA", materialData.RfcTypeArrayToRfcTable(_destination));
                createFunc.SetValue("TAXDATA", taxData.RfcTypeArrayToRfcTable(_destination));
                createFunc.SetValue("VENDORITEMSPLITDATA", splitData.RfcTypeArrayToRfcTable(_destination));
                createFunc.SetValue("WITHTAXDATA", withTaxData.RfcTypeArrayToRfcTable(_destination));

                // The context is opened just before the call so that the create and the following
                // commit or rollback run in one SAP user session. A commit issued in a separate
                // session would not see the pending invoice.
                RfcSessionManager.BeginContext(_destination);
                createFunc.Invoke(_destination);
            
                // RETURN is read once here and kept; the same table is passed both to the success
                // check and to FlattenErrors at the end.
                IRfcTable errors = createFunc.GetTable("RETURN");

                fiscalYear = createFunc.GetString("FISCALYEAR");
                invoiceDocNum = createFunc.GetString("INVOICEDOCNUMBER");

                // ProcessRFCErrors decides success from the returned document number together with
                // the RETURN messages, and only a true result leads to a commit.
                if (RFCDataUtil.ProcessRFCErrors(invoiceDocNum, errors))
				{
					IRfcFunction createCommitFunc = _destination.Repository.CreateFunction(
					    "BAPI_TRANSACTION_COMMIT"
					    );

					// WAIT gets a non-blank value, which the commit BAPI reads as a request to
					// wait until the update has finished before returning.
					createCommitFunc.SetValue("WAIT", "COMMIT AND WAIT");

					createCommitFunc.Invoke(_destination);

					IRfcStructure returnStruct =
					    createCommitFunc.GetStructure("RETURN");

					string[] commitErrors = null;

					// If the commit reports a problem, its messages are returned in place of the
					// create messages. The context is closed here because this early return skips
					// the EndContext call further down.
					if (!RFCDataUtil.ProcessBapiTransactionCommitErrors(returnStruct, _destination, ref commitErrors))
					{
						RfcSessionManager.EndContext(_destination);
						return commitErrors;
					}
				}
				else
				{
					// Clearing the number before FlattenErrors means the caller gets no document
					// number from a failed create, even if SAP returned one.
					invoiceDocNum = "";
                
                    IRfcFunction rollbackFunc = _destination.Repository.CreateFunction(
                        "BAPI_TRANSACTION_ROLLBACK"
                        );

                    // The rollback runs inside the still-open context, so it discards what the
                    // failed create left pending in the same session.
                    rollbackFunc.Invoke(_destination);
                }

                // Reached after a successful commit or after the rollback; both paths close the
                // context here before the messages are flattened.
                RfcSessionManager.EndContext(_destination);
                
                // Combines the document number with the RETURN table of the create call into the
                // string array handed to the caller.
                return RFCDataUtil.FlattenErrors(invoiceDocNum, errors);
            }
        }

        #endregion

        #region ParkInvoice

       /// <summary>
       /// Follows the same steps as CreateInvoice but calls the park BAPI, which saves the invoice
       /// as a parked document. The out parameters and return value follow the same rules.
       /// </summary>
       public string[] ParkInvoice(string xmlData, out string fiscalYear, out string invoiceDocNum)
        {
            using (StringReader srdr = new StringReader(xmlData))
            {
                XmlDocument doc = new XmlDocument();
                doc.SecureLoad(srdr);

                //Load address data
                //<Address>...</Address>
                var addressData = XMLDataLoader.LoadDataElementGeneric<BAPI_INCINV_CREATE_ADDRESSDATA>(doc, ADDRESS_LOC);

                //Load input header
                var headerData = XMLDataLoader.LoadDataElementGeneric<BAPI_INCINV_CREATE_HEADER>(doc, HEADER_LOC);

                //Load Line Item Data
                var lineItemData = XMLDataLoader.LoadDataElementGeneric<BAPI_INCINV_CREATE_ITEMTable>(doc, LINE_ITEM_LOC);

                //Load Extension Data
                //<ArrayOfBAPIPAREX>...</ArrayOfBAPIPAREX>
                var extensionData = XMLDataLoader.LoadDataElementGeneric<BAPIPAREXTable>(doc, BAPIPAREX_LOC);

                //Load GL Account Data
                var glAccountData = XMLDataLoader.LoadDataElementGeneric<BAPI_INCINV_CREATE_GL_ACCOUNTTable>(doc, GL_ACCOUNT_DATA_LOC);

                //Load Account Data
                var accountData = XMLDataLoader.LoadDataElementGeneric<BAPI_INCINV_CREATE_ACCOUNTTable>(doc, ACCOUNT_DATA_LOC);

                //Load Material Data
                var materialData = XMLDataLoader.LoadDataElementGeneric<BAPI_INCINV_CREATE_MATERIALTable>(doc, MATERIAL_DATA_LOC);

                //Load Tax Data
                var taxData = XMLDataLoader.LoadDataElementGeneric<BAPI_INCINV_CREATE_TAXTable>(doc, TAX_DATA_LOC);

                //Load Vendor Split Data
                var splitData = XMLDataLoader.LoadDataElementGeneric<BAPI_INCINV_CREATE_VENDORSPLITTable>(doc, SPLIT_DATA_LOC);

                //Load With Tax Data
                var withTaxData = XMLDataLoader.LoadDataElementGeneric<BAPI_INCINV_CREATE_WITHTAXTable>(doc, WITHTAXDATA_LOC);

                //Create the SAP Function
                IRfcFunction createFunc = _destination.Repository.CreateFunction(
                    "BAPI_INCOMINGINVOICE_PARK");

                createFunc.SetValue("ADDRESSDATA", addressData.RfcTypeToRfcStructure(_destination));
                createFunc.SetValue("HEADERDATA", headerData.RfcTypeToRfcStructure(_destination));

                createFunc.SetValue("ACCOUNTINGDATA", accountData.RfcTypeArrayToRfcTable(_destination));
                createFunc.SetValue("EXTENSIONIN", extensionData.RfcTypeArrayToRfcTable(_destination));
                createFunc.SetValue("GLACCOUNTDATA", glAccountData.RfcTypeArrayToRfcTable(_destination));
                createFunc.SetValue("ITEMDATA", lineItemData.RfcTypeArrayToRfcTable(_destination));
                createFunc.SetValue("MATERIALDATA", materialData.RfcTypeArrayToRfcTable(_destination));
                createFunc.SetValue("TAXDATA", taxData.RfcTypeArrayToRfcTable(_destination));
                createFunc.SetValue("VENDORITEMSPLITDATA", splitData.RfcTypeArrayToRfcTable(_destination));
                createFunc.SetValue("WITHTAXDATA", withTaxData.RfcTypeArrayToRfcTable(_destination));

                // The session context ties the park call to the commit that follows, as in
                // CreateInvoice.
                RfcSessionManager.BeginContext(_destination);
                createFunc.Invoke(_destination);

                IRfcTable errors = createFunc.GetTable("RETURN");
                fiscalYear = createFunc.GetString("FISCALYEAR");
                invoiceDocNum = createFunc.GetString("INVOICEDOCNUMBER");

                // Success depends on the returned document number and the RETURN table, judged the
                // same way as for a create.
                if (RFCDataUtil.ProcessRFCErrors(invoiceDocNum, errors))
                {
                    IRfcFunction createCommitFunc = _destination.Repository.CreateFunction(
                        "BAPI_TRANSACTION_COMMIT"
                        );

                    createCommitFunc.SetValue("WAIT", "COMMIT AND WAIT");

                    createCommitFunc.Invoke(_destination);

                    IRfcStructure returnStruct =
                        createCommitFunc.GetStructure("RETURN");

                    string[] commitErrors = null;

                    if (!RFCDataUtil.ProcessBapiTransactionCommitErrors(returnStruct, _destination, ref commitErrors))
                    {
                        RfcSessionManager.EndContext(_destination);
                        return commitErrors;
                    }
                }
                else
                {
                    // On failure only the document number is cleared, so FlattenErrors reports the
                    // messages without a number.
                    invoiceDocNum = "";
                }

                RfcSessionManager.EndContext(_destination);

                // The flattened create-call messages are returned after a successful commit and
                // after a failed park alike.
                return RFCDataUtil.FlattenErrors(invoiceDocNum, errors);
            }
        }

        #endregion
        #region GetDetails
        /// <summary>
        /// Reads one invoice by document number and fiscal year. Every out parameter is filled from
        /// the response before the result is computed, so callers get the mapped data even when the
        /// returned flag is false.
        /// </summary>
        public bool GetDetails(string invoiceDocNum, string fiscalYear,
            out BAPI_INCINV_DETAIL_HEADER headerData, out BAPI_INCINV_DETAIL_ADDRESSDATA addressData,
            out BAPI_INCINV_DETAIL_ACCOUNT[] accountData, out BAPI_INCINV_DETAIL_GL_ACCOUNT[] glAccountData,
            out BAPI_INCINV_DETAIL_ITEM[] lineItemData, out BAPI_INCINV_DETAIL_MATERIAL[] materialData,
            out BAPI_INCINV_DETAIL_TAX[] taxData, out BAPI_INCINV_DETAIL_VENDORSPLIT[] vendorItemSplitData,
            out BAPI_INCINV_DETAIL_WITHTAX[] withTax)
        {
            // No session context is opened here, because this call only reads and is followed by
            // no commit.
            IRfcFunction getDetailsFunc = _destination.Repository.CreateFunction(
                "BAPI_INCOMINGINVOICE_GETDETAIL"
                );

            getDetailsFunc.SetValue("INVOICEDOCNUMBER", invoiceDocNum);
            getDetailsFunc.SetValue("FISCALYEAR", fiscalYear);

            // Both keys must be set before this invoke, since they are the only imports the detail
            // call receives.
            getDetailsFunc.Invoke(_destination);

            // Every export is fetched after the single invoke; the order of these reads does not
            // matter because they only read the response.
            IRfcStructure headerDataStruct = getDetailsFunc.GetStructure("HEADERDATA");    
            IRfcStructure addressDataStruct = getDetailsFunc.GetStructure("ADDRESSDATA");
            IRfcTable itemDataTable = getDetailsFunc.GetTable("ITEMDATA");
            IRfcTable glAccountDataTable = getDetailsFunc.GetTable("GLACCOUNTDATA");
            IRfcTable accountDataTable = getDetailsFunc.GetTable("ACCOUNTINGDATA");
            IRfcTable materialDataTable = getDetailsFunc.GetTable("MATERIALDATA");
            IRfcTable returnInfoTable = getDetailsFunc.GetTable("RETURN");
            IRfcTable taxDataTable = getDetailsFunc.GetTable("TAXDATA");
            IRfcTable splitDataTable = getDetailsFunc.GetTable("VENDORITEMSPLITDATA");
            IRfcTable withTaxTable = getDetailsFunc.GetTable("WITHTAXDATA");

            headerData = headerDataStruct.RfcStructureToRfcType<BAPI_INCINV_DETAIL_HEADER>(false);
            addressData = addressDataStruct.RfcStructureToRfcType<BAPI_INCINV_DETAIL_ADDRESSDATA>(false);
            // Each table becomes a typed array with one element per returned row.
            accountData = accountDataTable.RfcTableToRfcArray<BAPI_INCINV_DETAIL_ACCOUNT>();
            glAccountData = glAccountDataTable.RfcTableToRfcArray<BAPI_INCINV_DETAIL_GL_ACCOUNT>();
            lineItemData = itemDataTable.RfcTableToRfcArray<BAPI_INCINV_DETAIL_ITEM>();
            materialData = materialDataTable.RfcTableToRfcArray<BAPI_INCINV_DETAIL_MATERIAL>();
            taxData = taxDataTable.RfcTableToRfcArray<BAPI_INCINV_DETAIL_TAX>();
            vendorItemSplitData = splitDataTable.RfcTableToRfcArray<BAPI_INCINV_DETAIL_VENDORSPLIT>();
            withTax = withTaxTable.RfcTableToRfcArray<BAPI_INCINV_DETAIL_WITHTAX>();
                              
            // Success is judged from the caller's own document number and the RETURN messages, not
            // from any value echoed back by SAP.
            return (RFCDataUtil.ProcessRFCErrors(invoiceDocNum, returnInfoTable));
        }
        #endregion
        #endregion

        #region Internal Constants
        /// <summary>
        /// Read as XPath, the leading double slash matches the element at any depth of the payload,
        /// so each section's placement in the XML is not fixed.
        /// </summary>
        private const string ADDRESS_LOC = "//BAPI_INCINV_CREATE_ADDRESSDATA";
        private const string HEADER_LOC = "//BAPI_INCINV_CREATE_HEADER";
        /// <summary>
        /// Extension data sits under its own array element and is sent to the BAPI as the
        /// EXTENSIONIN table.
        /// </summary>
        private const string BAPIPAREX_LOC = "//ArrayOfBAPIPAREX";
        private const string LINE_ITEM_LOC = "//ArrayOfBAPI_INCINV_CREATE_ITEM";
        private const string GL_ACCOUNT_DATA_LOC = "//ArrayOfBAPI_INCINV_CREATE_GL_ACCOUNT";
        private const string TAX_DATA_LOC = "//ArrayOfBAPI_INCINV_CREATE_TAX";
        private const string ACCOUNT_DATA_LOC = "//ArrayOfBAPI_INCINV_CREATE_ACCOUNT";
        private const string WITHTAXDATA_LOC = "//ArrayOfBAPI_INCINV_CREATE_WITHTAX";
        private const string SPLIT_DATA_LOC = "//ArrayOfBAPI_INCINV_CREATE_VENDORSPLIT";
        private const string MATERIAL_DATA_LOC = "//ArrayOfBAPI_INCINV_CREATE_MATERIAL";
        #endregion
    }
}

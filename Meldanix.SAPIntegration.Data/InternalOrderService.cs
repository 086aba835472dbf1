/*
 * Creates, updates, releases and reads SAP internal orders (appropriations) through RFC function
 * modules on the base class's destination. Each method builds its function object from the
 * destination's repository at call time, so no function state is shared between calls. Both
 * CreateAppropriation overloads produce a BAPI2075_7 master-data object, one from individual
 * parameters and one from an XML document. Each hands that object to CreateInternalOrder, which
 * runs the create and its commit or rollback inside one stateful session and returns flattened
 * messages.
 */
namespace Meldanix.SAPIntegration.Data
{
	using System;
	using System.IO;
	using System.Xml;

	using Meldanix.SAPIntegration.Common.Data;
	using Meldanix.SAPIntegration.Common.SAPTypes;

	using global::SAP.Middleware.Connector;

	class InternalOrderService : BaseDataServiceObjectForRfc, IInternalOrderServices
	{
		/// <summary>
		/// XPath used to locate the master-data element anywhere in the XML passed to
		/// CreateAppropriation.
		/// </summary>
		private const string ORDER_MASTER_DATA_LOC = "//BAPI2075_7";

		/// <summary>
		/// Overload constructor just calls base
		/// </summary>
		/// <param name="dest"></param>
		public InternalOrderService(SAPDestination dest)
			: base(dest)
		{
		}

		#region IInternalOrderServices Members

		/// <summary>
		/// Create an appropriation (internal order) in SAP
		/// </summary>
		public string[] CreateAppropriation(string controllingArea,
			string orderType,
			string projectName,
			string companyID,
			string requestCCtr,
			string currency,
			string applicant,
			string estimatedCost,
			string SAPDate,
			string businessArea,
			out string orderID)
		{
			BAPI2075_7 masterData = LoadMasterData(controllingArea, orderType, projectName, companyID, requestCCtr, currency, applicant, estimatedCost, SAPDate, businessArea);
			return CreateInternalOrder(masterData, out orderID);
		}

		/// <summary>
		/// Create an appropriation (internal order) in SAP
		/// </summary>
		public string[] CreateAppropriation(string xmlData, out string orderID)
		{
			using (System.IO.StringReader reader = new System.IO.StringReader(xmlData))
			{
				XmlDocument doc = new XmlDocument();
				// The document is loaded through SecureLoad rather than XmlDocument.Load, before
				// the master-data element is mapped onto BAPI2075_7.
				Meldanix.SecureXmlDocument.SecureLoad(doc, reader);

				BAPI2075_7 masterData = XMLDataLoader.LoadDataElement(doc, ORDER_MASTER_DATA_LOC, typeof(BAPI2075_7)) as BAPI2075_7;

				return CreateInternalOrder(masterData, out orderID);
			}
		}

		public bool UpdateAppropriation(string approprationID, string orderType, string projectName, string objectClass, string requestCCtr, string currency, string applicant, decimal estimatedCost, string applicationDate)
		{
			IRfcFunction updateItemFunction = this._destination.Repository.CreateFunction("ZKAUF_INTERNALORDER_UPDATE");

			updateItemFunction.SetValue("APPLICANT", applicant);
			updateItemFunction.SetValue("APPLICATION_DATE", applicationDate);
			updateItemFunction.SetValue("CURRENCY", currency);
			updateItemFunction.SetValue("ESTIMATED_COST", estimatedCost);
			updateItemFunction.SetValue("ORDER", approprationID);
			updateItemFunction.SetValue("ORDER_TYPE", orderType);
			updateItemFunction.SetValue("PROJECT_NAME", projectName);
			updateItemFunction.SetValue("REQUEST_CCTR", requestCCtr);

			updateItemFunction.Invoke(this._destination);

			// True is returned whenever Invoke completes; the function's outputs are not read, so
			// failures surface only as exceptions.
			return true;
		}

		public void ReleaseAppropriation(string approprationID)
		{
			IRfcFunction releaseOrderFunction = this._destination.Repository.CreateFunction("ZKAUF_INTERNALORDER_RELEASE");

			releaseOrderFunction.SetValue("ORDERID", approprationID);

			releaseOrderFunction.Invoke(this._destination);
		}

		/// <summary>
		/// Retrieves the details for the specified order.
		/// </summary>
		/// <returns>true if retrieved sucessfully.</returns>
		public bool GetDetails(string orderID, out BAPI2075_2 masterData, out BAPI2075_3[] systemStatus, out BAPI2075_4[] userStatus)
		{
			bool bSuccess = false;
			IRfcFunction detailFunction = this._destination.Repository.CreateFunction("BAPI_INTERNALORDER_GETDETAIL");

			// Order IDs are left-padded with zeros to 12 characters; for example, "4711" becomes
			// "000000004711".
			orderID = orderID.PadLeft(12, '0');
			detailFunction.SetValue("LANGUAGE", "EN");
			detailFunction.SetValue("ORDERID", orderID);
			detailFunction.Invoke(this._destination);

			IRfcStructure returnValues = detailFunction.GetStructure("RETURN");
			string strReturnMessage = returnValues.GetString("MESSAGE");
			string strReturnType = returnValues.GetString("TYPE");

			// Success means RETURN has no message or a message of type S. The status tables and
			// master data are filled either way.
			if ((strReturnMessage.Length == 0) || (strReturnType.Equals("S")))
			{
				bSuccess = true;
			}

			IRfcTable systemStatusTable = detailFunction.GetTable("SYSTEM_STATUS");
			IRfcTable userStatusTable = detailFunction.GetTable("USER_STATUS");
			IRfcStructure masterDataStructure = detailFunction.GetStructure("MASTER_DATA");
			systemStatus = RFCDataUtil.RfcTableToRfcArray<BAPI2075_3>(systemStatusTable);
			userStatus = RFCDataUtil.RfcTableToRfcArray<BAPI2075_4>(userStatusTable);

			masterData = RFCDataUtil.RfcStructureToRfcType<BAPI2075_2>(masterDataStructure, false);

			return bSuccess;
		}

		private string[] CreateInternalOrder(BAPI2075_7 masterData, out string OrderID)
		{
			IRfcFunction createOrderFunction = this._destination.Repository.CreateFunction("BAPI_INTERNALORDER_CREATE");

			IRfcStructure iMasterData = RFCDataUtil.RfcTypeToRfcStructure(masterData, this._destination);

			createOrderFunction.SetValue("I_MASTER_DATA", iMasterData);

			// The create and the following commit or rollback must run in one session context so
			// that the commit applies to this order. Each exit path ends the context.
			RfcSessionManager.BeginContext(this._destination);

			createOrderFunction.Invoke(this._destination);

			// Get the result messages structure.
			IRfcTable messageTable = createOrderFunction.GetTable("RETURN");

			// Get the order ID.
			OrderID = createOrderFunction.GetString("ORDERID");

			// Check the messages for errors.
			if (RFCDataUtil.ProcessRFCErrors(OrderID, messageTable))
			{
				IRfcFunction commit = this._destination.Repository.CreateFunction("BAPI_TRANSACTION_COMMIT");
				commit.SetValue("WAIT", "COMMIT AND WAIT");

				commit.Invoke(this._destination);

				string[] err = null;

				// A failing commit returns its own error list instead of the create messages.
				if (!RFCDataUtil.ProcessBapiTransactionCommitErrors(commit.GetStructure("RETURN"), this._destination, ref err))
				{
					RfcSessionManager.EndContext(_destination);
					return err;
				}
			}
			else
			{
				OrderID = "";
				IRfcFunction rollback = this._destination.Repository.CreateFunction("BAPI_TRANSACTION_ROLLBACK");
				rollback.Invoke(this._destination);
			}

			RfcSessionManager.EndContext(this._destination);

			// Messages from the create call are flattened together with the order ID, which is
			// empty after a rollback.
			return RFCDataUtil.FlattenErrors(OrderID, messageTable);
		}

		/// <summary>
		/// Create a new BAPI2075_7 (SAP Ver 4.6C) structure and initialize
		/// it to the appropriate values.
		/// </summary>
		/// <returns>BAPI2075_7 Structure</returns>
		private BAPI2075_7 LoadMasterData(string controllingArea,
			string orderType,
			string projectName,
			string companyID,
			string requestCCtr,
			string currency,
			string applicant,
			string estimatedCost,
			string SAPDate,
			string businessArea)
		{
			// Estimated_Costs is parsed with Convert.ToDecimal using the current culture, so a
			// non-numeric string throws FormatException and a null string gives 0.
			return new BAPI2075_7
			{
				Order_Type = orderType,
				Order_Name = projectName,
				Comp_Code = companyID,
				Request_Cctr = requestCCtr,
				Currency = currency,
				Applicant = applicant,
				Estimated_Costs = Convert.ToDecimal(estimatedCost),
				Application_Date = SAPDate,
				Co_Area = controllingArea,
				Bus_Area = businessArea,
			};
		}
		#endregion
	}
}

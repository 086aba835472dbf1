/*
 * Contract for creating internal orders, either from separate values or from an XML document, and
 * for reading an order's master data and its system and user status.
 */
using System;
using Meldanix.SAPIntegration.Common.SAPTypes;


namespace Meldanix.SAPIntegration
{
  public interface IInternalOrderServices: IDisposable
  {
    string[] CreateAppropriation( string controllingArea, string orderType, string projectName,
                                  string companyID, string requestCCtr, string currency,
                                  string applicant, string estimatedCost, string SAPDate,
                                  string businessArea, out string orderID
                                );
    /// <summary>
    /// Both create overloads return a string array and hand back the order ID through orderID.
    /// </summary>
    string[] CreateAppropriation( string xmlData, out string orderID );
    bool GetDetails( string orderID, out BAPI2075_2 masterData, out BAPI2075_3[] systemStatus, out BAPI2075_4[] userStatus );
  }
}

/*
 * Declares a disposable contract for reading an existing purchase order's details and for creating
 * a purchase order from XML.
 */
using System;
using Meldanix.SAPIntegration.Common.SAPTypes;

namespace Meldanix.SAPIntegration
{
    public interface IPurchaseOrderService : IDisposable
    {
        /// <summary>
        /// Looks an order up by its number, returns a bool, and fills the header, the address and
        /// every item, history and text array, plus return0.
        /// </summary>
        bool GetDetails(
            string purchaseOrderNum,
            out BAPIADDRESS poAddress,
            out BAPIEKKOL poHeader,
            out BAPIPAREX[] exentionOut,
            out BAPIEKKOTX[] poHeaderTexts,
            out BAPIEKKN[] itemAccountAssignment,
            out BAPIEKES[] itemConfirmation,
            out BAPIESUC[] itemContractLimits,
            out BAPIEKBE[] itemHistory,
            out BAPIEKBES[] itemHistoryTotals,
            out BAPIESUH[] itemLimits,
            out BAPIEKET[] itemSchedules,
            out BAPIESLL[] itemServices,
            out BAPIESKL[] itemSrvValues,
            out BAPIEKPOTX[] itemTexts,
            out BAPIEKPO[] items,
            out BAPIESLLTX[] servicesTexts,
            out BAPIRETURN[] return0);

        /// <summary>
        /// Takes the order as an XML string, returns a string array, and passes the order number
        /// back through the out parameter.
        /// </summary>
        string[] CreatePO(
            string xmlData,
            out string purchaseOrderNum);
    }
}

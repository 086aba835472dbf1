// Stand-in for RFCOMAPILib's enumerations (RightFax COM API); only the values the connector uses.
namespace RFCOMAPILib
{
    public enum BoolType
    {
        rfFALSE = 0,
        rfTRUE = 1
    }

    public enum CommunicationProtocolType
    {
        rfProtocolCom
    }

    public enum FaxMarkType
    {
        rfGenericFlag1,
        rfGenericFlag1Off
    }

    public enum AttachmentType
    {
        rfATCom
    }
}

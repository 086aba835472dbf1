using System.Runtime.InteropServices;

namespace Meldanix.Core.IRD
{
    /// <summary>
    /// The check's MICR line values handed to ImageReplacementDocument.dll (IRDSetKeywords) to
    /// print on the image replacement document.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    public struct IRDKeyword
    {
        public string strAccount;
        public string strCheckNum;
        public string strAmount;
        public string strABA;
        public string strPosition44;
        public string strAuxOnUs;
        public string strOnUs;
    }
}

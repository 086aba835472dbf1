namespace Meldanix.Common.Core
{
    public class AutoNameUtility
    {
        public static string ExpandPopulatedRealTimeValues(Meldanix.Core.Folder arg0, string itemname, object folderPopulatedRealTime)
        {
            throw new System.NotImplementedException();
        }
        public static string ExpandStandardKeyword(object match, Meldanix.Core.Document keywords, Meldanix.Disconnected.Core.DisconnectedSession session)
        {
            throw new System.NotImplementedException();
        }
        public static string Generate(Meldanix.Disconnected.Core.Document arg0)
        {
            throw new System.NotImplementedException();
        }
        public static string Generate(Meldanix.Core.Document arg0, string printTitle)
        {
            throw new System.NotImplementedException();
        }
        public static string Generate(Meldanix.Core.Document arg0, string startString, object appendLiteral)
        {
            throw new System.NotImplementedException();
        }
        public static string Generate(Meldanix.Core.Document document, object appendLiteral, bool arg2, bool arg3, bool arg4)
        {
            throw new System.NotImplementedException();
        }
        public static string HandleRealTimeDates(object realTimeOption, System.DateTime documentDate)
        {
            throw new System.NotImplementedException();
        }
        public static string HandleRealTimeKeywords(object realTimeOption, object session, object match, Meldanix.Core.Document arg3)
        {
            throw new System.NotImplementedException();
        }
        public static object RealTimeSymbolOption { get; set; }
        public static object RegEx { get; set; }
        public static string StripDecorations(string itemname)
        {
            throw new System.NotImplementedException();
        }
    }
}

/*
 * Strings for the DataProvider group, each "DataProvider\" plus the field name. Five content
 * kinds, Default, Image, Native, PDF and Text, each have a GetDocument and a GetPages string,
 * named as the kind followed by that suffix.
 */
namespace Meldanix.Unity.Services.MeldanixServices
{
    internal static partial class ServiceMethods
    {
        internal static class DataProvider
        {
            public const string CrossReference = "DataProvider\\CrossReference";
            public const string DefaultGetDocument = "DataProvider\\DefaultGetDocument";
            public const string DefaultGetPages = "DataProvider\\DefaultGetPages";
            public const string GetIcon = "DataProvider\\GetIcon";
            /// <summary>
            /// GetPage, without a kind prefix, is distinct from every kind-specific GetPages
            /// string, just as TextSearch is distinct from TextGetDocument and TextGetPages.
            /// </summary>
            public const string GetPage = "DataProvider\\GetPage";
            public const string ImageGetDocument = "DataProvider\\ImageGetDocument";
            public const string ImageGetPages = "DataProvider\\ImageGetPages";
            public const string NativeGetDocument = "DataProvider\\NativeGetDocument";
            public const string NativeGetPages = "DataProvider\\NativeGetPages";
            public const string PDFGetDocument = "DataProvider\\PDFGetDocument";
            public const string PDFGetPages = "DataProvider\\PDFGetPages";
            public const string TextGetDocument = "DataProvider\\TextGetDocument";
            public const string TextGetPages = "DataProvider\\TextGetPages";
            public const string TextSearch = "DataProvider\\TextSearch";
        }
    }
}

using System;

namespace Meldanix.Common.Core.DocumentComposition {
    public class OpenXMLTools {
        public static object GetPlaceholderDataList(object arg1, object arg2, object arg3, object arg4, object arg5) { throw new NotImplementedException(); }
        public static object GetFragmentOrRepeater(object arg1, object arg2, object arg3, object arg4, object arg5, object arg6, object arg7) { throw new NotImplementedException(); }
        public static object IsSdtContent(object arg1) { throw new NotImplementedException(); }
        public static object IsParagraphLevel(object arg1) { throw new NotImplementedException(); }
        public static object RemoveContentControlWrappers(object arg1) { throw new NotImplementedException(); }
        public static object CreateFragment(object arg1, object arg2, object arg3, object arg4, object arg5) { throw new NotImplementedException(); }
        public static object CreateFragment(object arg1, object arg2, object arg3, object arg4, object arg5, object arg6, object arg7, bool arg8) { throw new NotImplementedException(); }
        public static object CreateFragment(object arg1, object arg2, object arg3, object arg4, object arg5, object arg6, bool arg7, bool arg8, bool arg9, bool arg10) { throw new NotImplementedException(); }
        public static object GetPlaceholders(object arg1) { throw new NotImplementedException(); }
        public static object GetReferencedStyles(object arg1, object arg2) { throw new NotImplementedException(); }
        public static object GetReferencedNumberingStyles(object arg1, object arg2) { throw new NotImplementedException(); }
        public static object InsertRepeatingPlaceholders(object arg1, object arg2, object arg3) { throw new NotImplementedException(); }
        public static object CreateRepeatingTableRowFragment(object arg1, object arg2, object arg3, object arg4, object arg5, bool arg6, bool arg7) { throw new NotImplementedException(); }
        public static object GetPlaceholderNodes(object arg1) { throw new NotImplementedException(); }
        public static object ExtractImages(object arg1) { throw new NotImplementedException(); }
        public static object InsertFragmentAsPlainText(object arg1, object arg2, object arg3, object arg4, object arg5, object arg6) { throw new NotImplementedException(); }
        public static object InsertFragmentAsPlainText(object arg1, object arg2, object arg3, object arg4, object arg5, object arg6, object arg7) { throw new NotImplementedException(); }
        public static object InsertFormattedText(object arg1, object arg2, object arg3, object arg4, object arg5, object arg6) { throw new NotImplementedException(); }
        public static object InsertFormattedText(object arg1, object arg2, object arg3, object arg4, object arg5, object arg6, object arg7) { throw new NotImplementedException(); }
        public static object InsertNewTable(object arg1, object arg2) { throw new NotImplementedException(); }
        public static object InsertTable(object arg1, object arg2) { throw new NotImplementedException(); }
        public static object InsertRepeatingTable(object arg1, object arg2) { throw new NotImplementedException(); }
        public static object DeletePlaceholder(object arg1) { throw new NotImplementedException(); }
        public static object GetHeaderParts(object arg1) { throw new NotImplementedException(); }
        public static object GetFooterParts(object arg1) { throw new NotImplementedException(); }
        public static object RemoveFragmentNodes(object arg1, bool arg2) { throw new NotImplementedException(); }
        public static object RemoveUnreferencedImages(object arg1, object arg2) { throw new NotImplementedException(); }
        public static object MarkProofStateAsDirty(object arg1, object arg2) { throw new NotImplementedException(); }
        public static object AddDocumentProtection(object arg1) { throw new NotImplementedException(); }
        public static object IsRepeatingTableContentControl(object arg1) { throw new NotImplementedException(); }
        public static object IsRepeatingTableInstance(object arg1) { throw new NotImplementedException(); }
        public static object InsertPlainText(object arg1, object arg2, object arg3, object arg4) { throw new NotImplementedException(); }
        public static object InsertBase64Image(object arg1, object arg2, object arg3) { throw new NotImplementedException(); }
    }
}

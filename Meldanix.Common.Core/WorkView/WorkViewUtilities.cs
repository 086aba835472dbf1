using System;

namespace Meldanix.Common.Core.WorkView {
    public class WorkViewUtilities {
        public static object ConvertDottedStringToInt64Array(object arg1) { throw new NotImplementedException(); }
        public static object CreateUniversalDocumentId(object arg1, object arg2) { throw new NotImplementedException(); }
        public static object HasRightsToDirectoryEx(object arg1) { throw new NotImplementedException(); }
        public static object GetWorkViewDatabaseProvider(object arg1) { throw new NotImplementedException(); }
        public static object EscapeDBNamePartsIfNecessary(object arg1) { throw new NotImplementedException(); }
        public static object GetTextAlignValue(object arg1) { throw new NotImplementedException(); }
        public static object GetHtmlVAlignValue(object arg1) { throw new NotImplementedException(); }
        public static object EnsureStringIsPresent(object arg1, object arg2, string arg3) { throw new NotImplementedException(); }
        public static object ConvertLegacyDateFormat(object arg1, object arg2) { throw new NotImplementedException(); }
        public static object TestAndReportIfIllegalSQLCharacters(object arg1, object arg2) { throw new NotImplementedException(); }
        public static object GetBorderStyleValue(object arg1) { throw new NotImplementedException(); }
        public static object GetFontWeightValue(object arg1) { throw new NotImplementedException(); }
        public static object StringOperatorToWvOperator(object arg1) { throw new NotImplementedException(); }
        public static object StringConnectorToWvConnector(object arg1) { throw new NotImplementedException(); }
        public static object StringGroupingToWvGrouping(object arg1) { throw new NotImplementedException(); }
        public static object IgnoreException() { throw new NotImplementedException(); }
        public static object IsValidTextForWorkviewObjectName(object arg1) { throw new NotImplementedException(); }
        public static object GetMaxPrecisionForType(object arg1) { throw new NotImplementedException(); }
        public static object GetMinPrecisionForType(object arg1) { throw new NotImplementedException(); }
        public static object OperatorToString(object arg1) { throw new NotImplementedException(); }
        public static object LogAndIgnoreException(object arg1) { throw new NotImplementedException(); }
        public static object GetColumnName(object arg1) { throw new NotImplementedException(); }
        public static object DBIdentifierShouldBeEscaped(object arg1) { throw new NotImplementedException(); }
        public static object EscapeDBNameParts(object arg1) { throw new NotImplementedException(); }
        public static object GetDefaultColumnWidth(object arg1, object arg2, object arg3) { throw new NotImplementedException(); }
        public static object RemoveSpecialCharacters(object arg1) { throw new NotImplementedException(); }
        public static object GetDescriptionTypeFromComponentProperty(object arg1) { throw new NotImplementedException(); }
        public static object AppendStringIfValueIsLong(object arg1, string arg2) { throw new NotImplementedException(); }
        public static object GetPropertyNameForStyleName(object arg1) { throw new NotImplementedException(); }
        public static object GetLayoutTypeForExecutionContext(object arg1) { throw new NotImplementedException(); }
        public static object WVDataTypeToKeywordDataType(object arg1) { throw new NotImplementedException(); }
        public static object GetObjectTypeForRepoItemType(object arg1) { throw new NotImplementedException(); }
        public static object GetSanitizedExcelValue(object arg1) { throw new NotImplementedException(); }
        public static object GetExecutionContextForLayoutType(object arg1) { throw new NotImplementedException(); }
        public static object GetRepoItemTypeForObjectType(object arg1) { throw new NotImplementedException(); }
        public static object GetBorderCollapseValue(object arg1) { throw new NotImplementedException(); }
        public static object CallGenericMethodWithReflection(object arg1, object arg2, object arg3, object arg4, object arg5) { throw new NotImplementedException(); }
        public static object GetValueRepoItemTypeForOperationProperty(object arg1) { throw new NotImplementedException(); }
    }
}

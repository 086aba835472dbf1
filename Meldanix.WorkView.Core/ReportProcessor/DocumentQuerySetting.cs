/*
 * Applies one setting line to the enclosing document query block, which is found once at
 * construction, using the name and values parsed from this setting's macro.
 */
namespace Meldanix.WorkView.Core.ReportProcessor
{
    class DocumentQuerySetting : TemplateBlock
    {
        private static MacroType[] _parentTypes = new MacroType[] { MacroType.IterateDocumentQuery };
        private DocumentQuery _documentQueryBlock;

        internal wvConnector _connectorForNextHDWhereClause = wvConnector.None;

        internal DocumentQuerySetting(TemplateBlock parent, string macro, string blockParameters)
            : base(parent, MacroType.DocumentQuerySettings, blockParameters)
        {
            _documentQueryBlock = this.findParentOfMacroType(_parentTypes) as DocumentQuery;
            this.parseForParameters(macro);
        }

        protected internal override void Execute(object sourceObject)
        {
            switch (_settingName)
            {
                case "documenttype":
                    // The resolved value is looked up with Find among the data source's document
                    // types, and its ID is added to the query.
                    IDocumentType newDocType = _rptProcessor.CoreProviderAccess.DocumentTypeProvider.GetDocumentTypes(this.Session.DataSourceName).Find(this.ResolveMetadataValue(sourceObject, _settingValue, true, false).ToString());
                    this._documentQueryBlock.AddDocumentyType(newDocType.ID);
                    break;
                case "keyword":
                    // _valueParts[0] is the keyword type name and _valueParts[1] the value
                    // expression to resolve.
                    this._documentQueryBlock.AddKeyword(_valueParts[0], this.ResolveMetadataValue(sourceObject, _valueParts[1], true, false).ToString());
                    break;
                case "executeforcount":
                    // Stores the count in the named report variable and switches the block to
                    // count-only. The count sees only settings applied before this one, and the
                    // query is then not executed for iteration.
                    _rptProcessor.GetVariable(_settingValue, false).Value = this._documentQueryBlock.ExecuteForCount();
                    this._documentQueryBlock.ForCountOnly = true;
                    break;
                // These names are accepted without effect, as is any setting name not listed.
                case "and":
                case "or":
                    break;
                case "sort":
                    break;
            }
        }
    }
}

/*
 * Iterates documents returned by a document query built from its settings child blocks.
 * InitializeIteration creates a fresh query, then runs the settings against the source object. The
 * settings call back AddDocumentyType, AddKeyword and ExecuteForCount, so the query must exist
 * before they run. Unless a setting switched to count-only mode, the query is executed and
 * GetNextObject walks its results.
 */
using Meldanix.Common.Core.Keywords;
using Meldanix.Keywords;
using System;
using System.Collections.Generic;
using Meldanix.Providers;

namespace Meldanix.WorkView.Core.ReportProcessor
{
    class DocumentQuery : IterativeTemplateBlock
    {
        protected TemplateBlockList _settings;
        internal bool ForCountOnly { get; set; }
        private IDocumentQuery _documentQuery = null;
        private IDocumentResults _documentResults = null;

        internal DocumentQuery(TemplateBlock parent, string blockDetail)
            : base(parent, MacroType.IterateDocumentQuery, blockDetail)
        {
            this.MaintainsDataCount = true;
        }

        protected override bool InitializeIteration(object sourceObject)
        {
            if (_settings == null)
            {
                // Settings are pulled out of the components once and reused on later iterations.
                _settings = this.ExtractComponentsOfType(MacroType.DocumentQuerySettings);
            }
            IDocumentQueryProvider queryProvider = this.Parent.ReportProcessor.DataObjectHelper.CoreProviderAccess.DocumentQueryProvider;
            _documentQuery = queryProvider.Create(this.Session);
            this._settings.Execute(sourceObject); //apply settings to query

            // ForCountOnly is never cleared here, so once a count setting sets it, every later
            // initialization skips running the query and GetNextObject yields nothing.
            if(!ForCountOnly)
                _documentResults = _documentQuery.Execute();

            return true;
        }

        public bool  AddDocumentyType(Int64 docTypeID)
        {
            return _documentQuery.AddDocumentType(docTypeID);
        }

        public bool AddKeyword(string keyWordName, object value)
        {
            // The keyword type is found by name in the session's data source; an unknown name
            // throws ArgumentException, and the value is stored in its string form.
            IKeywordType keyType = this._rptProcessor.CoreProviderAccess.KeywordTypeProvider.GetKeywordType(this.Session.DataSourceName, keyWordName);
            if (keyType == null)
            {
                throw new System.ArgumentException(String.Format("Invalid keyword type name ({0}) specified", keyWordName), "keyWordName");
            }
            var newKeyWord = Keyword.CreateNewKeyword(this.Session, (KeywordType)keyType);
            newKeyWord.SetLocalizedString(value.ToString());
            return _documentQuery.AddKeyword(newKeyWord);
        }

        public Int64 ExecuteForCount()
        {
            return _documentQuery.ExecuteCount();
        }

        protected override object GetNextObject()
        {
            if (this.ForCountOnly) return null;
            if (((System.Collections.IEnumerator)_documentResults).MoveNext())
                return ((IEnumerator<Meldanix.IDocument>)_documentResults).Current;
            return null;
        }

        protected override bool ShutdownIteration()
        {
            return true;
        }
    }
}

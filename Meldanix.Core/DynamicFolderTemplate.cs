/*
 * Wraps one dynfoldtmpl row for a datasource and exposes the row's template, item type and
 * sequence numbers. MissingDocumentText looks for a localized configuration entry keyed by those
 * three numbers and falls back to the row's item name. GetKeywords reads the template's keyword
 * rows once per instance under a lock. On every call it splits those rows into real keywords built
 * from stored values and keyword types flagged to need a null value.
 */
namespace Meldanix.Core
{
	using System;

	using Meldanix.Common;
	using Meldanix.Common.Core.Keywords;
	using Meldanix.Core.Data;
	using Meldanix.Data.Legacy;
	using FenteLor;

	internal class DynamicFolderTemplate : CoreDataObjectContainerDataSourceBased<dynfoldtmpl>
	{
        /// <summary>
        /// Only the NullKey bit is tested against the flags of the keyword rows.
        /// </summary>
        [Flags]
        private enum DynamicFolderTemplateFlags : long
        {
            None = 0,
            NullKey = 1,
        }

        /// <summary>
        /// Keyword rows for this template, null until the first GetKeywords call loads them.
        /// </summary>
        private DataObjectList<dynfoldtmplxkey> _dynKeywords;
        /// <summary>
        /// Per-instance lock that serialises the one-time load of _dynKeywords.
        /// </summary>
        private object _lock = new object();

		public DynamicFolderTemplate() { }

		internal DynamicFolderTemplate(string dsn, dynfoldtmpl dft)
		{
			// Both base fields must be set before the ID properties or GetKeywords can read from
			// the row.
			base.DataSourceName = dsn;
			base.dataObject = dft;
		}

		internal long TemplateID { get { return base.dataObject.templatenum; } }
		internal long DocumentTypeID { get { return base.dataObject.itemtypenum; } }
        internal long SequenceID { get { return base.dataObject.seqnum; } }
        internal String MissingDocumentText
        {
            get
            {
                // The lookup key is template, document type and sequence number, so two sequences
                // of the same template can have different text.
                LocalizedConfigItem item = LocalizedConfigItem.GetLocalizedInstructions(base.DataSourceName,
                    ConfigurationItemType.DynamicItemContent, this.TemplateID, this.DocumentTypeID, this.SequenceID);
                return item == null ? base.dataObject.itemname : item.TranslatedValue;
            }
        }
        
		internal DynamicFolderTemplateInfo GetKeywords(Session session)
		{
            // The check is done twice: the outer check skips the lock once the rows are loaded,
            // and the inner check stops a thread that waited on the lock from querying again.
            if (this._dynKeywords == null)
            {
				lock (this._lock)
                {
                    if (this._dynKeywords == null)
                    {
						FolderDataAccess folderData = new FolderDataAccess(this.DataSourceName);
						this._dynKeywords = folderData.GetDynamicFolderTemplateKeywords(this.dataObject.templatenum, 
							this.dataObject.itemtypenum, this.dataObject.seqnum);
                    }
                }
            }
            
            // Keyword types are fetched on every call, while the rows stay cached.
            Meldanix.Common.Core.Keywords.KeywordTypeList allTypes = KeywordType.GetKeywordTypes(this.DataSourceName);
            KeywordList realKW = new KeywordList();
            Meldanix.Common.Core.Keywords.KeywordTypeList nullKW = new Meldanix.Common.Core.Keywords.KeywordTypeList();

            foreach (dynfoldtmplxkey x in this._dynKeywords)
            {
                // A row whose NullKey bit is set (for example flags 3) counts as a required null
                // keyword type, and gets no keyword value.
                if ((x.flags & (long)DynamicFolderTemplateFlags.NullKey) != 0)
                {
                    // The result of Find is added as returned, with no null check.
                    KeywordType kt = allTypes.Find(x.keytypenum);
                    nullKW.Add(kt);
                }
                else
                {
                    // A new keyword is built for the caller's session on each call, so keyword
                    // objects are never shared between calls.
                    Meldanix.Common.Core.Keywords.Keyword kwTemp = allTypes.Find(x.keytypenum).CreateKeyword(session);
                    // The stored keyvaluechar is applied in its normalized string form.
                    kwTemp.SetNormalizedString(x.keyvaluechar);
                    realKW.Add(kwTemp);
                }
            }
            return new DynamicFolderTemplateInfo()
            {
                normalKeywords = realKW,
                requiredNullKeywordTypes = nullKW,
            };
		}
    }

    internal class DynamicFolderTemplateList : DataObjectList<DynamicFolderTemplate> { }
}

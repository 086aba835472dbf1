/*
 * Iterates the keyword records of one record type on a document. Each record is handed to the
 * iteration as a "kwRec" item that maps every keyword type name to its localized value and the
 * same name plus "_raw" to its raw value. InitializeIteration selects the records and resets the
 * position, and GetNextObject then walks them in order.
 */
using System;

using Meldanix;

using Meldanix.Keywords;
using Meldanix.Providers;

namespace Meldanix.WorkView.Core.ReportProcessor
{
    internal class IterateKeywordRecords : IterativeTemplateBlock
    {
		private ICoreObjectList<IKeywordRecord> _keyRecords;
		/// <summary>
		/// Position of the next record in _keyRecords; reset to 0 by InitializeIteration.
		/// </summary>
		private Int64 _iKeywordRecord;	
		private ICoreObjectList<IKeywordType> _keywordTypes;
		
        internal IterateKeywordRecords(TemplateBlock parent, string macro, string blockParameters) :
            base(parent, MacroType.IterateKeywordRecords, blockParameters)
        {
            _blockDetail = _blockDetail.Trim();

		}

		#region IterativeTemplate Overrides

		protected override Boolean InitializeIteration(object sourceObject)
		{
            if (! (sourceObject is IDocument))
            {
                throw new Exception("IterateKeywordRecords requires a document source");
            }
            IDocument doc = sourceObject as IDocument;
           
            IKeywordRecordType keyRecordType = _rptProcessor.CoreProviderAccess.KeywordRecordTypeProvider.GetKeywordRecordTypes(this.Session.DataSourceName).Find(_settingValue);

            _keyRecords = this._rptProcessor.DataObjectHelper.WorkViewUtility.GetKeywordRecordsForGroup(doc.KeywordRecords, keyRecordType.ID);
			_iKeywordRecord = 0;
            _keywordTypes = _rptProcessor.CoreProviderAccess.KeywordTypeProvider.GetKeywordTypes(this.Session.DataSourceName);
              
            return true;
		}
		
        protected override object GetNextObject()
		{
			if (_keyRecords == null)
			{
			 	return null;
			}
			// Returns null once every record has been handed out, e.g. with 3 records the fourth
			// call returns null.
			if (_iKeywordRecord >= _keyRecords.Count)
			{
			 	return null;
			}

			IKeywordRecord key = _keyRecords[(int) _iKeywordRecord++];
			ReportableItem map = new ReportableItem("kwRec");
			
			foreach (IKeyword kw in key.Keywords)
			{	
                string name = kw.KeywordType.Name;
                map[name] = kw.GetLocalizedString();
                // For keyword type "Amount" this sets both "Amount" and "Amount_raw".
                map[name + "_raw"] = kw.RawValue.ToString();
            }
			return map;
		}
	
		protected override Boolean ShutdownIteration()
		{
			return (true);
		}
		#endregion
	}
}

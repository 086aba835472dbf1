/*
 * Iterates the values a document holds for one keyword type named by the setting value, exposing
 * each as a "kwv" item with a localized Value and a RawValue. InitializeIteration copies the
 * matching keywords into a list and resets the position. GetNextObject then returns them in list
 * order and afterwards null.
 */
using System;
using System.Collections.Generic;

using Meldanix;

using Meldanix.Keywords;
using Meldanix.Providers;

namespace Meldanix.WorkView.Core.ReportProcessor
{
    internal class IterateKeywordValues : IterativeTemplateBlock
    {
		private List<IKeyword> _controllingKeywordValues;
		private Int64 _iValue;
		
        internal IterateKeywordValues(TemplateBlock parent, string macro, string blockParameters) :
            base(parent, MacroType.IterateKeywordValues, blockParameters)
        {
            _blockDetail = _blockDetail.Trim();

		}

		#region IterativeTemplate Overrides

		protected override Boolean InitializeIteration(object sourceObject)
		{
            // Any source other than a document stops the report with an exception.
            if (! (sourceObject is IDocument))
            {
                throw new Exception("IterateKeywordValues requires a document source");
            }
            IDocument doc = sourceObject as IDocument;
            
            _controllingKeywordValues = new List<IKeyword> ();

            IKeywordTypeProvider ktp = this._rptProcessor.CoreProviderAccess.KeywordTypeProvider;
            IKeywordType kwType = ktp.GetKeywordTypes(this.Session.DataSourceName).Find(_settingValue);
            // The type found by name is fetched again by its ID from the same provider, and that
            // second instance is the one used to select the document's keywords.
            IKeywordType type = ktp.GetKeywordType(this.Session.DataSourceName, kwType.ID);

            foreach (IKeyword kw in doc.GetKeywordsOfType(type))
            {
                _controllingKeywordValues.Add(kw);
            }
            
            _iValue = 0;
     
            return true;
		}
		
        protected override object GetNextObject()
		{
			if (_controllingKeywordValues == null)
			{
			 	return null;
			}
			if (_iValue >= _controllingKeywordValues.Count)
			{
			 	return null;
			}
			IKeyword kw = _controllingKeywordValues[(int) _iValue++];
			ReportableItem map = new ReportableItem("kwv");
			map["Value"] = kw.GetLocalizedString();
            map["RawValue"] = kw.RawValue.ToString();
	
			return map;
		}
	
		protected override Boolean ShutdownIteration()
		{
			return (true);
		}
		#endregion
	}
}

/*
 * Wraps one stored template text fragment, built either on a new empty data object or on a given
 * non-null one, and keeps the stored text length in step with the text.
 */
using System;
using FenteLor;

namespace Meldanix.Core.Unity
{
    internal class TemplateData
    {
        internal unitytemplatedata DataObject;

        public TemplateData()
        {
            DataObject = new unitytemplatedata();
        }

        public TemplateData(unitytemplatedata data)
        {
            DataObject = data ?? throw new ArgumentNullException("data");
        }

        public long TemplateNum
        {
            get { return DataObject.unitytemplatenum; }
            set { DataObject.unitytemplatenum = value; }
        }

        public long Sequence
        {
            get { return DataObject.seqnum; }
            set { DataObject.seqnum = value; }
        }

        /// <summary>
        /// Writing the text also writes its length, so the two stay in step through this class. For
        /// example, "abc" stores length 3, while null or empty stores an empty string and length 0.
        /// </summary>
        public string SourceFragment
        {
            get { return DataObject.untiytemplatetext; }
            set
            {
                if (!string.IsNullOrEmpty(value))
                {
                    DataObject.untiytemplatetext = value;
                    DataObject.unitytemplatelen = value.Length;
                }
                else
                {
                    DataObject.untiytemplatetext = string.Empty;
                    DataObject.unitytemplatelen = 0;
                }
            }
        }

        /// <summary>
        /// Read-only because only SourceFragment's setter writes it.
        /// </summary>
        public long SourceFragmentLength
        {
            get { return DataObject.unitytemplatelen; }
        }
    }
}

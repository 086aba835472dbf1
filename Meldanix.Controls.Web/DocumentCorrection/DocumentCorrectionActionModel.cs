/*
 * Model for a document correction action whose properties are kept in ModelBase storage under the
 * model name DocumentCorrectionAction. Each property is read and written through GetValue and
 * SetValue with a key matching the property name.
 */
using Meldanix.Common.Core;

namespace Meldanix.Controls.Web.DocumentCorrection
{
    public class DocumentCorrectionActionModel : ModelBase
    {
        public DocumentCorrectionActionModel()
            : base("DocumentCorrectionAction")
        {
        }

        public long BitmapID
        {
            get { return GetValue<long>("BitmapID"); }
            set { SetValue("BitmapID", value); }
        }

        public string HelpText
        {
            get { return GetValue<string>("HelpText"); }
            set { SetValue("HelpText", value); }
        }

        public long IconID
        {
            get { return GetValue<long>("IconID"); }
            set { SetValue("IconID", value); }
        }

        public long ID
        {
            get { return GetValue<long>("ID"); }
            set { SetValue("ID", value); }
        }

        /// <summary>
        /// No setter, so this class never stores IsSplitView; the getter returns whatever ModelBase
        /// holds under that key.
        /// </summary>
        public bool IsSplitView
        {
            get { return GetValue<bool>("IsSplitView"); }
        }

        public long LifecycleID
        {
            get { return GetValue<long>("LifecycleID"); }
            set { SetValue("LifecycleID", value); }
        }

        public string Name
        {
            get { return GetValue<string>("Name"); }
            set { SetValue("Name", value); }
        }

        public long SequenceNumber
        {
            get { return GetValue<long>("SequenceNumber"); }
            set { SetValue("SequenceNumber", value); }
        }
    }
}

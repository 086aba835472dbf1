namespace Meldanix.Applications.AgendaMinutes.Common.Model {
    /// <summary>A meeting type's link to one of its compile options (ammtgtypexcompile). Read with the option's own
    /// columns joined in (through amcompilenum), which give the option's kind, level and value.</summary>
    public class LinkMeetingTypeToCompileOption : AmModelBase {
        public override string TableName {
            get { return "ammtgtypexcompile"; }
        }

        public long MeetingTypeID {
            get { return BackingElement.GetRequestProperty("ammeetingtypenum", 0L); }
            set { BackingElement.SetProperty("ammeetingtypenum", value); }
        }
        public long CompileOptionID {
            get { return BackingElement.GetRequestProperty("amcompilenum", 0L); }
            set { BackingElement.SetProperty("amcompilenum", value); }
        }
        public long CompileOptionItem {
            get { return BackingElement.GetRequestProperty("amcompilenum.amcompileitem", 0L); }
        }
        public long CompileOptionLevel {
            get { return BackingElement.GetRequestProperty("amcompilenum.amcompilelevel", 0L); }
        }
        public long CompileOptionValue {
            get { return BackingElement.GetRequestProperty("amcompilenum.amcompilevalue", 0L); }
        }
    }
}

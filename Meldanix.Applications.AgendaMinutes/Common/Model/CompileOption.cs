namespace Meldanix.Applications.AgendaMinutes.Common.Model {
    /// <summary>One compile (line spacing) option of a meeting type (amcompile): its kind, the tree level it
    /// applies to (0 for options without levels) and its value.</summary>
    public class CompileOption : AmModelBase {
        public override string TableName {
            get { return "amcompile"; }
        }

        protected override string IdColumn {
            get { return "amcompilenum"; }
        }

        public long Item {
            get { return BackingElement.GetRequestProperty("amcompileitem", 0L); }
            set { BackingElement.SetProperty("amcompileitem", value); }
        }
        public long Level {
            get { return BackingElement.GetRequestProperty("amcompilelevel", 0L); }
            set { BackingElement.SetProperty("amcompilelevel", value); }
        }
        public long Value {
            get { return BackingElement.GetRequestProperty("amcompilevalue", 0L); }
            set { BackingElement.SetProperty("amcompilevalue", value); }
        }

        /// <summary>True when this option is kept per tree level.</summary>
        public bool OptionSupportsLevels {
            get { return OptionSupportsTreeLevels(Item); }
        }

        /// <summary>Child and sibling spacing are kept per tree level; the other options once.</summary>
        public static bool OptionSupportsTreeLevels(long item) {
            return item == (long)CompileOptionEnum.ChildSpacing || item == (long)CompileOptionEnum.SiblingSpacing;
        }
    }
}

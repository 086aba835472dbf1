using System;

namespace Meldanix.Workflow.Shared.Tasks
{
    /// <summary>
    /// Flags of the stamp-version task ("Flags"). The source of the version name lives in the bits
    /// 0xf0 (SourceMask, STAMPSOURCE), one value a source; the design tool and the task
    /// configuration name the same values differently (AddText, SourceVersionNum and FROMCONFIG
    /// are the constant value; AddKeyword, SourceKeyword and FROMKEYWORD the keyword; AddProperty,
    /// SourceProperty and FROMPROPERTY the property). No source bit shows the dialog.
    /// </summary>
    [Flags]
    public enum StampVersionFlags : long
    {
        None = 0,
        HaltOnError = 0x01,
        DONOTBREAK = HaltOnError,
        AddText = 0x10,
        SourceVersionNum = AddText,
        FROMCONFIG = AddText,
        AddKeyword = 0x20,
        SourceKeyword = AddKeyword,
        FROMKEYWORD = AddKeyword,
        AddProperty = 0x40,
        SourceProperty = AddProperty,
        FROMPROPERTY = AddProperty,
        SourceMask = 0xf0,
        STAMPSOURCE = SourceMask
    }
}

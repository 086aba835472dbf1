/*
 * Per-field options as ten bit flags from 0x1 to 0x200; each is a distinct power of two, so any
 * set combines into one int.
 */
using System;

namespace Meldanix.Common.Core.DocumentComposition {
    [Flags]
    public enum TemplateFieldFlags {
        RenderEnabled = 0x1,
        KeyMapOverridesInheritance = 0x2,
        HasConditions = 0x4,
        Table = 0x8,
        Base64Image = 0x10,
        List = 0x20,
        ColumnNamesAsHeaders = 0x40,
        ConstrainToParent = 0x80,
        MatchDestinationStyle = 0x100,
        Required = 0x200,
    }
}

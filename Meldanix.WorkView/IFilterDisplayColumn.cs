/*
 * Describes one displayed result column: read-only traits such as type, heading, alignment, length
 * and float precision sit beside settable layout values that a user override can change, plus an
 * OverrideApplied flag.
 */
using System;
using Meldanix.WorkView.CoreAbstractions.Meldanix.Common.Canvas;
using Meldanix.WorkView.Internal;

namespace Meldanix.WorkView
{
    /// <summary>
    /// Encapsulates the information and methods that would be applicable to a column of data being displayed on the UI
    /// </summary>
    public interface IFilterDisplayColumn : ISequencable
    {
        AttributeType AttributeType { get; }
        IFilterViewAttribute FilterViewAttribute { get; }
        FilterViewAttributeFlags Flags { get; }
        long Group { get; set; }
        string Heading { get; }
        CoreAbsHorizontalAlignment HorizontalAlignment { get; }
        long ID { get; }
        long MaximumFloatPrecision { get; }
        long MaxLength { get; }
        long MinimumFloatPrecision { get; }
        bool OverrideApplied { get; }
        long Sequence { get; set; }
        long Sort { get; set; }
        bool SpecifyFloatPrecision { get; }
        bool TextWrapping { get; set; }
        bool Visible { get; set; }
        long Width { get; set; }
        /// <summary>
        /// Takes the stored override or its model; IFilterUserOverride.ToModel converts one to the
        /// other, turning Visible from long to bool.
        /// </summary>
        void ApplyOverride(IFilterUserOverride userOverride);
        void ApplyOverride(IFilterUserOverrideModel overrideModel);
    }
}

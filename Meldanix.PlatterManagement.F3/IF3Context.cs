/*
 * Groups the optional task id, source, executor and optional info for one conversion.
 */
namespace Meldanix.PlatterManagement.F3
{
    public interface IF3Context
    {
        public long? TaskId { get; }
        public ConversionSource ConversionSource { get; }
        public CurrentConversionExecutor CurrentConversionExecutor { get; }
        public ConversionOptionalInfo OptionalInfo { get; }
    }
}

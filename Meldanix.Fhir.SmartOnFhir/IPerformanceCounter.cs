/*
 * Abstracts counters that can be raised, lowered and read, and a factory that returns them by
 * name, optionally as five-minute counters taking an ITimeProvider that defaults to null.
 */
namespace Meldanix.Fhir.SmartOnFhir
{
    public interface IPerformanceCounter
    {
        void Increment();
        void IncrementBy(long value);
        void Decrement();
        long RawValue { get; }
    }

    public interface IPerformanceCounterProvider
    {
        IPerformanceCounter GetPerformanceCounter(string counterName);

        IPerformanceCounter GetFiveMinutePerformanceCounter(string counterName, ITimeProvider provider = null);
    }
}

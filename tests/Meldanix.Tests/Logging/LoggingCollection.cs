using Xunit;

namespace Meldanix.Tests.Logging
{
    /// <summary>
    /// The tests that set or close the static logger run alone: the isolated processes' pipes and
    /// other classes log through the same logger while they run.
    /// </summary>
    [CollectionDefinition("Logging", DisableParallelization = true)]
    public class LoggingCollection
    {
    }
}

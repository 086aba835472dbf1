namespace Meldanix.Common.Core
{
    /// <summary>
    /// Step-level options of a batch document step, as it keeps them in its step settings. Values
    /// chosen here (distinct codes): the stored codes are not known.
    /// </summary>
    public enum StepSetting : long
    {
        ActionCompletesAutomatically = 1,
        AutomateManual = 2,
    }
}

namespace Meldanix.WorkView.Providers
{
    /// <summary>
    /// Gives the timer actions of a data source, by id or by timer.
    /// </summary>
    public interface ITimerActionProvider
    {
        ICoreObjectList<ITimerAction> GetTimerActions(string dataSourceName);
        ITimerAction FromID(string dataSourceName, long timerActionID);
        ICoreObjectList<ITimerAction> GetTimerActionListByTimerNum(string dataSourceName, int timerInfoNumber);
        ICoreObjectList<ITimerAction> GetTimerActionListByTimerInfoNumbers(string dataSourceName, long[] timerInfoNumbers);
    }
}

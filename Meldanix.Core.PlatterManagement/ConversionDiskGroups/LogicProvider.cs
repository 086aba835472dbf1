/*
 * Forwards each logic request unchanged to the factory given at construction, holding no state
 * besides it and the session. Both methods pass diskGroupNum, documentID, temp data manager and
 * logger through in the same order, so the factory alone decides what is built.
 */
using Meldanix.Core.PlatterManagement.ConversionDiskGroups.PluginIntfImpl;
using Meldanix.ThirdPartyConversionFramework.Common.Interfaces;

namespace Meldanix.Core.PlatterManagement.ConversionDiskGroups
{
    /// <summary>
    /// Hands out file access and conversion logic from a ConversionFactory; conversion logic also
    /// gets the session.
    /// </summary>
    public class LogicProvider : ILogicProvider
    {
        private readonly Session _session;
        private readonly ConversionFactory _conversionFactory;

        public LogicProvider(
            Session session,
            ConversionFactory conversionFactory)
        {
            _session = session;
            _conversionFactory = conversionFactory;
        }

        /// <summary>
        /// Virtual, so a subclass can replace either lookup without going through the factory.
        /// </summary>
        public virtual ITPCFFileAccessLogic GetFileAccessLogic(
            long diskGroupNum,
            long documentID,
            ITempDataManager tempDataManager,
            ITPCFLogger fileAccessPluginLogger)
        {
            return _conversionFactory.GetFileAccessLogic(
                diskGroupNum,
                documentID,
                tempDataManager,
                fileAccessPluginLogger);
        }

        public virtual ITPCFConversionLogic GetConversionLogic(
            long diskGroupNum,
            long documentID,
            ITempDataManager tempDataManager,
            ITPCFLogger fileAccessPluginLogger)
        {
            // The session is passed as the first factory argument, and the other four follow in
            // the caller's order.
            return _conversionFactory.GetConversionLogic(
                _session,
                diskGroupNum,
                documentID,
                tempDataManager,
                fileAccessPluginLogger);
        }
    }
}

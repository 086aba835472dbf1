namespace Meldanix.Unity.EnterpriseIntegrationServer
{
    //*** BEGIN GENERATED CODE - ENUMS ***

    /// <summary>
    /// Outcome of normalizing an inbound message item.
    /// </summary>
    internal enum MessageItemNormalizationStatus : long
    {
        /// <summary>
        /// Uninitialized
        /// </summary>
        Uninitialized = 0,

        /// <summary>
        /// Failure
        /// </summary>
        Failure = 1,

        /// <summary>
        /// Success
        /// </summary>
        Success = 2,
    }

    /// <summary>
    /// Kinds of object an EIS item can refer to; Unknown is 0, so a default-initialized value reads
    /// as Unknown.
    /// </summary>
    public enum ObjectCategory
    {
        /// <summary>
        /// Unknown
        /// </summary>
        Unknown = 0,

        /// <summary>
        /// WorkView
        /// </summary>
        WorkView = 1,

        /// <summary>
        /// Document
        /// </summary>
        Document = 2,

        /// <summary>
        /// EForm
        /// </summary>
        EForm = 3,

        /// <summary>
        /// UnityForm
        /// </summary>
        UnityForm = 4,
    }
    //*** END GENERATED CODE - ENUMS ***
}

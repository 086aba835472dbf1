using FenteLor;

namespace Meldanix.Core.Infrastructure
{
    /// <summary>
    /// <para>Interface used to abstract OpenContext's media publish state data access down to a series of static queries.</para>
    /// </summary>
    public interface IMediaPublishStateContext
    {
        /// <summary>
        /// <para>Inserts a media publish state into the database</para>
        /// </summary>
        /// <param name="state">Media publish state</param>
        void InsertPublishState(mppublishstate state);

        /// <summary>
        /// <para>Updates a media publish state.</para>
        /// </summary>
        /// <param name="state">Media publish state</param>
        void UpdatePublishState(mppublishstate state);

        /// <summary>
        /// <para>Gets the media publish state for the specified media identifier.</para>
        /// </summary>
        /// <param name="mediaIdentifier">Media identifier</param>
        /// <returns>Media Publish State</returns>
        mppublishstate GetPublishState(string mediaIdentifier);

        /// <summary>
        /// Gets the media publish state for the specified media identifier and the
        /// specified stream name.
        /// </summary>
        /// <param name="mediaIdentifier">Media Identifier</param>
        /// <param name="streamName">Stream Name</param>
        /// <returns>MpPublishState</returns>
        mppublishstate GetPublishState(string mediaIdentifier, string streamName);
    }
}

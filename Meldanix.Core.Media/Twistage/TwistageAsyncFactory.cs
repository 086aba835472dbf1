/*
 * Returns TwistageAsyncTest, which works in a local temp directory, when testMode is true, and
 * otherwise TwistageAsync, which calls the remote service.
 */
namespace Meldanix.Core.Media.Twistage
{
    public static class TwistageAsyncFactory
    {
        public static ITwistageAsync GetTwistageAsync(bool testMode = false)
        {
            if (testMode)
                return new TwistageAsyncTest();
            else
                return new TwistageAsync();
        }
    }
}

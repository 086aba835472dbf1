using System;
using Meldanix.SMS.SDK;
using Xunit;

namespace Meldanix.Tests.Integrations
{
    /// <summary>
    /// The SMS SDK (part 116) when the Text Messaging Broker refuses a message: the broker answers
    /// with an error status and a JSON error body, and the send reports the failure.
    /// </summary>
    public class SmsSendFailureTests
    {
        [Fact]
        public void AMessageTheBrokerRefusesIsReportedAsNotSent()
        {
            using (var broker = new LoopbackServer(r => r.Url.AbsolutePath.EndsWith("/health")
                ? Tuple.Create(200, "")
                : Tuple.Create(400, "{\"Detail\":\"The account has no phone number\"}")))
            {
                try
                {
                    SmsClient.Instance.Init(broker.Url);

                    Assert.False(MessageResource.SendMessage(7, "+15550100", "+15550199", "Your document is ready", null));
                    Assert.StartsWith("POST /api/tmb/messages/?accountId=7 ", broker.Received[1]);
                }
                finally
                {
                    SmsClient.Instance.Uninit();
                }
            }
        }
    }
}

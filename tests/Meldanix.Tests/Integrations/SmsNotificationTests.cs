using System;
using Meldanix.SMS.SDK;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Meldanix.Tests.Integrations
{
    /// <summary>
    /// The SMS SDK (part 116) as the workflow action "Send SMS Notification" and the notification
    /// dispatcher use it: SmsClient.Instance.Init with the SMS profile's server URL, then
    /// MessageResource.SendMessage for each recipient. A loopback listener stands for the Text
    /// Messaging Broker's REST service.
    /// </summary>
    public class SmsNotificationTests
    {
        [Fact]
        public void AMessageIsPostedToTheBrokerOnlyWhileItsHealthCheckAnswers()
        {
            bool healthy = true;
            using (var broker = new LoopbackServer(r => Tuple.Create(r.Url.AbsolutePath.EndsWith("/health") && !healthy ? 503 : 200, "")))
            {
                try
                {
                    SmsClient.Instance.Init(broker.Url);

                    Assert.True(MessageResource.SendMessage(7, "+15550100", "+15550199", "Your document is ready", null));
                    Assert.Equal(2, broker.Received.Count);
                    Assert.StartsWith("GET /api/tmb/health", broker.Received[0]);
                    Assert.StartsWith("POST /api/tmb/messages/?accountId=7 ", broker.Received[1]);
                    JObject message = JObject.Parse(broker.Received[1].Substring(broker.Received[1].IndexOf('{')));
                    Assert.Equal("+15550199", (string)message["To"]);
                    Assert.Equal("+15550100", (string)message["From"]);
                    Assert.Equal("Your document is ready", (string)message["Body"]);

                    // What the dispatcher catches: nothing is posted while the broker is not ready.
                    healthy = false;
                    Assert.Throws<SmsResourceException>(() => MessageResource.SendMessage(7, "+15550100", "+15550199", "Again", null));
                    Assert.Equal(3, broker.Received.Count);
                }
                finally
                {
                    SmsClient.Instance.Uninit();
                }
            }
        }
    }
}

using System;
using System.ServiceModel;
using System.Text;
using System.Xml;
using Meldanix.Types;

namespace Meldanix.Canvas.Automation
{
    /// <summary>
    /// Sends the automation requests PresentationServices builds to the Unity Client over its
    /// named pipe (<see cref="IUnityAutomationService"/>) and hands the client's responses to the
    /// caller's delegate. One instance serves the whole process.
    /// </summary>
    internal sealed class AutomationDispatcher
    {
        private static readonly AutomationDispatcher _instance = new AutomationDispatcher();

        private AutomationDispatcher()
        {
        }

        public static AutomationDispatcher Instance
        {
            get { return _instance; }
        }

        /// <summary>
        /// Sends the requests as one XML request list and waits for the client's reply. With
        /// launchIfNotRunning set, a client that is not running is started first. The response
        /// delegate, when given, receives the client's response list and the caller's object.
        /// </summary>
        public void DispatchAutomationCalls(RequestList requestList, PresentationServices.ResponseDelegate responseDelegate, object obj, bool launchIfNotRunning)
        {
            if (launchIfNotRunning && !PresentationServices.IsUnityRunning())
            {
                PresentationServices.LaunchUnity();
            }

            string responseXml = execute(toXml(requestList));

            if (responseDelegate != null)
            {
                ResponseList responseList = new ResponseList();
                if (!string.IsNullOrEmpty(responseXml))
                {
                    responseList.ReadXml(responseXml);
                }
                responseDelegate(responseList, obj);
            }
        }

        private static string toXml(RequestList requestList)
        {
            StringBuilder sb = new StringBuilder();
            using (XmlWriter writer = XmlWriter.Create(sb, new XmlWriterSettings { OmitXmlDeclaration = true }))
            {
                requestList.WriteXml(writer);
            }
            return sb.ToString();
        }

        private static string execute(string requestXml)
        {
            NetNamedPipeBinding binding = new NetNamedPipeBinding();
            binding.MaxReceivedMessageSize = int.MaxValue;
            binding.ReaderQuotas.MaxStringContentLength = int.MaxValue;

            ChannelFactory<IUnityAutomationService> factory =
                new ChannelFactory<IUnityAutomationService>(binding, new EndpointAddress(PresentationServices.GetPipeName()));
            IUnityAutomationService channel = null;
            try
            {
                channel = factory.CreateChannel();
                string responseXml = channel.Execute(requestXml);
                ((ICommunicationObject)channel).Close();
                factory.Close();
                return responseXml;
            }
            catch
            {
                if (channel != null)
                {
                    ((ICommunicationObject)channel).Abort();
                }
                factory.Abort();
                throw;
            }
        }
    }
}

using System.IdentityModel.Protocols.WSTrust;
using System.IdentityModel.Tokens;
using System.ServiceModel.Channels;
using System.ServiceModel.Security;

namespace Meldanix.Authentication.ADFS
{
    /// <summary>
    /// Implements WSTrustChannel
    /// </summary>
    public class CustomWSTrustChannel : WSTrustChannel
    {
        #region Properties

        /// <summary>
        /// Gets the response.
        /// </summary>
        /// <value>The response.</value>
        public Message Response { get; private set; }

        private MessageBuffer _buffer;
        #endregion


        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="CustomWSTrustChannel" /> class.
        /// </summary>
        /// <param name="channel">The layered channel.</param>
        public CustomWSTrustChannel(WSTrustChannel channel)
            : base(channel.ChannelFactory, channel.Contract, channel.TrustVersion, channel.WSTrustSerializationContext, channel.WSTrustRequestSerializer, channel.WSTrustResponseSerializer)
        {
        }
        #endregion

        #region Issue

        /// <summary>
        /// Internal implementation for Issue
        /// </summary>
        /// <param name="rst">Parameters for the Issue request</param>
        /// <param name="rstr">Resulting Issue response</param>
        /// <returns>Resulting SecurityToken</returns>
        public override SecurityToken Issue(
            RequestSecurityToken rst,
            out RequestSecurityTokenResponse rstr)
        {
            Message request = this.CreateRequest(rst, "http://schemas.microsoft.com/idfx/requesttype/issue");

            Response = ((IWSTrustContract)this.Contract).Issue(request);
            // A Message can be read only once, and buffering consumes it. The copy, capped at
            // 100000 bytes, lets Response be recreated, and a larger response fails here.
            _buffer = Response.CreateBufferedCopy(100000);
            // Recreated before ReadResponse consumes it, and again afterwards so callers still
            // receive an unread Response.
            RefreshResponseFromBuffer();
            rstr = this.ReadResponse(Response);
            RefreshResponseFromBuffer();
            return this.GetTokenFromResponse(rst, rstr);
        }
        #endregion

        /// <summary>
        /// Does nothing until Issue has buffered a response.
        /// </summary>
        public void RefreshResponseFromBuffer()
        {
            if (Response != null && _buffer != null)
            {
                Response = _buffer.CreateMessage();
            }
        }
    }
}

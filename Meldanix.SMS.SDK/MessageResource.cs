using System;
using System.Dynamic;
using System.Security.Authentication;
using System.Collections.Generic;
using System.Threading.Tasks;
using RestSharp;
using Newtonsoft.Json;

namespace Meldanix.SMS.SDK
{
    /// <summary>Methods for working with Messages.</summary>
    public static class MessageResource
    {
        #region SendMessage
        /// <summary>Send Message</summary>
        /// <param name="options"><see cref="Message"/></param>
        /// <returns><see cref="Boolean"/>.</returns>
        public static bool SendMessage(
          Message options
        ) =>
        SmsClient.Instance.SendMessage(options);
        /// <summary>Send Message</summary>
        /// <param name="options"><see cref="Message"/></param>
        /// <returns>Promise wrapping <see cref="Boolean"/>.</returns>
        public static async Task<bool> SendMessageAsync(
          Message options
        ) =>
        await SmsClient.Instance.SendMessageAsync(options);

        /// <summary>Send Message</summary>
        /// <param name="accountId">ID for an Account used to send the Message.</param>
        /// <param name="from">Optional from field. Will use the assigned phone number of the account if not provided.</param>
        /// <param name="to">Phone number that is receiving the message.</param>
        /// <param name="body">Contents of the text message.</param>
        /// <param name="statusCallback">
        /// Callback URL that is subscribed to receive Message updates.
        ///</param>
        /// <returns><see cref="Boolean"/>.</returns>
        public static bool SendMessage(
          long accountId
        , string from
        , string to
        , string body
        , string statusCallback = null
        ) =>
        SmsClient.Instance.SendMessage(
          accountId
        , from
        , to
        , body
        , statusCallback
        );
        /// <summary>Send Message</summary>
        /// <param name="accountId">ID for an Account used to send the Message.</param>
        /// <param name="from">Optional from field. Will use the assigned phone number of the account if not provided.</param>
        /// <param name="to">Phone number that is receiving the message.</param>
        /// <param name="body">Contents of the text message.</param>
        /// <param name="statusCallback">
        /// Callback URL that is subscribed to receive Message updates.
        ///</param>
        /// <returns>Promise wrapping <see cref="Boolean"/>.</returns>
        public static async Task<bool> SendMessageAsync(
          long accountId
        , string from
        , string to
        , string body
        , string statusCallback = null
        ) =>
        await SmsClient.Instance.SendMessageAsync(
          accountId
        , from
        , to
        , body
        , statusCallback
        );
        #endregion SendMessage
        #region ListMessages
        /// <summary>List Messages.</summary>
        /// <param name="limit">Number of items to return.</param>
        /// <param name="continuationToken">Base64 string.</param>
        /// <returns>Paged collection of <see cref="Message"/>.</returns>
        public static IEnumerable<Message> ListMessages(
          long accountId
        , string continuationToken = null
        , int? limit = default(int?)
        ) =>
        SmsClient.Instance.ListMessages(
          accountId
        , continuationToken
        , limit
        );
        /// <summary>List Messages.</summary>
        /// <param name="limit">Number of items to return.</param>
        /// <param name="continuationToken">Base64 string.</param>
        /// <returns>Promise wrapping paged collection of <see cref="Message"/>.</returns>
        public static async Task<IEnumerable<Message>> ListMessagesAsync(
          long accountId
        , string continuationToken = null
        , int? limit = default(int?)
        ) =>
        await SmsClient.Instance.ListMessagesAsync(
          accountId
        , continuationToken
        , limit
        );
        #endregion ListMessages
        #region GetMessage
        /// <summary>Get Message Details</summary>
        /// <param name="messageId">ID for a sent message.</param>
        /// <returns><see cref="Message"/></returns>
        public static Message GetMessage(long messageId)
        => SmsClient.Instance.GetMessage(messageId);
        /// <summary>Get Message Details</summary>
        /// <param name="messageId">ID for a sent message.</param>
        /// <returns>Promise wrapping <see cref="Message"/></returns>
        public static async Task<Message> GetMessageAsync(long messageId)
        => await SmsClient.Instance.GetMessageAsync(messageId);
        #endregion GetMessage
    }
}

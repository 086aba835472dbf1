using System;

namespace Meldanix.Workflow.Tasks
{
    /// <summary>
    /// The sender bits of a notification task's action flags: where the sender address comes
    /// from. The specified address and the user's address are the action flags'
    /// UseSpecifiedAddress and UseUsersAddress bits, the property source is FromWorkItemProperty;
    /// the keyword source takes the lowest bit left. The configuration report, the validation and
    /// the execution each name the bits in their own words, so those names stand as aliases.
    /// </summary>
    [Flags]
    public enum SendNotificationFlags : long
    {
        /// <summary>The address stored as "SenderAddress".</summary>
        UseSpecifiedAddress = 0x00000001,
        UseSpecificSenderAddress = UseSpecifiedAddress,
        UserSender = UseSpecifiedAddress,
        SendNotification_senderAddress = UseSpecifiedAddress,
        EmailFromUserProperty = UseSpecifiedAddress,

        /// <summary>The e-mail address of the user running the task.</summary>
        UsersAddress = 0x00000002,
        UseUserSenderAddress = UsersAddress,
        DistUserSender = UsersAddress,
        SendNotification_senderUser = UsersAddress,

        /// <summary>The keyword type stored as "SenderAddressKeyword".</summary>
        UseKeywordForSenderAddress = 0x00000004,
        SendNotification_senderKeyword = UseKeywordForSenderAddress,
        EmailFromKeyword = UseKeywordForSenderAddress,

        /// <summary>The property named by "SenderAddressProperty".</summary>
        UsePropertyForSenderAddress = 0x00000008,
        SendNotification_senderProp = UsePropertyForSenderAddress,
        EmailFromDocumentProperty = UsePropertyForSenderAddress,
    }
}

namespace Meldanix.Core.Notifications;

/// <summary>
/// Kind of a stored notification recipient, as Recipient.Type works it out from the row's
/// fields and flags. None is the default when no field is set.
/// </summary>
public enum RecipientType
{
    None = 0,
    User = 1,
    UserGroup = 2,
    KeyType = 3,
    ExternalEmail = 4,
    InitiatorKeyTypeGroup = 5,
    DestinationKeyTypeGroup = 6,
    FromAddress = 7,
    AdminExternalEmail = 8,
    SmsRecipient = 9,
    Assignee = 10,
    Owner = 11,
    Role = 12,
    Property = 13,
    OnBaseRole = 14,
    OSCarrierRole = 15,
    OASRole = 16,

    /// <summary>
    /// The names the workflow and capture notifiers switch on for the same kinds.
    /// </summary>
    Native_User = User,
    Native_User_Group = UserGroup,
    Keyword = KeyType,
    External_User = ExternalEmail,
    Email = ExternalEmail,
    Sms = SmsRecipient,
    // The workflow notification message's names.
    inUser = User,
    inGroup = UserGroup,
    inRole = Role,
    ViaKeyword = KeyType,
    ViaProperty = Property,
    EmailAddress = ExternalEmail,
    AssigneeInQueue = Assignee,
    OwnerInQueue = Owner,
}

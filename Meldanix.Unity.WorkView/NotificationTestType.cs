namespace Meldanix.Unity.WorkView
{
  /// <summary>When sending a notification, specifies what to test against for sending.</summary>
  public enum NotificationTestType
  {
    /// <summary>Always send the notification.</summary>
    Always = 0,

    /// <summary>Send when the object is new.</summary>
    WasNew = 1,

    /// <summary>Send when the object is changed.</summary>
    WasChanged = 2,

    /// <summary>Send when the object is deleted.</summary>
    WasDeleted = 4,

    /// <summary>Send when a script returns true.</summary>
    TestWithScript = 8,

    /// <summary>Send when the object is changed and a script returns true.</summary>
    TestWithScriptWhenChanged = 16,

    /// <summary>Send when the object meets a specified filter.</summary>
    TestObjectAgainstFilter = 32,

    /// <summary>Send when objects exist that fit a specified filter.</summary>
    FilterForDependentObjects = 64,

    /// <summary>Send when the number of objects that fit a specified filter meets a set threshold.</summary>
    TestFilterCount = 128,

    /// <summary>Send when a specified object's attribute changes value.</summary>
    TestAttributeValue = 256,

    /// <summary>Send when a specified object's attribute changes to a value.</summary>
    TestAttributeValueChangedTo = 512,

    /// <summary>Send when a specified object's attribute changes from a value.</summary>
    TestAttributeValueChanged = 1024,
  }
}

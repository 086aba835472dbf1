using System;
using System.Globalization;
using System.Runtime.Serialization;

namespace Meldanix.Unity.Scripts.Runtime
{
  /// <summary>
  /// Indicates a Unity Script event handler failed to be constructed.
  /// </summary>
  [Serializable]
  internal class FailedEventConstructorException : EventException
  {
    private const string NameSerializationKey = "Name";

    // <Custom Members>
    #region

    private readonly string _name;


    /// <summary>
    /// Gets the name of this event handler.
    /// </summary>
    public string Name
    {
      get { return this._name; }
    }

    /// <summary>
    /// Initializes a new instance of the FailedEventConstructorException class.
    /// </summary>
    /// <param name="name">The name of the handler that could not be constructed.</param>
    public FailedEventConstructorException(string name)
      : base(FailedEventConstructorException.CreateMessage(name))
    {
      this._name = name;
    }

    /// <summary>
    /// Initializes a new instance of the FailedEventConstructorException class.
    /// </summary>
    /// <param name="name">The name of the event handler that could not be constructed.</param>
    /// <param name="innerException">The <see cref="Exception"/> that caused this
    /// instance to be created.</param>
    public FailedEventConstructorException(string name, Exception innerException)
      : base(FailedEventConstructorException.CreateMessage(name), innerException)
    {
      this._name = name;
    }

    #endregion

    #region Serialization Support

    #region Private Methods

    private static string CreateMessage(string name)
    {
      // A null or empty name shows as "<unknown>" in the message, while Name still holds the
      // original value.
      string instanceName = !string.IsNullOrEmpty(name) ? name : "<unknown>";
      return string.Format(CultureInfo.CurrentCulture,
        "Failed to construct Unity Script handler '{0}'.", instanceName);
    }

    #endregion Private Methods

    /// <summary>
    /// Initializes a new instance of the <see cref="FailedEventConstructorException" /> class
    /// with serialized data.
    /// </summary>
    /// <param name="info">The <see cref="SerializationInfo" /> that holds the serialized object data about the exception being thrown.</param>
    /// <param name="context">The <see cref="StreamingContext" /> that contains contextual information about the source or destination.</param>
    /// <exception cref="System.Runtime.Serialization.SerializationException">
    /// The class name is <see langword="null" /> or <see cref="P:System.Exception.HResult" /> is zero (0).
    /// </exception>
    /// <exception cref="System.ArgumentNullException">The <paramref name="info" /> parameter is <see langword="null" />.</exception>
    protected FailedEventConstructorException(SerializationInfo info,
    System.Runtime.Serialization.StreamingContext context)
      : base(info, context)
    {
      // The key must match the one written in GetObjectData, or deserialization throws.
      this._name = info.GetString(FailedEventConstructorException.NameSerializationKey);
    }

    /// <summary>
    /// Sets the <see cref="System.Runtime.Serialization.SerializationInfo" /> with information
    /// about the exception.
    /// </summary>
    /// <param name="info">The <see cref="System.Runtime.Serialization.SerializationInfo" /> that holds the serialized object data about the exception being thrown.</param>
    /// <param name="context">The <see cref="System.Runtime.Serialization.StreamingContext" /> that contains contextual information about the source or destination.</param>
    /// <exception cref="System.ArgumentNullException">The <paramref name="info" /> parameter is <see langword="null" />.</exception>
    /// <exception cref="System.Security.SecurityException">The caller does not have the required permission.</exception>
    public override void GetObjectData(SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
    {
      info.AddValue(FailedEventConstructorException.NameSerializationKey, this.Name);
      base.GetObjectData(info, context);
    }

    #endregion
  }
}

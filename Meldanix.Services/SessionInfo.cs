using System;
using Meldanix.Core;

namespace Meldanix.Services
{
  /// <summary>
  /// Encapsulate the information we need about a session
  /// </summary>
  public class SessionInfo
  {
    #region Private Members

    private string _ID;
    private string _userName;
    private string _userRealName;
    private DateTime _lastAccessed;
    private long _userID;
    private long _sessionID;
    private long _institutionID;

    #endregion Private Members

    #region Constructors

    internal SessionInfo(Session session, DateTime lastAccessed)
    {
      _ID = session.ID;
      _sessionID = session.SessionID;
      _userName = session.User.Name;
      _userRealName = session.User.RealName;
      _userID = session.User.ID;
      _lastAccessed = lastAccessed;
      _institutionID = session.User.InstitutionID;
    }

    #endregion Constructors

    #region Properties

    /// <summary>
    /// The client-side ID of the session used to identify the session during client/server disconnects
    /// </summary>
    public string ID
    {
      get { return _ID; }
    }

    /// <summary>
    /// The username of this session
    /// </summary>
    public string User
    {
      get { return _userName; }
    }

    /// <summary>
    /// The real name of the user of the session
    /// </summary>
    public string UserRealName
    {
      get { return _userRealName; }
    }

    /// <summary>
    /// The time that the session was last accessed by a client
    /// </summary>
    public DateTime LastAccessed
    {
      get { return _lastAccessed; }
    }

    /// <summary>
    /// The OnBase User ID of the user of the session
    /// </summary>
    public long UserID
    {
      get { return _userID; }
    }

    /// <summary>
    /// The OnBase Session ID of this session
    /// </summary>
    public long SessionID
    {
      get { return _sessionID; }
    }

    /// <summary>
    /// The OnBase Institution ID of the user of this session
    /// </summary>
    public long InstitutionID
    {
      get { return _institutionID; }
    }

    #endregion Properties
  }
}

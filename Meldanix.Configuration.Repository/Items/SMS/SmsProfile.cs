using System;


using System.ComponentModel;

using System.Linq.Expressions;

using System.Threading;

using System.Threading.Tasks;

using Meldanix.Common.Core;

using Meldanix.Common.Core.Repository;

using Meldanix.Configuration.Repository.Commands;

using Meldanix.Configuration.Repository.Items.Helpers;


using FenteLor;

using Meldanix.Unity;

using smsprofile = FenteLor.smsprofile;
namespace Meldanix.Configuration.Repository.Items.SMS
{
  /// <summary>
  /// Represents the definition of an SMS profile in the configuration repository.
  /// </summary>
  [RepositoryItem(RepositoryItemType.SMSProfile)]
  public class SmsProfile : RepositoryItem<smsprofile>
  {
    #region Fields

    /// <summary>
    /// ID and name accessors for the base class. The profile number is the ID and profilename is
    /// the display name.
    /// </summary>
    private static readonly Func<smsprofile, long> fnGetID = o => o.smsprofilenum;

    private static readonly Action<smsprofile, long> fnSetID = (o, v) => o.smsprofilenum = v;

    private static readonly Func<smsprofile, string> fnGetName = o => o.profilename;

    private static readonly Action<smsprofile, string> fnSetName = (o, v) => o.profilename = v;

    #endregion Fields

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="SmsProfile"/> class.
    /// </summary>
    /// <param name="repository">The repository.</param>
    /// <param name="itemType">Type of the item.</param>
    /// <param name="itemData">The item data.</param>
    public SmsProfile(Repository repository, RepositoryItemType itemType, RepositoryItemData itemData)
      : base(repository, itemType, itemData, smsprofile.Columns.SMSPROFILENUM, smsprofile.Columns.PROFILENAME, fnGetID, fnSetID, fnGetName, fnSetName)
    {
    }

    #endregion Constructors

    #region Public Properties

    /// <summary>
    /// The Text Messaging account associated with this profile.
    /// </summary>
    public long SmsAccountNum
    {
      get { return this.dataObject.smsacctnum; }
      // Numeric overload, so there is no string comparison mode here.
      set { SetDataObjectProperty(this.dataObject.smsacctnum, value, v => this.dataObject.smsacctnum = v, BindingEventArgs.SmsAccountNum); }
    }

    /// <summary>
    /// The from phone number for this profile.
    /// </summary>
    public string FromPhoneNumber
    {
      get
      {
        return this.dataObject.fromphonenumber;
      }
      // Culture-sensitive comparison decides whether the value changed and a FromPhoneNumber
      // notification is raised.
      set { SetDataObjectProperty(this.dataObject.fromphonenumber, value, StringComparison.CurrentCulture, v => this.dataObject.fromphonenumber = v, BindingEventArgs.FromPhoneNumber); }
    }

    /// <summary>
    /// The server url for this profile.
    /// </summary>
    public string ServerUrl
    {
      get { return this.dataObject.tmburl; }
      // The server URL is stored in the tmburl column.
      set { SetDataObjectProperty(this.dataObject.tmburl, value, StringComparison.CurrentCulture, v => this.dataObject.tmburl = v, SmsProfile.BindingEventArgs.ServerUrl); }
    }

    #endregion Public Properties

    #region Internal

    /// <summary>
    /// flags is written only here. No property on this class exposes it, so it cannot be changed
    /// through this type later. Unlike WFRepositoryValue.CreateAsync, OnCreated is not called
    /// before the item is added.
    /// </summary>
    internal static async Task<SmsProfile> CreateAsync(Repository repository, string name, string serverUrl, long smsAcctNum, string fromPhoneNumber, long flags, CancellationToken cancellation)
    {
      smsprofile newDataObject = new smsprofile();
      newDataObject.smsprofilenum = repository.AllocateNewID(RepositoryItemType.SMSProfile);
      newDataObject.profilename = name;
      newDataObject.tmburl = serverUrl;
      newDataObject.smsacctnum = smsAcctNum;
      newDataObject.fromphonenumber = fromPhoneNumber;
      newDataObject.flags = flags;
      RepositoryItemData itemData = new RepositoryItemData();
      itemData.AddDataObject(newDataObject);
      SmsProfile smsProfile = await RepositoryItemFactory.CreateAsync<SmsProfile>(repository, RepositoryItemType.SMSProfile, itemData, cancellation);
      await repository.AddRepositoryItemAsync(smsProfile);
      return smsProfile;
    }

    /// <summary>
    /// First removes the profile from the repository, then queues the delete command for the same
    /// profile.
    /// </summary>
    internal static async Task DeleteAsync(SmsProfile smsProfile)
    {
      await smsProfile.Repository.RemoveRepositoryItemAsync(smsProfile);
      await smsProfile.AddDeleteItemRepositoryCommandAsync(smsProfile);
    }

    #endregion Internal

    #region - Static -

    /// <summary>
    /// Gathers all the Text Messaging profiles
    /// </summary>
    /// <param name="cancellation">Cancellation token for the async operation</param>
    public static Task<RepositoryItemList<SmsProfile>> GetSmsProfilesAsync(Repository repository, CancellationToken cancellation)
    {
      return repository.GetAllItemsAsync<SmsProfile>(RepositoryItemType.SMSProfile, cancellation);
    }

    /// <summary>
    /// Returns the SmsProfile from the repository with the given ID.
    /// </summary>
    /// <param name="repository">The SmsRepository to retrieve the SmsProfile from.</param>
    /// <param name="id">The repository item ID of the item to be retrieved.</param>
    /// <returns>The SmsProfile with to requested ID, if present in the repository. <c>null</c> otherwise.</returns>
    public static SmsProfile FromID(Repository repository, Meldanix.Common.Core.Configuration.ItemID id)
    {
      // TryGetRepositoryItem decides the result. A missing ID gives null rather than an exception.
      SmsProfile profile;
      if (repository.TryGetRepositoryItem(id, out profile))
        return profile;
      return null;
    }

    #endregion - Static -

    #region - Property Bindings -
    /// <summary>
    /// Used to generate PropertyChangedEventArgs for properties in this SmsProfile.
    /// </summary>
    public class BindingEventArgs : RepositoryItemBindingEventArgs
    {

      /// <summary>
      /// Used to generate PropertyChangedEventArgs for the SmsProfile.ServerUrl property.
      /// </summary>
      public static readonly PropertyChangedEventArgs ServerUrl = PropertyHelper.CreateEventArg<SmsProfile, string>(o => o.ServerUrl);

      /// <summary>
      /// Used to generate PropertyChangedEventArgs for the SmsProfile.SmsAccountNum property.
      /// </summary>
      public static readonly PropertyChangedEventArgs SmsAccountNum = PropertyHelper.CreateEventArg<SmsProfile, long>(o => o.SmsAccountNum);

      /// <summary>
      /// Used to generate PropertyChangedEventArgs for the SmsProfile.FromPhoneNumber property.
      /// </summary>
      public static readonly PropertyChangedEventArgs FromPhoneNumber = PropertyHelper.CreateEventArg<SmsProfile, string>(o => o.FromPhoneNumber);
    }



    #endregion - Property Bindings -

    /// <summary>
    /// Any change to an existing profile is persisted through UpdateSmsProfileCommand.
    /// </summary>
    protected override Task OnModifiedExistingItemOverrideAsync(RepositoryItem.ChangeType changeType, string propertyName, CancellationToken cancellation)
    {
      return base.Repository.ExecuteCommandAsync(new UpdateSmsProfileCommand(this), cancellation);
    }
  }
}

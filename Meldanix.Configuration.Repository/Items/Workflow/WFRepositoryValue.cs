/*
 * Wraps one wfrepositoryproperty data object as a repository item with a number ID, a name, a
 * value and a description. The ID and the name are also reached by the base class through the
 * static accessor delegates and column identifiers passed to its constructor. CreateAsync builds
 * and registers a new item. The setters route changes through SetDataObjectProperty with a
 * BindingEventArgs entry. Any later change to an existing item runs an
 * UpdateRepositoryPropertyComand for it, and DeleteAsync removes an item from the repository.
 */
using System;

using System.Linq.Expressions;



using System.Xml.Serialization;

using System.ComponentModel;

using System.Threading;

using System.Threading.Tasks;

using Meldanix.Common.Core;

using Meldanix.Common.Core.Repository;


using Meldanix.Unity;

using Meldanix.Configuration.Repository.Items.Helpers;

using Meldanix.Configuration.Repository.Commands;

using FenteLor;
namespace Meldanix.Configuration.Repository.Items.Workflow
{
  [RepositoryItem(RepositoryItemType.WFRepositoryValue)]
  public class WFRepositoryValue : RepositoryItem<wfrepositoryproperty>
  {
    #region - Property Functions -
    /// <summary>
    /// Has no setter. The number comes from AllocateNewID in CreateAsync, and the base class is
    /// handed fnSetID for the same field.
    /// </summary>
    public long ID
    {
      get
      {
        return this.dataObject.wfreppropnum;
      }
    }

    /// <summary>
    /// Kept on this instance only, not in the data object, and setting it raises no change
    /// notification.
    /// </summary>
    public long Flags { get; set; }

    public string PropertyName
    {
      get
      {
        return this.dataObject.wfreppropname;
      }

      set
      {
        // Writes the same wfreppropname field that fnGetName and fnSetName expose to the base
        // class.
        SetDataObjectProperty(this.dataObject.wfreppropname, value, StringComparison.Ordinal, v => this.dataObject.wfreppropname = v, WFRepositoryValue.BindingEventArgs.PropertyName);
      }
    }
    public string PropertyValue
    {
      get
      {
        return this.dataObject.wfreppropvalue;
      }

      set
      {
        SetDataObjectProperty(this.dataObject.wfreppropvalue, value, StringComparison.Ordinal, v => this.dataObject.wfreppropvalue = v, WFRepositoryValue.BindingEventArgs.PropertyValue);
      }
    }

    public string Description
    {
      get
      {
        return this.dataObject.description;
      }

      set
      {
        SetDataObjectProperty(this.dataObject.description, value, StringComparison.Ordinal, v => this.dataObject.description = v, WFRepositoryValue.BindingEventArgs.Description);
      }
    }
    #endregion

    /// <summary>
    /// These four delegates, with the WFREPPROPNUM and WFREPPROPNAME columns, are passed to the
    /// base constructor so it can read and write the ID and the name of the data object.
    /// </summary>
    private static readonly Func<wfrepositoryproperty, long> fnGetID = o => o.wfreppropnum;

    private static readonly Action<wfrepositoryproperty, long> fnSetID = (o, v) => o.wfreppropnum = v;

    private static readonly Func<wfrepositoryproperty, string> fnGetName = o => o.wfreppropname;

    private static readonly Action<wfrepositoryproperty, string> fnSetName = (o, v) => o.wfreppropname = v;
    #region - Construction -
    public WFRepositoryValue(Repository repository, RepositoryItemType itemType, RepositoryItemData itemData) : base(repository, itemType, itemData, wfrepositoryproperty.Columns.WFREPPROPNUM, wfrepositoryproperty.Columns.WFREPPROPNAME, fnGetID, fnSetID, fnGetName, fnSetName)
    {
    }

    /// <summary>
    /// Fills a new data object with a newly allocated number and the given strings, then wraps it
    /// in RepositoryItemData and builds the item through RepositoryItemFactory. It then calls
    /// OnCreated and adds the item to the repository. Unlike SmsProfile.CreateAsync, this calls
    /// OnCreated before the add.
    /// </summary>
    internal static async Task<WFRepositoryValue> CreateAsync(Repository repository, string name, string value, string descript, CancellationToken cancellation)
    {
      wfrepositoryproperty wfrepositoryproperty2 = new wfrepositoryproperty();
      wfrepositoryproperty2.wfreppropnum = repository.AllocateNewID(RepositoryItemType.WFRepositoryProperty);
      wfrepositoryproperty2.wfreppropname = name;
      wfrepositoryproperty2.wfreppropvalue = value;
      wfrepositoryproperty2.description = descript;
      RepositoryItemData itemData = new RepositoryItemData();
      itemData.AddDataObject(wfrepositoryproperty2);
      WFRepositoryValue repValue = await RepositoryItemFactory.CreateAsync<WFRepositoryValue>(repository, RepositoryItemType.WFRepositoryValue, itemData, cancellation);
      repValue.OnCreated();
      await repository.AddRepositoryItemAsync(repValue);
      return repValue;
    }
    #endregion
    /// <summary>
    /// Takes no cancellation token and calls GetAllItemsAsync without one.
    /// </summary>
    public static Task<RepositoryItemList<WFRepositoryValue>> GetRepositoryPropertiesAsync(Repository repository)
    {
      return repository.GetAllItemsAsync<WFRepositoryValue>(RepositoryItemType.WFRepositoryValue);
    }

    /// <summary>
    /// Ignores changeType and propertyName: every change to an existing item executes one
    /// UpdateRepositoryPropertyComand built from this item.
    /// </summary>
    protected override Task OnModifiedExistingItemOverrideAsync(RepositoryItem.ChangeType changeType, string propertyName, CancellationToken cancellation)
    {
      return base.Repository.ExecuteCommandAsync(new UpdateRepositoryPropertyComand(this), cancellation);
    }

    /// <summary>
    /// Only removes the item from the repository. Unlike SmsProfile.DeleteAsync, no delete command
    /// is added here.
    /// </summary>
    internal static Task DeleteAsync(WFRepositoryValue repValue)
    {
      return repValue.Repository.RemoveRepositoryItemAsync(repValue);
    }

    #region - Binding EventArgs -
    /// <summary>
    /// Used to generate PropertyChangedEventArgs for properties in this WFRepositoryValue.
    /// </summary>
    public class BindingEventArgs : RepositoryItemBindingEventArgs
    {
      /// <summary>
      /// Used to generate PropertyChangedEventArgs for the WFRepositoryValue.PropertyName.
      /// </summary>
      public static readonly PropertyChangedEventArgs PropertyName = PropertyHelper.CreateEventArg<WFRepositoryValue, string>(o => o.PropertyName);

      /// <summary>
      /// Used to generate PropertyChangedEventArgs for the WFRepositoryValue.PropertyValue.
      /// </summary>
      public static readonly PropertyChangedEventArgs PropertyValue = PropertyHelper.CreateEventArg<WFRepositoryValue, string>(o => o.PropertyValue);

      /// <summary>
      /// Used to generate PropertyChangedEventArgs for the WFRepositoryValue.Description.
      /// </summary>
      public static readonly PropertyChangedEventArgs Description = PropertyHelper.CreateEventArg<WFRepositoryValue, string>(o => o.Description);
    }
    #endregion
  }
}

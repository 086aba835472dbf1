/*
 * Reads mobile component records for a data source through the metadata list data access, and
 * follows their parent links. The list query and the id lookup each build components from
 * rmmobilecomponent rows. The top-level lookup repeats the id lookup along parent ids until it
 * reaches a component with no parent.
 */
using Meldanix.Common;
using Meldanix.Common.Core;
using FenteLor;
using Meldanix.WorkView.Data;
using Meldanix.Data.StaticQuery;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.WorkView.Core.Data
{
  internal class MobileComponentDataAccess : DataAccessBase, IMobileComponentDataAccess
  {
    private readonly IDataObjectHelper _dataObjectHelper;
    private readonly IMetadataListDataAccess _metadataDataAccess;

    public MobileComponentDataAccess(IDataObjectHelper dataObjectHelper, IMetadataListDataAccess metadataDataAccess)
    {
      Guard.VerifyArgumentNotNull(dataObjectHelper, nameof(dataObjectHelper));
      Guard.VerifyArgumentNotNull(metadataDataAccess, nameof(metadataDataAccess));
      _dataObjectHelper = dataObjectHelper;
      _metadataDataAccess = metadataDataAccess;
    }

    public ICoreObjectList<IMobileComponent> GetMobileComponents(string dataSourceName)
    {
      // Components come back in ascending SEQNUM order. This path constructs MobileComponent
      // directly instead of using the helper factory.
      IQuery query = Select.Columns(rmmobilecomponent.Columns.All).From<rmmobilecomponent>().OrderAscendingBy.Column(rmmobilecomponent.Columns.SEQNUM).EndQuery;
      return _metadataDataAccess.GetDataObjects(dataSourceName, query,
        ado => { return (IMobileComponent)new MobileComponent(dataSourceName, ado.GetDataObject<rmmobilecomponent>()); });
    }

    public IMobileComponent GetMobileComponentById(string dataSourceName, long mobileComponentId)
    {
      var createBusinessObject = new System.Func<rmmobilecomponent, IMobileComponent>
        (dObj=> _dataObjectHelper.HelperObjectFactory.CreateMobileComponent(dataSourceName, dObj));
      return _metadataDataAccess.FromID(dataSourceName, mobileComponentId, createBusinessObject);
    }

    /// <summary>
    /// Walks up the parent chain to find the top level component of a child component. 
    /// </summary>
    public IMobileComponent GetTopLevelMobileComponentFromChildMobileComponent(string dataSourceName, long mobileComponentId)
    {
      IMobileComponent mobileComponent = GetMobileComponentById(dataSourceName, mobileComponentId);

      if (mobileComponent == null)
        return null;

      // ParentId 0 marks a top-level component. The recursive call itself returns a top-level
      // component or null, so the loop ends after one pass. For the chain 7 → 3 → 0, the call for
      // 3 returns component 3. A missing component anywhere in the chain gives null.
      while (mobileComponent.ParentId != 0)
      {
        mobileComponent = GetTopLevelMobileComponentFromChildMobileComponent(dataSourceName, mobileComponent.ParentId);

        if (mobileComponent == null)
          return null;
      }

      return mobileComponent;
    }
  }
}

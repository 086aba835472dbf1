using Schema = FenteLor;
using HtmlAgilityPack;
using Meldanix.Common;

using Meldanix.WorkView.Data;
using Meldanix.WorkView.Providers;

using System.Linq;
using System.Web;

namespace Meldanix.WorkView.Core.DataAccess
{
  /// <summary>
  /// Provides data access functions for <see cref="T:Meldanix.WorkView.FormattedText"/> objects.
  /// </summary>
  internal class FormattedTextDataAccess : DataAccessBase<Schema.rmformattedtext>, IFormattedTextDataAccess
  {
    private readonly IDataObjectHelper _dataObjectHelper;
    private readonly IDataAccessFacade _dataAccessFacade;
    /// <summary>
    /// One placeholder, bound to the memo ID when the query runs.
    /// </summary>
    private Meldanix.Data.StaticQuery.IQuery _getFormattedTextByID = Meldanix.Data.StaticQuery.Select.Columns(Schema.rmformattedtext.Columns.All)
                                                               .From<Schema.rmformattedtext>()
                                                               .Where.Column(Schema.rmformattedtext.Columns.MEMOID)
                                                               .Equals.Value
                                                               .EndQuery;
                                                               
    public FormattedTextDataAccess(IDataObjectHelper dataObjectHelper, IDataAccessFacade dataAccessFacade, IDBCommandDataAccess dbCommandDataAccess)
      : base(dbCommandDataAccess)
    {
      Guard.VerifyArgumentNotNull(dataObjectHelper, "dataObjectHelper");
      _dataObjectHelper = dataObjectHelper;
      // Unlike the helper, the facade is not guarded, so a null facade only fails later when the
      // formatless text is saved or deleted.
      _dataAccessFacade = dataAccessFacade;
    }

    private IFormatlessTextProvider FormatlessTextProvider
    {
      get { return _dataObjectHelper.ProviderAccess.FormatlessTextProvider; }
    }

    private IFormatlessTextDataAccess FormatlessTextDataAccess
    {
      get { return _dataAccessFacade.FormatlessTextDataAccess; }
    }

    /// <summary>
    /// Gets a <see cref="T:Meldanix.WorkView.FormattedText"/> object by ID.
    /// </summary>
    public IFormattedText GetFormattedTextByID(string dataSourceName, long memoID)
    {
      Guard.StringIsNotNullOrWhitespace(dataSourceName, "dataSourceName");
      var dataObj = GetNewDatabaseContext(dataSourceName).Execute(_getFormattedTextByID, memoID).FirstOrDefault();

      if (dataObj != null)
      {
        Schema.rmformattedtext formattedTextSchema = dataObj.GetDataObject<Schema.rmformattedtext>();
        return new FormattedText(dataSourceName, formattedTextSchema);
      }

      return null;
    }

        #region IFormattedTextDataAccess Members

    /// <summary>
    /// Inserts a <see cref="T:Meldanix.WorkView.FormattedText"/> object into the DB.
    /// </summary>
    /// <param name="formattedTextContainer"><see cref="T:Meldanix.WorkView.FormattedText"/> to insert.</param>
    public void InsertFormattedText(IDataObjectContainer<Schema.rmformattedtext> formattedTextContainer)
    {
      //This method uses objects from a transaction so the
      //Insert is done within the database context
      Insert(formattedTextContainer);
      //after insert we can trim the text and format it
      IFormatlessText ftlText = new FormatlessText(formattedTextContainer.DataSourceName, new Schema.rmformatlesstext())
      {
        ID = formattedTextContainer.GetDataObjectCopy().memoid,
        Value = StripHtmlTags(formattedTextContainer.GetDataObjectCopy().memo),
        SourceAttrID = formattedTextContainer.GetDataObjectCopy().sourceattrid
      };
      // The plain copy shares the memo ID and source attribute of the formatted row, so both rows
      // are keyed alike and can be deleted by the same ID.
      this.FormatlessTextDataAccess.Insert((IDataObjectContainer<Schema.rmformatlesstext>)ftlText);
    }

    /// <summary>
    /// Updates a <see cref="T:Meldanix.WorkView.FormattedText"/> object in the DB.
    /// </summary>
    /// <param name="formattedTextContainer"><see cref="T:Meldanix.WorkView.FormattedText"/> to update.</param>
    public void UpdateFormattedText(IDataObjectContainer<Schema.rmformattedtext> formattedTextContainer)
    {
      //This method uses objects from a transaction so the
      //update is done within the database context
      Update(formattedTextContainer);
      // The formatless row is looked up by the formatted memo ID; this relies on
      // InsertFormattedText having created it with that same ID.
      IFormatlessText ftlText = FormatlessTextProvider.FromID(formattedTextContainer.DataSourceName, formattedTextContainer.GetDataObjectCopy().memoid);
      // The stripped value is refreshed after every update so that the plain copy keeps matching
      // the formatted text.
      ftlText.Value = StripHtmlTags(formattedTextContainer.GetDataObjectCopy().memo);
      this.FormatlessTextDataAccess.Update((IDataObjectContainer<Schema.rmformatlesstext>)ftlText);
    }

    /// <summary>
    /// Deletes a <see cref="T:Meldanix.WorkView.FormattedText"/> object in the DB.
    /// </summary>
    /// <param name="dataSourceName">The data source name.</param>
    /// <param name="id">ID of the <see cref="T:Meldanix.WorkView.FormattedText"/> to delete.</param>
    public void DeleteFormattedText(string dataSourceName, long id)
    {
      Delete(dataSourceName, id);
      // Both tables are deleted by the same ID because the plain copy was inserted with the
      // formatted text's memo ID.
      this.FormatlessTextDataAccess.Delete(dataSourceName, id);
    }
     
    #endregion
    
    /// <summary>
    /// Parses the text as HTML, keeps only the text nodes and decodes entities, so "&lt;b&gt;a
    /// &amp;amp; b&lt;/b&gt;" becomes "a &amp; b".
    /// </summary>
    private string StripHtmlTags(string strText)
    {
      // Null or empty input gives null, so the plain copy stores null rather than an empty string.
      if (StringUtils.IsNotNullOrEmpty(strText))
      {
        var doc = new HtmlDocument();
        doc.LoadHtml(strText);
        return HttpUtility.HtmlDecode(doc.DocumentNode.InnerText);
      }

      return null;
    }
  }
}

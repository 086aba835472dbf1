using Meldanix.Common;
using Guard = Meldanix.Common.Guard;
using Meldanix.Common.Core;
using Meldanix.Types;

namespace Meldanix.Canvas.Common.Modules.DocumentViewer.Strategies
{
    using Meldanix.Canvas.Common.Modules.DocumentViewer.Interfaces;
    /// <summary>
    /// Lists the document's auto-display keywords: each keyword's type name, value and data type.
    /// </summary>
    public class AutoDisplayKeywordsStrategy : IInitializerStrategy
    {
        /// <summary>
        /// Strategy name.
        /// </summary>
        public string Name => "adk";

        /// <summary>
        /// Execute the strategy.
        /// </summary>
        /// <param name="dataProvider">The data provider.</param>
        /// <returns>A model with the keywords under "autoDisplayKeywords".</returns>
        public ModelBase Execute(InitializationStrategyDataProvider dataProvider)
        {
            Guard.VerifyArgumentNotNull(dataProvider, nameof(dataProvider));

            var keywords = new ElementList("Keyword");
            foreach (var keyword in dataProvider.Rendition.Document.AutoDisplayKeywords)
            {
                var element = new Element("Keyword");
                element["name"] = keyword.KeywordType.NameLocalized;
                // Masked keywords show masked, as everywhere the value is displayed.
                element["value"] = keyword.IsBlank ? string.Empty : keyword.LocalizedStringWithSecurityMasking;
                element["datatype"] = (long)keyword.DataType;
                keywords.Add(element);
            }

            var model = new ModelBase();
            model.SetValue("autoDisplayKeywords", keywords);
            return model;
        }
    }
}

using Meldanix.Common;
using Meldanix.Common.Core;

namespace Meldanix.Canvas.Common.Modules.DocumentViewer.Strategies
{
    using Meldanix.Canvas.Common.Modules.DocumentViewer.Interfaces;
    /// <summary>
    /// Tells the Google viewer whether Google integration is on and, when the document is checked
    /// out to Google, the checked-out file's id and MIME type and whether the current user holds it.
    /// </summary>
    public class GooglePageStrategy : IInitializerStrategy
    {
        private readonly IGoogleProvider _googleProvider;

        /// <summary>
        /// Strategy name.
        /// </summary>
        public string Name => "gp";

        /// <summary>
        /// Initializes a new instance of the <see cref="GooglePageStrategy"/> class.
        /// </summary>
        /// <param name="googleProvider">Google provider.</param>
        public GooglePageStrategy(IGoogleProvider googleProvider)
        {
            Guard.VerifyArgumentNotNull(googleProvider, nameof(googleProvider));

            this._googleProvider = googleProvider;
        }

        /// <summary>
        /// Execute the strategy.
        /// </summary>
        /// <param name="dataProvider">The data provider.</param>
        /// <returns>Google page information.</returns>
        public ModelBase Execute(InitializationStrategyDataProvider dataProvider)
        {
            Guard.VerifyArgumentNotNull(dataProvider, nameof(dataProvider));

            var model = new ModelBase();
            var googleEnabled = this._googleProvider.GoogleEnabled;
            model.SetValue("GoogleEnabled", googleEnabled);
            if (!googleEnabled)
            {
                return model;
            }

            var document = dataProvider.Rendition.Document;
            // No checkout information means the document is not checked out to Google.
            var checkout = this._googleProvider.GetCheckoutInformation(document);
            model.SetValue("IsCheckedOut", checkout != null);
            if (checkout != null)
            {
                model.SetValue("FileId", checkout.Item1);
                model.SetValue("MimeType", checkout.Item2);
                model.SetValue("IsCheckedOutByCurrentUser", this._googleProvider.IsCheckedOutByCurrentUser(document));
            }

            return model;
        }
    }
}

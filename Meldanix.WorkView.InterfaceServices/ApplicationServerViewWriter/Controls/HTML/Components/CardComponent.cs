/*
 * Wraps a solution card as a "component-card" element; after the base pre-render pass, PreRender
 * sets the card's localized display name as the "label" attribute and adds the fixed card class
 * followed by the card's own CSS class and styles.
 */
using System.Collections.Generic;
using Meldanix.Common;
using Meldanix.WorkView.InterfaceServices.ApplicationServerViewWriter.Controls.HTML.Interfaces;
using Meldanix.WorkView.Solutions;

namespace Meldanix.WorkView.InterfaceServices.ApplicationServerViewWriter.Controls.HTML.Components
{
    class CardComponent : HTMLElement
    {
        ICard _cardComponent;

        public CardComponent(Solutions.ICard cardComponent)
            : base("component-card")
        {
            // A missing card fails at construction, so PreRender can read the card's members
            // without checking for null.
            Guard.VerifyArgumentNotNull(cardComponent, "CardComponent");
            _cardComponent = cardComponent;
        }

        public override void PreRender()
        {
            base.PreRender();

            this.Attributes.Add("label", _cardComponent.DisplayNameLocalized, false);
            this.Class.Add("dranerel_wv_card");
            // The card's own CSS class and styles are applied after the fixed "dranerel_wv_card" class.
            this.Class.Add(_cardComponent.CSSClass);
            this.Styles.AddRange(_cardComponent.Styles);
        }
    }
}

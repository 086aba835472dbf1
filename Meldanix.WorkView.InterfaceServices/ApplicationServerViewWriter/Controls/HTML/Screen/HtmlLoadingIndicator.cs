/*
 * Builds the loading indicator, a div with a fixed id. Its PreRender step adds a one-row, one-cell
 * table holding a localized wait message above an inline animated image. The row's text-align and
 * vertical-align styles place both items in the middle of the cell. The child table is built in
 * PreRender, not in the constructor, so the content exists only once PreRender has run. Each call
 * to PreRender appends another table.
 */
using System.Web.UI;
using Meldanix.WorkView.InterfaceServices.ApplicationServerViewWriter.Controls.HTML.Interfaces;

namespace Meldanix.WorkView.InterfaceServices.ApplicationServerViewWriter.Controls.HTML.Screen
{
    /// <summary>
    /// A div element whose content is built at pre-render time rather than at construction.
    /// </summary>
    internal class HtmlLoadingIndicator : HTMLElement
    {
        /// <summary>
        /// Only the tag and the id attribute are set here, so a new instance has no children until
        /// PreRender runs.
        /// </summary>
        public HtmlLoadingIndicator()
            : base("div")
        {
            // The id is a literal, so every instance renders with the same id value.
            Attributes.Add("id", "loadingIndicator");
        }


        /// <summary>
        /// Adds the wait content in the nesting table, row, cell, then message and image. The
        /// finished table becomes this div's only child from this method.
        /// </summary>
        public override void PreRender()
        {
            // Runs the base element's pre-render step before this control adds its own child
            // table.
            base.PreRender();
            // The table is a local variable and is attached to this element only at the end, after
            // the row, cell and contents are in place.
            HTMLTable root = new HTMLTable();
            HTMLTableRow r = new HTMLTableRow();
            // Set text properties.
            r.Styles.Add("text-align", "center");
            // The centering is set on the row, so both the message and the image in its single
            // cell inherit it.
            r.Styles.Add("vertical-align", "middle");

            // One cell holds both items, so they stack vertically in the order they are added:
            // message first, then image.
            HTMLTableCell c = new HTMLTableCell();

            // Add wait message.
            HTMLElement message = new HTMLElement("div");
            // The loadingIndicatorText class lets stylesheets target the message separately from
            // the image.
            message.Class.Add("loadingIndicatorText");
            message.Styles.Add("position", "relative");
            // The wait text is looked up by resource key, so the shown message follows the active
            // localization rather than a fixed string.
            message.InnerText = Meldanix.Localization.Strings.GetString("STR_RC_PLEASEWAIT");
            // Added before the image, so the message renders above it.
            c.Children.Add(message);

            // Add loading image
            HTMLElement image = new HTMLElement("img");
            // The image is embedded as a base64 GIF data URI, so the browser needs no separate
            // image request to show it.
            image.Attributes.Add("src", @"data:image/gif;base64,R0lGODlhIgE8ANUrAPv7++bm5u3t7eLi4vn5+eTk5PLy8vHx8f7+/uPj4/r6+vT09Ozs7Ofn5/39/enz+Pf39/j4+OPw9nK74+fy96PP53G74/f6/ITC5LjZ63u/43e944PC5ILC5KHO5/H3+pzM5t3s9dvr9Nbp8rPX6tLm8bHW6sPf7sXg7m664+Hh4f///wAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAACH/C05FVFNDQVBFMi4wAwEAAAAh+QQFCgArACwAAAAAIgE8AAAG/8CVcEgsGo/IpHLJbDqf0Kh0Sq1ar9isdsvter/gsHhMLpvP6LR6zW673/C4fE6v2+/4vH7P7/v/gIGCg4SFhoeIiYqLjI2Oj5CRkpOUlZaXmJmam5ydnp+goaKjpKWmp6iNAAYCDAwCBgBZq62vsbOsrrCyWLS6t1e+trzBucO4tbvIv8RvCwEq0dLRAQtVz9PT1dfQ2dTWVNjeKttT4t7l5t3o4Orj5O1S59npawAN79MNzU33+dL7ovj7pyIglIH/DDpBmE/hQnwEHfaDmJAfE4bvJJqJkICgtAQRnnD0GA2kyI4kTToZmTJkE5YeVb5EGdPlTJIqZDKBSVBnGf8CA3BGG0CgCVChKogaDSpUKZOjTYsugYrT6VSmVaVeRWpVCVWSXcc4KIA0WgEHS8aWVXE2LdmybZWohYs2yVykce2+xVtX79q8SO4KBSxGwNpoApYYPpxYyeK1jZM8Lhv5yGSklS0fVpHZyGWhnYt8xhnaCwCsZQdYHHJ6s+okrQ+/RhJ77WwjtVOvFpKb6+4VvZv+Dl7195YDm6MdSII8+XIkzTc/PxL98PQi1ddex55cxXYi2ct+HxIe6fgu6w4HSJJ+7Xok7cu+PxIf6fwi9YXex999P5H8OPk3BIAkCcgFAt1Fg8ARCCa4oBENdvdgEREmN+EQFW52IYYJqrD/oRAZHvbhCiGuNeIWCnSowBEpJriiES1292IRMSY34xA1bnYjjiqy2COMP4JBQIdaETFkgkUOcWR3SQqxZHJNPrlZkytIeRiVVq6FJZFi5HjYjkJ4uRaYK4hZFplmIgVmmkKhGSQRbOLkpotilFjWiHYihWeHezoIIZ8MAvqnn4NKOAaBHhm4AqIEKcroP472B5+kkyYXqaXsUSpGeUKdtwKnOHkKKkmidnfeqB6V6hxzprK66hjEgTUcar7BRqtwtrq2W6we3YbbrcXlKtusupYxGkmlDXGsR8kKsSxBza7w7D/NTptPtNa+g+1m2zJmhmA4EWYEuCSJWwS5HplL+wS6BKkrBLv/uPvuXoP1FRi94dp7BLz5yNvFV71SaQTABIWFBMH/GHwEwvkoXATD7zj8MLANCzwxVxYbSXHEGX8BAU09QfDExzglILITJKd0chMpx7TyEi2HPDLI/5g8c8kvw0xzPjargdE4Gi3xszdBKzF0NkXDRlFDxuG2dEZNO+1R0rQ9DXTURRytD9ZhzKNNPFF4LU09YedHNhRifxOO2WCjzTY375z9RNrwyCGMMr0Yg3cxyQDDNzN598210Hr7bcXdhleB+OCpNO7445BHLvnklFdu+eWYZ6755px37vnnoIcu+uikl2766ainrvrqrLfu+uuwjxIEACH5BAUKACsALBIAEwAaABkAAAaQwJVwOHxkPCCQJ/MgOp8rVCdFrVI7KKiTgrF6qxiKdjXafM+pzQgamqDRk5Dzo3m/NR9ixW6vFC18bxZNKySBdiRCHIdvHCsXjHYXEpFvEiKVaCKUmV8SkJ1eFyuLoVSOKyamVCZCD4Chg0N7oX5DdJ14Tm2VEyJQJWaHGyVjXIFhY0MnU2cdJ8pPRkhKTGNBACH5BAUKACsALDMAEwAaABkAAAaQwJVwOHxkPCCQJ/MgOp8rVCdFrVI7KKiTgrF6qxiKdjXafM+pzQgamqDRk5Dzo3m/NR9ixW6vFC18bxZNKySBdiRCHIdvHCsXjHYXEpFvEiKVaCKUmV8SkJ1eFyuLoVSOKyamVCZCD4Chg0N7oX5DdJ14Tm2VEyJQJWaHGyVjXIFhY0MnU2cdJ8pPRkhKTGNBACH5BAUKACsALFQAEwAaABkAAAaQwJVwOHxkPCCQJ/MgOp8rVCdFrVI7KKiTgrF6qxiKdjXafM+pzQgamqDRk5Dzo3m/NR9ixW6vFC18bxZNKySBdiRCHIdvHCsXjHYXEpFvEiKVaCKUmV8SkJ1eFyuLoVSOKyamVCZCD4Chg0N7oX5DdJ14Tm2VEyJQJWaHGyVjXIFhY0MnU2cdJ8pPRkhKTGNBACH5BAUKACsALBIAEwB9ABkAAAb/wJVwOAQYBAyGwAAgOp/QqHRKrVqfj4wHBPJkHlfhIqAqm8uBRXjNbruFqE5qTp93UFVA48w3N5pvgYJuFBh1h3QYFFIRCX2PKgkRg5SVUiMbiJopGyNQBAOQkAMElqaWIRObmxMhTg4FoqIFDqe2bx8aq6saH0QCsrICt8RrFbu7FUWhwaOAxdBRDxbIqxZgKwfNsgfR3k8k1bskQmTbkAHf6kIc4qscKwjnsgjr3hfuuxcK86IK9tEk5FslgUA/SKUAFhMxcJMIfgf7/FNITGBDRBLkReRTj+ItfBcPXVhhbqOKdB6JtQs5B142k2W6pbxlguUcE0IAMIs44NlMWFPTWF4bAmzjsJ+3joVUNgRWRFpIb+W62MsJqH6kohJLNXCCCCgQHG1LAEFrsRKZxG0oIUVPsz9moRWqpqjKGHRq4no7IUdThxNrjCBRwkSvvSxbunyREgQAIfkEBQoAKwAsMwATAHwAGQAABv/AlXA4BBgEDIbAACA6n9CodEqtWp2PjAcE8mQeV+EioCqby4FFeM1uu1eoTmpOn3dQVUDjzDc3mm+Bgm0UGHWHdBgUUhEJfY8qCRGDlJVRIxuImikbI1AEA5CQAwSWppUhE5ubEyFODgWiogUOp7ZuHxqrqxofRAKysgK3xGEVu7sVRaHBo4DF0FAPFsirFmArB82yB9HeTiTVuyRCZNuQAd/qKxziqxwrCOeyCOvRF+67Fwrzogr20CTkWyWBQD9IpQASEzFwkwh+B/v8U3hLYENEEuRF5FOPoi18Fw9dWGFuo4p0Hm+1CzkHXjaTZbqltGWC5RwTQgAwizjg2UxYS9NYXhsCbOOwn7aOhVQ2BFZEWkht5brYywmofqSi3ko1cIIIKBAcbUsAQSuxEpnEbSghRU+zP2aLFaqmqMoYdGriRjshR1OHE2uMIFHCRO+6LFu6fJESBAAh+QQFCgArACxUABMAfAAZAAAG/8CVcDgEGAQMhsAAIDqf0Kh0Sq1anY+MBwTyZB5X4SKgKpvLgUV4zW67V6hOak6fd1BVQOPMNzeab4GCbRQYdYd0GBRSEQl9jyoJEYOUlVEjG4iaKRsjUAQDkJADBJamlSETm5sTIU4OBaKiBQ6ntm4fGqurGh9EArKyArfEYRW7uxVFocGjgMXQUA8WyKsWYCsHzbIH0d5OJNW7JEJk25AB3+orHOKrHCsI57II69EX7rsXCvOiCvbQJORbJYFAP0ilABITMXCTCH4H+/xTeEtgQ0QS5EXkU4+iLXwXD11YYW6jinQeb7ULOQdeNpNluqW0ZYLlHBNCADCLOODZTFhL01heGwJs47Cfto6FVDYEVkRaSG3lutjLCah+pKLeSjVwgggoEBxtSwBBK7ESmcRtKCFFT7M/ZosVqqaoyhh0auJGOyFHU4cTa4wgUcJE77osW7p8kRIEACH5BAUKACsALHUAEwB8ABkAAAb/wJVwOAQYBAyGwAAgOp/QqHRKrVqdj4wHBPJkHlfhIqAqm8uBRXjNbrtXqE5qTp93UFVA48w3N5pvgYJtFBh1h3QYFFIRCX2PKgkRg5SVUSMbiJopGyNQBAOQkAMElqaVIRObmxMhTg4FoqIFDqe2bh8aq6saH0QCsrICt8RhFbu7FUWhwaOAxdBQDxbIqxZgKwfNsgfR3k4k1bskQmTbkAHf6isc4qscKwjnsgjr0RfuuxcK86IK9tAk5FslgUA/SKUAEhMxcJMIfgf7/FN4S2BDRBLkReRTj6ItfBcPXVhhbqOKdB5vtQs5B142k2W6pbRlguUcE0IAMIs44NlMWEvTWF4bAmzjsJ+2joVUNgRWRFpIbeW62MsJqH6kot5KNXCCCCgQHG1LAEErsRKZxG0oIUVPsz9mixWqpqjKGHRq4kY7IUdThxNrjCBRwkTvuixbunyREgQAIfkEBQoAKwAslQATAH0AGQAABv/AlXA4BBgEDIbAACA6n9CodEqtWp+PjAcE8mQeV+EioCqby4FFeM1uu4WoTmpOn3dQVUDjzDc3mm+Bgm4UGHWHdBgUUhEJfY8qCRGDlJVSIxuImikbI1AEA5CQAwSWppYhE5ubEyFODgWiogUOp7ZvHxqrqxofRAKysgK3xGsVu7sVRaHBo4DF0FEPFsirFmArB82yB9HeTyTVuyRCZNuQAd/qQhziqxwrCOeyCOveF+67Fwrzogr20STkWyWBQD9IpQAWEzFwkwh+B/v8U0hMYENEEuRF5FOP4i18Fw9dWGFuo4p0Hom1CzkHXjaTZbqlvGWC5RwTQgAwizjg2UxYU9NYXhsCbOOwn7eOhVQ2BFZEWkhv5brYywmofqSiEks1cIIIKBAcbUsAQWuxEpnEbSghRU+zP2ahFaqmqMoYdGriejshR1OHE2uMIFHCRK+9LFu6fJESBAAh+QQFCgArACy2ABMAGgAZAAAGjMCVcDgEGAQMhsAAIDqfq0VARa1SAwuoE9CwequNpjaS+JpViQiUMDifBwSno+B2FxxEQb0uKLb3b2IHgHUHQlOEZwErCIl1CAqObgoEkmcEkZZfCo2aXggriJ4qiyuDoyqGKwB/mgNiK3qefUNzmndObJJwUBBlhAkQWqtde2HDQ1KKWchbR0lLsE9BACH5BAUKACsALNcAEwAaABkAAAaMwJVwOAQYBAyGwAAgOp+rRUBFrVIDC6gT0LB6q42mNpL4mlWJCJQwOJ8HBKej4HYXHERBvS4otvdvYgeAdQdCU4RnASsIiXUICo5uCgSSZwSRll8KjZpeCCuIniqLK4OjKoYrAH+aA2Irep59Q3Oad05sknBQEGWECRBaq117YcNDUopZyFtHSUuwT0EAOw==");
            // Block display plus auto margins, set on the next line, centers the image
            // horizontally within the cell under standard CSS.
            image.Styles.Add("display", "block");
            image.Styles.Add("margin", "auto");
            c.Children.Add(image);
            // Assembles the parts: cell into row, row into table, and table into this div's
            // children.
            r.Cells.Add(c);
            root.Rows.Add(r);
            _children.Add(root);
        }
    }
}

/*
 * Moves alignment and sizing inline styles off the designer's outer view div and onto CSS classes
 * in the held HTML document. Only the first DIV whose hy_designer attribute equals View is
 * examined. If it carries any of text-align, width, height or overflow, all four are cleared and a
 * text-align of center or right becomes a matching class after the view class. A warning is then
 * logged and the run returns true. The mode is not consulted, so the in-memory document is changed
 * in both check and save runs.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using HtmlAgilityPack;
using Meldanix.WorkView.CoreAbstractions.Meldanix.Localization;
using Meldanix.Common.Core.WorkView;
using Meldanix.Common.Core.ExtensionMethods;

namespace Meldanix.WorkView.Core.Doctor.ViewUpdater.SubTests
{
    internal class OuterViewDivUpdate : IWorkViewDoctorSubTest
    {
        private HtmlDocument _htmlDocument;
        private readonly ICoreAbsStrings _strings;

        public OuterViewDivUpdate(HtmlDocument htmldocument, ICoreAbsStrings strings)
        {
            _htmlDocument = htmldocument;
            _strings = strings;
        }

        public async Task<bool> Run(WVResultsLogItem logItem, WorkViewDoctorMode mode)
        {
            return await Task.Run(() =>
                {
                    // Tag and attribute comparisons go through DesignerTags.Equals, and only the
                    // first matching DIV is handled.
                    var viewTag = _htmlDocument.DocumentNode.Descendants().Where(o =>
                        DesignerTags.Equals(o.Name, "DIV") && DesignerTags.Equals(o.GetAttributeValue("hy_designer", string.Empty), "View")).FirstOrDefault();
                    if (viewTag != null)
                    {
                        var textAlignStyleValue = viewTag.GetStyleValue("text-align");

                        var widthStyleValue = viewTag.GetStyleValue("width");
                        var heightStyleValue = viewTag.GetStyleValue("height");
                        var overflowStyleValue = viewTag.GetStyleValue("overflow");
                        // Any one of the four styles triggers the update; with none present
                        // nothing changes and the result is false.
                        if ((textAlignStyleValue != null) || (widthStyleValue != null) || (heightStyleValue != null) || (overflowStyleValue != null))
                        {
                            viewTag.SetStyleValue("text-align", string.Empty);
                            viewTag.SetStyleValue("width", string.Empty);
                            viewTag.SetStyleValue("height", string.Empty);
                            viewTag.SetStyleValue("overflow", string.Empty);

                            // Classes are rewritten only when text-align was set; a view with only
                            // width, height or overflow keeps its class attribute as it was.
                            if (textAlignStyleValue != null)
                            {
                                var cls = viewTag.GetAttributeValue("class", string.Empty);
                                if (!string.IsNullOrEmpty(cls))
                                {
                                    // Existing view, center and right tokens are stripped so the
                                    // prefix added below does not repeat them. The lengths 7 and 6
                                    // match " center" and " right", cut off when that token ends
                                    // the string.
                                    if (cls.Contains("dranerel_wv_view"))
                                    {
                                        cls = cls.Replace("dranerel_wv_view", string.Empty);
                                    }
                                    if (cls.Contains(" center ") || cls.EndsWith(" center"))
                                    {
                                        cls = cls.Contains(" center ") ? cls.Replace(" center ", string.Empty) : cls.Substring(0, cls.Length - 7);
                                    }
                                    if (cls.Contains(" right ") || cls.EndsWith(" right"))
                                    {
                                        cls = cls.Contains(" right ") ? cls.Replace(" right ", string.Empty) : cls.Substring(0, cls.Length - 6);
                                    }
                                    // The leading space separates the remaining classes from the
                                    // prefix added below. For example, "x y" becomes " x y", and
                                    // then "dranerel_wv_view right x y".
                                    cls = " " + cls;
                                }

                                // Any other text-align value, such as left, gets only the plain
                                // view class. With no class attribute, cls stays empty, so
                                // text-align center yields exactly "dranerel_wv_view center".
                                if (DesignerTags.Equals(textAlignStyleValue, "center"))
                                {
                                    viewTag.SetAttributeValue("class", "dranerel_wv_view center" + cls);
                                }
                                else if (DesignerTags.Equals(textAlignStyleValue, "right"))
                                {
                                    viewTag.SetAttributeValue("class", "dranerel_wv_view right" + cls);
                                }
                                else
                                {
                                    viewTag.SetAttributeValue("class", "dranerel_wv_view" + cls);
                                }
                            }
                            // One warning per run, whichever styles were found.
                            logItem.Children.Add(new WVResultsLogItem(_strings.GetString("STR_WV_VU_INLINESTYLESONVIEW"), WVLogIconType.Warning));
                            return true;
                        }
                    }

                    return false;
                });
        }
    }
}

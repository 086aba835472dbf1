// The page side of HtmlDocument and HtmlElement: window.HtmlObjectProxy answers the calls they
// make by element id (an element without one is given one), lists of elements come back as JSON
// arrays of ids, and clicks and scrolls are reported to the bound script objects.
window.HtmlObjectProxy = (function () {
    var nextId = 0;
    var clickHandlers = {};
    function el(id) { return document.getElementById(id); }
    function idOf(e) {
        if (!e) { return null; }
        if (!e.id) { e.id = "HtmlObjectProxy_" + (++nextId); }
        return e.id;
    }
    function ids(list) { return JSON.stringify(Array.prototype.map.call(list, idOf)); }
    function scroller() { return document.scrollingElement || document.documentElement; }
    function onScroll() { window.HtmlDocumentScriptObject.DocumentOnScroll(Math.round(window.scrollX), Math.round(window.scrollY)); }
    return {
        DocumentGetScrollTop: function () { return scroller().scrollTop; },
        DocumentSetScrollTop: function (v) { scroller().scrollTop = v; },
        DocumentGetScrollLeft: function () { return scroller().scrollLeft; },
        DocumentSetScrollLeft: function (v) { scroller().scrollLeft = v; },
        DocumentSetScrollPosition: function (left, top) { window.scrollTo(left, top); },
        DocumentGetElementExists: function (id) { return el(id) !== null; },
        DocumentGetElementIDFromPoint: function (x, y) { return idOf(document.elementFromPoint(x, y)); },
        DocumentGetElementsByTagName: function (tag) { return ids(document.getElementsByTagName(tag)); },
        DocumentWriteLine: function (html) { document.writeln(html); },
        DocumentClose: function () { document.close(); },
        DocumentGetFocusedElementId: function () { return idOf(document.activeElement); },
        DocumentAll: function () { return ids(document.getElementsByTagName("*")); },
        DocumentSetOnScroll: function () { window.addEventListener("scroll", onScroll); },
        DocumentRemoveOnScroll: function () { window.removeEventListener("scroll", onScroll); },
        ElementGetBoundingClientRectangle: function (id) { var r = el(id).getBoundingClientRect(); return JSON.stringify({ left: r.left, top: r.top, width: r.width, height: r.height }); },
        ElementGetScrollTop: function (id) { return Math.round(el(id).scrollTop); },
        ElementSetScrollTop: function (id, v) { el(id).scrollTop = v; },
        ElementGetScrollLeft: function (id) { return Math.round(el(id).scrollLeft); },
        ElementSetScrollLeft: function (id, v) { el(id).scrollLeft = v; },
        ElementGetAttribute: function (id, name) { return el(id).getAttribute(name); },
        ElementGetDisabled: function (id) { return !!el(id).disabled; },
        ElementSetDisabled: function (id, v) { el(id).disabled = v; },
        ElementHasClass: function (id, c) { return el(id).classList.contains(c); },
        ElementToggleClass: function (id, c, state) { el(id).classList.toggle(c, state); },
        ElementSetOuterHtml: function (id, html) { el(id).outerHTML = html; },
        ElementGetParentElement: function (id) { return idOf(el(id).parentElement); },
        ElementGetChildren: function (id) { return ids(el(id).children); },
        ElementGetElementsByClass: function (id, c) { return ids(el(id).getElementsByClassName(c)); },
        ElementGetElementsByTagName: function (id, tag) { return ids(el(id).getElementsByTagName(tag)); },
        ElementGetSelected: function (id) { return !!el(id).selected; },
        ElementSetSelected: function (id, v) { el(id).selected = v; },
        ElementScrollTo: function (id, behavior, block, inline) { el(id).scrollIntoView({ behavior: behavior, block: block, inline: inline }); },
        ElementReset: function (id) { el(id).reset(); },
        ElementTagName: function (id) { return el(id).tagName; },
        ElementName: function (id) { return el(id).getAttribute("name"); },
        ElementType: function (id) { return el(id).getAttribute("type"); },
        ElementValue: function (id) { return el(id).value; },
        ElementSetValue: function (id, v) { el(id).value = v; },
        ElementChecked: function (id) { return !!el(id).checked; },
        ElementSetChecked: function (id, v) { el(id).checked = v; },
        ElementSubmit: function (id) { el(id).submit(); },
        ElementText: function (id) { return el(id).textContent; },
        ElementInnerText: function (id) { return el(id).innerText; },
        ElementSetSelectedIndex: function (id, i) { el(id).selectedIndex = i; },
        ElementSelectedIndex: function (id) { return el(id).selectedIndex; },
        ElementClick: function (id) { el(id).click(); },
        ElementSetStyle: function (id, css) { el(id).style.cssText = css; },
        ElementGetStyle: function (id) { return el(id).style.cssText; },
        ElementFocus: function (id) { el(id).focus(); },
        ElementSetOnClick: function (id, preventDefault, bubbleEvent) {
            HtmlObjectProxy.ElementRemoveOnClick(id);
            clickHandlers[id] = function (e) {
                if (preventDefault) { e.preventDefault(); }
                if (!bubbleEvent) { e.stopPropagation(); }
                window.HtmlElementScriptObject.ElementOnClick(id);
            };
            el(id).addEventListener("click", clickHandlers[id]);
        },
        ElementRemoveOnClick: function (id) {
            if (clickHandlers[id]) { el(id).removeEventListener("click", clickHandlers[id]); delete clickHandlers[id]; }
        }
    };
})();

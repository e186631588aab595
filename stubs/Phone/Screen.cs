// Stand-in for the phone's renderer and touch screen: draws the page on show, with its open
// popups, as text, numbering what can be typed in, toggled, picked and tapped, and carries out
// those touches on the same elements.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using ZXing.Net.Mobile.Forms;

namespace PhoneStandIn
{
    sealed class Screen
    {
        static readonly Dictionary<string, string> glyphNames = typeof(RalbeTra.Fonts.FontIcons).Assembly.GetTypes()
            .Where(t => t.Namespace == "RalbeTra.Fonts")
            .SelectMany(t => t.GetFields(BindingFlags.Public | BindingFlags.Static))
            .Where(f => f.IsLiteral && f.FieldType == typeof(string))
            .GroupBy(f => (string)f.GetRawConstantValue())
            .ToDictionary(g => g.Key, g => g.First().Name);

        readonly ConditionalWeakTable<Xamarin.Forms.ItemsView, Dictionary<object, View>> itemViews = new ConditionalWeakTable<Xamarin.Forms.ItemsView, Dictionary<object, View>>();
        readonly ConditionalWeakTable<Xamarin.Forms.ItemsView, object> thresholdCounts = new ConditionalWeakTable<Xamarin.Forms.ItemsView, object>();
        readonly ConditionalWeakTable<WebView, WebPage> webPages = new ConditionalWeakTable<WebView, WebPage>();

        StringBuilder output;
        List<(string Text, Action Tap)> taps;
        List<InputView> entries;
        List<Element> toggles;
        List<Picker> pickers;
        List<(View View, Action Select)> items;
        List<ZXingScannerView> scanners;
        HashSet<Element> covered;
        bool interactive;

        public Func<string, Task<(string Html, string Error)>> LoadPage { get; set; }

        /// <summary>The page on show: the top modal page, else the main page, down to the page a flyout or navigation page shows.</summary>
        public static Page ShownPage()
        {
            var main = Application.Current?.MainPage;
            var page = main?.Navigation.ModalStack.LastOrDefault() ?? main;
            while (true)
            {
                if (page is FlyoutPage flyout)
                    page = flyout.Detail;
                else if (page is NavigationPage navigation)
                    page = navigation.CurrentPage;
                else
                    return page;
            }
        }

        public string Draw()
        {
            output = new StringBuilder();
            taps = new List<(string, Action)>();
            entries = new List<InputView>();
            toggles = new List<Element>();
            pickers = new List<Picker>();
            items = new List<(View, Action)>();
            scanners = new List<ZXingScannerView>();
            covered = new HashSet<Element>();

            var popups = PopupNavigation.Instance.PopupStack;
            var main = Application.Current?.MainPage;
            if (main == null || Android.Runtime.ActivityStack.Top == null)
            {
                output.AppendLine("== home screen (the app is not running)");
                return output.ToString();
            }

            interactive = popups.Count == 0;
            var page = ShownPage();
            if (main is FlyoutPage flyout && flyout.IsPresented && main.Navigation.ModalStack.Count == 0)
            {
                Line(0, $"== {flyout.Flyout.GetType().Name} \"{flyout.Flyout.Title}\" (menu open)");
                DrawPage(flyout.Flyout);
            }
            else if (page != null)
            {
                Line(0, $"== {page.GetType().Name} \"{page.Title}\"");
                DrawPage(page);
            }

            for (var i = 0; i < popups.Count; i++)
            {
                interactive = i == popups.Count - 1;
                Line(0, $"-- popup {popups[i].GetType().Name}");
                Walk(popups[i].Content, 1);
            }
            return output.ToString().TrimEnd();
        }

        void DrawPage(Page page)
        {
            var toolbar = page.ToolbarItems.ToList();
            if (toolbar.Count > 0)
            {
                var names = new List<string>();
                foreach (var item in toolbar)
                {
                    var name = !string.IsNullOrEmpty(item.Text) ? item.Text : Glyph((item.IconImageSource as FontImageSource)?.Glyph);
                    names.Add($"[{name}]");
                    var toolbarItem = item;
                    AddTap(name, () => ((IMenuItemController)toolbarItem).Activate());
                }
                Line(0, "toolbar: " + string.Join(" ", names));
            }
            // Only a ContentPage has its content drawn. Any other page kind that ShownPage stops
            // at, such as a tabbed page, shows just its title line and toolbar here, while the
            // platform renders its tabs and their pages.
            if (page is ContentPage content)
                Walk(content.Content, 1);
        }

        void Walk(Element element, int depth)
        {
            if (element == null || element is VisualElement visual && !visual.IsVisible)
                return;

            switch (element)
            {
                case Label label:
                    DrawLabel(label, depth);
                    return;
                case Button button:
                    Line(depth, $"[{button.Text}]" + (button.IsEnabled ? string.Empty : " (disabled)"));
                    AddTap(button.Text, () =>
                    {
                        if (button.IsEnabled)
                            button.SendClicked();
                    });
                    return;
                case Entry _:
                case Editor _:
                case SearchBar _:
                    var input = (InputView)element;
                    entries.Add(input);
                    Cover(input);
                    var text = input is Entry entry && entry.IsPassword ? new string('*', input.Text?.Length ?? 0) : input.Text;
                    Line(depth, $"entry {entries.Count}: {input.Placeholder}: \"{text}\"" + (input.IsEnabled ? string.Empty : " (disabled)"));
                    return;
                case Switch toggle:
                    toggles.Add(toggle);
                    Cover(toggle);
                    Line(depth, $"switch {toggles.Count}: {(toggle.IsToggled ? "on" : "off")}");
                    return;
                case CheckBox check:
                    toggles.Add(check);
                    Cover(check);
                    Line(depth, $"checkbox {toggles.Count}: {(check.IsChecked ? "[x]" : "[ ]")}");
                    return;
                case Picker picker:
                    pickers.Add(picker);
                    Cover(picker);
                    var chosen = picker.SelectedIndex >= 0 && picker.SelectedIndex < picker.Items.Count ? picker.Items[picker.SelectedIndex] : "(none)";
                    Line(depth, $"picker {pickers.Count}: {picker.Title}: {chosen} (options: {string.Join(", ", picker.Items)})");
                    return;
                case WebView webView:
                    Line(depth, "web: " + WebText(webView));
                    return;
                case ZXingBarcodeImageView barcode:
                    Line(depth, $"barcode {barcode.BarcodeFormat}: {barcode.BarcodeValue}" + (barcode.EncodeError == null ? string.Empty : $" (cannot draw: {barcode.EncodeError})"));
                    return;
                case ZXingScannerView scanner:
                    if (interactive)
                        scanners.Add(scanner);
                    Line(depth, "camera: " + (scanner.IsScanning ? "scanning" : "off"));
                    return;
                case Xamarin.Forms.ItemsView list:
                    DrawItems(list, depth);
                    return;
            }

            IEnumerable<Element> children = ((IElementController)element).LogicalChildren;
            if (element is Grid)
                children = children.OrderBy(c => c is BindableObject b ? Grid.GetRow(b) : 0).ThenBy(c => c is BindableObject b ? Grid.GetColumn(b) : 0);
            // A tappable view with no text of its own (a radio button, say) is touched by the
            // text of the label beside it.
            if (element is View view && view.GestureRecognizers.OfType<TapGestureRecognizer>().Any()
                && !Descendants(view).Any(d => d is Label l && !string.IsNullOrWhiteSpace(l.Text)))
            {
                var beside = view.Parent == null ? null : ((IElementController)view.Parent).LogicalChildren
                    .OfType<Label>().FirstOrDefault(l => l.IsVisible && !string.IsNullOrWhiteSpace(l.Text) && !glyphNames.ContainsKey(l.Text));
                AddTap(beside?.Text, () => TapFrom(view));
            }
            foreach (var child in children.ToList())
                Walk(child, depth);
        }

        void DrawLabel(Label label, int depth)
        {
            if (label.FormattedText != null)
            {
                var spans = label.FormattedText.Spans.Select(s => (Text: Readable(s.Text), Span: s)).ToList();
                Line(depth, string.Concat(spans.Select(s => s.Text)));
                foreach (var (text, span) in spans)
                {
                    var tap = span.GestureRecognizers.OfType<TapGestureRecognizer>().FirstOrDefault();
                    if (tap != null)
                        AddTap(text.Trim(), () => tap.SendTapped(label));
                }
                AddLabelTap(label, string.Concat(spans.Select(s => s.Text)));
                return;
            }
            var shown = label.TextType == TextType.Html ? Html(label.Text) : Readable(label.Text);
            Line(depth, shown);
            AddLabelTap(label, shown);
        }

        /// <summary>A label is touched where a view above it recognises taps; in a list that selects items, a touch nothing else takes selects the item.</summary>
        void AddLabelTap(Label label, string text)
        {
            var select = itemSelect;
            if (select != null || TapTarget(label) != null)
                AddTap(text, () =>
                {
                    if (!TapFrom(label))
                        select?.Invoke();
                });
        }

        void DrawItems(Xamarin.Forms.ItemsView list, int depth)
        {
            // Every item in the source gets its view and is drawn, so the whole list is realised
            // at once. The platform's list creates views only for the items scrolled into sight.
            var source = list.ItemsSource?.Cast<object>().ToList() ?? new List<object>();
            var views = itemViews.GetOrCreateValue(list);
            var count = 0;
            if (list is GroupableItemsView groupable && groupable.IsGrouped)
            {
                foreach (var group in source)
                {
                    if (groupable.GroupHeaderTemplate != null)
                        Walk(ItemView(list, views, group, groupable.GroupHeaderTemplate), depth);
                    foreach (var item in ((IEnumerable)group).Cast<object>())
                    {
                        DrawItem(list, views, item, depth);
                        count++;
                    }
                }
            }
            else
            {
                foreach (var item in source)
                {
                    DrawItem(list, views, item, depth);
                    count++;
                }
            }

            if (count == 0)
            {
                if (list.EmptyView is View empty)
                {
                    // As on the platform, the empty view is the list's child and takes its binding context.
                    if (empty.Parent != list)
                        list.AddLogicalChild(empty);
                    Walk(empty, depth);
                }
                else if (list.EmptyView != null)
                    Line(depth, list.EmptyView.ToString());
            }

            // The whole list is on show, so its last items have been seen: a list that pages on
            // asks for more each time it has grown.
            if (list.RemainingItemsThreshold >= 0 && count > 0)
            {
                if (!thresholdCounts.TryGetValue(list, out var seen) || (int)seen != count)
                {
                    thresholdCounts.AddOrUpdate(list, count);
                    list.SendRemainingItemsThresholdReached();
                }
            }
        }

        void DrawItem(Xamarin.Forms.ItemsView list, Dictionary<object, View> views, object item, int depth)
        {
            var template = list.ItemTemplate;
            if (template is DataTemplateSelector selector)
                template = selector.SelectTemplate(item, list);
            var view = template == null ? new Label { Text = item?.ToString() } : ItemView(list, views, item, template);

            Action select = () =>
            {
                if (list is SelectableItemsView selectable && selectable.SelectionMode != SelectionMode.None)
                    selectable.SelectedItem = item;
            };
            if (interactive)
                items.Add((view, select));
            Line(depth, $"item {items.Count}:");
            var outer = itemSelect;
            itemSelect = list is SelectableItemsView selectable && selectable.SelectionMode != SelectionMode.None ? select : null;
            Walk(view, depth + 1);
            itemSelect = outer;
        }

        /// <summary>While a list item that can be selected is drawn, how to select it.</summary>
        Action itemSelect;

        View ItemView(Xamarin.Forms.ItemsView list, Dictionary<object, View> views, object item, DataTemplate template)
        {
            var key = item ?? "(null)";
            if (!views.TryGetValue(key, out var view))
            {
                var content = template.CreateContent();
                view = content as View ?? (content as ViewCell)?.View ?? new Label { Text = item?.ToString() };
                view.BindingContext = item;
                list.AddLogicalChild(view);
                views[key] = view;
            }
            return view;
        }

        string WebText(WebView webView)
        {
            if (!webPages.TryGetValue(webView, out var page))
            {
                page = new WebPage();
                webPages.Add(webView, page);
                ((IWebViewController)webView).EvaluateJavaScriptRequested += script => Task.FromResult(page.Evaluate(script));
                webView.PropertyChanged += (s, e) =>
                {
                    if (e.PropertyName == WebView.SourceProperty.PropertyName)
                        Load(webView, page);
                };
                Load(webView, page);
            }
            return page.Text ?? "(loading)";
        }

        void Load(WebView webView, WebPage page)
        {
            switch (webView.Source)
            {
                case HtmlWebViewSource html:
                    // The HTML source is shown and Navigated raised synchronously, with no
                    // Navigating event first, unlike the URL case below.
                    page.Show(html.Html, null);
                    ((IWebViewController)webView).SendNavigated(new WebNavigatedEventArgs(WebNavigationEvent.NewPage, html, null, WebNavigationResult.Success));
                    break;
                case UrlWebViewSource url when !string.IsNullOrEmpty(url.Url):
                    var navigating = new WebNavigatingEventArgs(WebNavigationEvent.NewPage, url, url.Url);
                    ((IWebViewController)webView).SendNavigating(navigating);
                    if (navigating.Cancel)
                        return;
                    page.Text = null;
                    // The page is fetched as a plain string with no script run on it. Success or
                    // failure depends only on the response status or an exception, so a page's own
                    // scripts never change what the screen shows.
                    LoadPage(url.Url).ContinueWith(t => Xamarin.Forms.Device.BeginInvokeOnMainThread(() =>
                    {
                        var (html, error) = t.Result;
                        page.Show(html, error);
                        ((IWebViewController)webView).SendNavigated(new WebNavigatedEventArgs(WebNavigationEvent.NewPage, url, url.Url,
                            error == null ? WebNavigationResult.Success : WebNavigationResult.Failure));
                    }));
                    break;
            }
        }

        /// <summary>The target that reads TEXT; "TEXT N", when nothing reads that, is the N-th of those that read TEXT.</summary>
        public string Tap(string text)
        {
            var matches = Matches(text);
            var space = text.LastIndexOf(' ');
            var n = 1;
            if (matches.Count == 0 && space > 0 && int.TryParse(text.Substring(space + 1), out n))
                matches = Matches(text.Substring(0, space));
            if (matches.Count == 0)
                return $"nothing to tap reads \"{text}\"";
            if (n < 1 || n > matches.Count)
                return $"only {matches.Count} to tap read \"{text.Substring(0, space)}\"";
            matches[n - 1]();
            return null;
        }

        /// <summary>The targets whose text is TEXT (brackets aside), else those whose text starts with it.</summary>
        List<Action> Matches(string text)
        {
            var exact = taps.Where(t => string.Equals(t.Text, text, StringComparison.OrdinalIgnoreCase)
                || string.Equals(t.Text.Trim('(', ')'), text, StringComparison.OrdinalIgnoreCase)).ToList();
            return (exact.Count > 0 ? exact : taps.Where(t => t.Text.StartsWith(text, StringComparison.OrdinalIgnoreCase))).Select(t => t.Tap).ToList();
        }

        public string Type(int number, string text)
        {
            if (number < 1 || number > entries.Count)
                return $"there is no entry {number}";
            var entry = entries[number - 1];
            if (Covered(entry, "entry", number) is string coveredEntry)
                return coveredEntry;
            entry.Focus();
            // Text is set here in one step, even on an entry shown as disabled, and Completed or
            // the search button follows at once. On a device the text changes key by key, a
            // disabled entry takes no typing, and Completed fires only when the user presses the
            // return key.
            entry.Text = text;
            if (entry is Entry field)
                field.SendCompleted();
            else if (entry is SearchBar search)
                search.OnSearchButtonPressed();
            return null;
        }

        public string Pick(int number, string text)
        {
            if (number < 1 || number > pickers.Count)
                return $"there is no picker {number}";
            var picker = pickers[number - 1];
            if (Covered(picker, "picker", number) is string coveredPicker)
                return coveredPicker;
            var index = picker.Items.IndexOf(picker.Items.FirstOrDefault(i => string.Equals(i, text, StringComparison.OrdinalIgnoreCase)));
            if (index < 0)
                return $"picker {number} has no option \"{text}\"";
            // The index is set even on a picker shown as disabled, which a device's picker dialog
            // would not open for.
            picker.SelectedIndex = index;
            return null;
        }

        public string Toggle(int number)
        {
            if (number < 1 || number > toggles.Count)
                return $"there is no switch or checkbox {number}";
            if (Covered(toggles[number - 1], "switch", number) is string coveredToggle)
                return coveredToggle;
            // A switch or checkbox shown as disabled still flips here, whereas on a device it does
            // not respond to a touch.
            if (toggles[number - 1] is Switch toggle)
                toggle.IsToggled = !toggle.IsToggled;
            else if (toggles[number - 1] is CheckBox check)
                check.IsChecked = !check.IsChecked;
            return null;
        }

        /// <summary>A finger on a list item lands on its first text; a list that selects items selects it.</summary>
        public string Item(int number)
        {
            if (number < 1 || number > items.Count)
                return $"there is no item {number}";
            var (view, select) = items[number - 1];
            // The touch lands on the first visible Label or Button in logical order, not on a
            // point of the item as a finger on a device would.
            var first = Descendants(view).FirstOrDefault(e => e is Label || e is Button) as View ?? view;
            if (!TapFrom(first))
                select();
            return null;
        }

        public string Scan(string text)
        {
            var scanner = scanners.FirstOrDefault(s => s.IsScanning);
            if (scanner == null)
                return "the camera is not scanning";
            // The given text becomes the scan result directly, with no camera frame read or
            // decoded as ZXing does on a device.
            scanner.RaiseScanResult(text);
            return null;
        }

        /// <summary>The touch goes to the nearest view, from the touched one up, that recognises taps; false when none does.</summary>
        static bool TapFrom(View view)
        {
            var target = TapTarget(view);
            if (target == null)
                return false;
            foreach (var recognizer in target.GestureRecognizers.OfType<TapGestureRecognizer>().ToList())
                recognizer.SendTapped(target);
            return true;
        }

        static View TapTarget(View view)
        {
            for (var current = view; current != null; current = current.Parent as View)
                if (current.GestureRecognizers.OfType<TapGestureRecognizer>().Any())
                    return current;
            return null;
        }

        static IEnumerable<Element> Descendants(Element element)
        {
            foreach (var child in ((IElementController)element).LogicalChildren)
            {
                if (child is VisualElement visual && !visual.IsVisible)
                    continue;
                yield return child;
                foreach (var grandChild in Descendants(child))
                    yield return grandChild;
            }
        }

        /// <summary>What a popup covers cannot be touched.</summary>
        void Cover(Element element)
        {
            if (!interactive)
                covered.Add(element);
        }

        string Covered(Element element, string what, int number) => covered.Contains(element) ? $"{what} {number} is covered by a popup" : null;

        void AddTap(string text, Action tap)
        {
            if (interactive && !string.IsNullOrWhiteSpace(text))
                taps.Add((text.Trim(), tap));
        }

        void Line(int depth, string text)
        {
            if (!string.IsNullOrWhiteSpace(text))
                foreach (var line in text.Trim().Split('\n'))
                    output.Append(' ', depth * 2).AppendLine(line.Trim());
        }

        /// <summary>Icon-font glyphs are shown by their names, in brackets.</summary>
        static string Readable(string text)
        {
            if (string.IsNullOrEmpty(text))
                return text;
            if (glyphNames.TryGetValue(text, out var name))
                return $"({name})";
            var builder = new StringBuilder();
            foreach (var c in text)
            {
                if (c >= '\uE000' && c <= '\uF8FF')
                    builder.Append('(').Append(Glyph(c.ToString())).Append(')');
                else
                    builder.Append(c);
            }
            return builder.ToString();
        }

        static string Glyph(string glyph) =>
            string.IsNullOrEmpty(glyph) ? null : glyphNames.TryGetValue(glyph, out var name) ? name : glyph;

        internal static string Html(string html)
        {
            if (string.IsNullOrEmpty(html))
                return html;
            // Scripts and styles are dropped unrun and the tags are flattened to text, joined line
            // by line with " / ". A browser engine would run the scripts and lay the page out.
            var text = Regex.Replace(html, @"<(script|style)[^>]*>.*?</\1>", " ", RegexOptions.Singleline | RegexOptions.IgnoreCase);
            text = Regex.Replace(text, @"<br\s*/?>|</p>|</div>|</h\d>|</li>", "\n", RegexOptions.IgnoreCase);
            text = Regex.Replace(text, "<[^>]+>", " ");
            text = WebUtility.HtmlDecode(text);
            return string.Join(" / ", text.Split('\n').Select(l => Regex.Replace(l, @"\s+", " ").Trim()).Where(l => l.Length > 0));
        }

        /// <summary>The page a web view has loaded: its text for the screen, its HTML for the app's scripts.</summary>
        sealed class WebPage
        {
            string html;

            public string Text { get; set; }

            public void Show(string html, string error)
            {
                this.html = html ?? string.Empty;
                Text = error == null ? Html(html) : $"could not load the page ({error})";
            }

            /// <summary>Answers document.getElementById('X').value from the page's inputs; anything else is null.</summary>
            public string Evaluate(string script)
            {
                // A web view on a device runs any JavaScript in its engine. Here only a
                // getElementById('X').value read is answered, from the value attribute in the HTML
                // as loaded, so text typed into the page is never seen. Every other script gives
                // null. A matching input with no value attribute gives an empty string.
                var id = Regex.Match(script ?? string.Empty, @"getElementById\(['""]([^'""]+)['""]\)\.value");
                if (!id.Success || html == null)
                    return null;
                var input = Regex.Match(html, $@"<input[^>]*\bid=['""]{Regex.Escape(id.Groups[1].Value)}['""][^>]*>", RegexOptions.IgnoreCase);
                if (!input.Success)
                    return null;
                var value = Regex.Match(input.Value, @"\bvalue=['""]([^'""]*)['""]", RegexOptions.IgnoreCase);
                return value.Success ? WebUtility.HtmlDecode(value.Groups[1].Value) : string.Empty;
            }
        }
    }
}

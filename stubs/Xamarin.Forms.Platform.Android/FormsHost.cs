// Stand-in for the device side of Xamarin.Forms.Platform.Android: pages get Appearing/Disappearing as they show,
// alerts show as dialogs the user answers, the top page prints as the text screen, and the touch commands act on it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;
using Android.App;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms.Platform.Android
{
    internal static class FormsHost
    {
        static readonly ConditionalWeakTable<ImageSource, string> _loaded = new ConditionalWeakTable<ImageSource, string>();
        static List<Page> _shown = new List<Page>();
        static bool _queued;
        static string _page;
        static int _images;

        static Application App => (DeviceHost.Activities.LastOrDefault() as FormsAppCompatActivity)?.Application;

        static Application Current => App ?? throw new InvalidOperationException("no Forms page on screen");

        public static void Init()
        {
            MessagingCenter.Subscribe<Page, AlertArguments>(typeof(FormsHost), Page.AlertSignalName, (page, args) => Dialog(args.Title, args.Message,
                new[] { args.Accept, args.Cancel }, b => args.SetResult(args.Accept != null && b == args.Accept), () => args.SetResult(false)));
            // Every action-sheet label, destruction first and cancel last, becomes a dialog
            // button; Xamarin.Forms on Android shows the buttons as a list, with destruction and
            // cancel as dialog buttons.
            MessagingCenter.Subscribe<Page, ActionSheetArguments>(typeof(FormsHost), Page.ActionSheetSignalName, (page, args) => Dialog(args.Title, null,
                new[] { args.Destruction }.Concat(args.Buttons).Append(args.Cancel), args.SetResult, () => args.SetResult(args.Cancel)));
            DeviceHost.Screen = Screen;
            DeviceHost.Commands["tap"] = Tap;
            DeviceHost.Commands["type"] = arg => Split<InputView>(arg, e => e is Entry || e is Editor || e is SearchBar, (e, text) => Type(e, text));
            DeviceHost.Commands["prompt"] = arg => Type(Find<Entry>(null).FirstOrDefault() ?? throw new InvalidOperationException("no prompt"), arg);
            DeviceHost.Commands["pick"] = arg => Split<Picker>(arg, null, (p, item) =>
            {
                int index = p.Items.IndexOf(p.Items.FirstOrDefault(i => Same(i, item)) ?? "");
                p.SelectedIndex = index >= 0 ? index : int.Parse(item);
            });
            DeviceHost.Commands["toggle"] = arg => Split<VisualElement>(arg, e => e is Switch || e is CheckBox, (e, rest) => Toggle(e), true);
            DeviceHost.Commands["select"] = Select;
            DeviceHost.Commands["menu"] = arg => ((FlyoutPage)Current.MainPage).IsPresented = true;
        }

        static void Dialog(string title, string message, IEnumerable<string> buttons, Action<string> answer, Action cancel)
        {
            AlertDialog dialog = new AlertDialog.Builder(null).Create();
            dialog.SetTitle(title);
            dialog.SetMessage(message);
            foreach (string button in buttons.Where(b => b != null)) dialog.SetButton(button, (s, e) => answer(button));
            dialog.CancelEvent += (s, e) => cancel();
            if (DeviceHost.IsUiThread) dialog.Show();
            else DeviceHost.Post(dialog.Show);
        }

        public static void Load(Application app)
        {
            // Pages are marked platform-enabled directly because no renderers exist here; in
            // Xamarin.Forms the renderers set this flag.
            app.MainPage.IsPlatformEnabled = true;
            app.DescendantAdded += (s, e) => Refresh();
            app.DescendantRemoved += (s, e) => Refresh();
            app.ModalPushed += (s, e) => Refresh();
            app.ModalPopped += (s, e) => Refresh();
            app.PropertyChanged += (s, e) => Refresh();
        }

        /// <summary>
        /// Appearing and Disappearing come from one queued pass over the modal top, flyout and
        /// navigation pages after any change, rather than from page renderers attaching and
        /// detaching.
        /// </summary>
        public static void Refresh()
        {
            if (_queued) return;
            _queued = true;
            DeviceHost.Post(() =>
            {
                _queued = false;
                var visible = new List<Page>();
                void Visit(Page page)
                {
                    if (page == null) return;
                    visible.Add(page);
                    if (page is FlyoutPage flyout)
                    {
                        Visit(flyout.Flyout);
                        Visit(flyout.Detail);
                    }
                    if (page is NavigationPage navigation) Visit(navigation.CurrentPage);
                }
                Application app = App;
                Visit(app == null ? null : app.MainPage?.Navigation.ModalStack.LastOrDefault() ?? app.MainPage);
                foreach (Page page in _shown.Except(visible).ToList()) page.SendDisappearing();
                _shown = visible;
                foreach (Page page in visible)
                {
                    page.IsPlatformEnabled = true;
                    page.SendAppearing();
                }
            });
        }

        public static bool SendBackButtonPressed(Application app)
        {
            Page root = app.MainPage.Navigation.ModalStack.LastOrDefault() ?? app.MainPage;
            if (root is not FlyoutPage { IsPresented: true } flyout) return root.SendBackButtonPressed();
            flyout.IsPresented = false;
            return true;
        }

        static Page Top(Application app)
        {
            Page page = app.MainPage.Navigation.ModalStack.LastOrDefault() ?? app.MainPage;
            while (true)
            {
                if (page is FlyoutPage flyout) page = flyout.IsPresented ? flyout.Flyout : flyout.Detail;
                else if (page is NavigationPage navigation) page = navigation.CurrentPage;
                else return page;
            }
        }

        /// <summary>
        /// The top page is written out as text lines (title, toolbar items, then visible views)
        /// instead of being drawn as native views.
        /// </summary>
        static string Screen(Activity activity)
        {
            Page page = Top(((FormsAppCompatActivity)activity).Application);
            var text = new StringBuilder($"== {page.Title} ({_page = page.GetType().Name}) ==");
            _images = 0;
            foreach (ToolbarItem item in Toolbar(page)) text.Append($"\nbutton {Q(item.Text)}{Id(item)}");
            Print(page, text);
            return text.ToString();
        }

        static void Print(Element e, StringBuilder text)
        {
            if (e == null || e is VisualElement { IsVisible: false }) return;
            string line = e switch
            {
                Label l => $"label {Q(LabelText(l))}",
                Entry or Editor or SearchBar => $"entry {Q(((InputView)e).Text)} placeholder {Q(((InputView)e).Placeholder)}",
                Button b => $"button {Q(b.Text)}",
                ImageButton => "button \"\"",
                Switch s => $"switch {(s.IsToggled ? "on" : "off")}",
                CheckBox c => $"switch {(c.IsChecked ? "on" : "off")}",
                Picker p => $"picker {Q(p.SelectedIndex >= 0 && p.SelectedIndex < p.Items.Count ? p.Items[p.SelectedIndex] : "")} ({p.Items.Count} items)",
                Image i => "image" + Load(i, _images++),
                WebView w => "webview " + (w.Source is UrlWebViewSource u ? u.Url : w.Source is HtmlWebViewSource ? "html" : "about:blank"),
                _ => null
            };
            if (line != null)
            {
                text.Append('\n').Append(line).Append(Id(e));
                if (e is VisualElement { IsEnabled: false } && (e is Button || e is ImageButton)) text.Append(" (disabled)");
                return;
            }
            if (e is ListView list)
            {
                Print(list.HeaderElement, text);
                int index = 0;
                foreach ((int group, int row, Cell cell) in Cells(list))
                {
                    text.Append(row < 0 ? $"\nlabel {Q(CellText(cell))}" : $"\nitem {index++}: {CellText(cell)}");
                }
                Print(list.FooterElement, text);
                return;
            }
            foreach (Element child in ((IElementController)e).LogicalChildren) Print(child, text);
        }

        static string Load(Image image, int index)
        {
            // A stream image is copied once to a file under the data folder and logged rather than
            // decoded and drawn; other sources print as a bare image line.
            if (image.Source is not StreamImageSource source || _loaded.TryGetValue(source, out string path)) return "";
            _loaded.Add(source, path = Path.Combine(Directory.CreateDirectory(Path.Combine(DeviceHost.DataDir, "images")).FullName, $"{_page}_{index}.png"));
            try
            {
                using Stream stream = source.Stream(CancellationToken.None).Result;
                using (FileStream file = File.Create(path)) stream.CopyTo(file);
                byte[] head = File.ReadAllBytes(path).Take(4).ToArray();
                DeviceHost.Log("ImageView", $"{_page} image {index}: {new FileInfo(path).Length} bytes{(head.SequenceEqual(new byte[] { 137, 80, 78, 71 }) ? " png" : "")} {path}");
            }
            catch (Exception e)
            {
                DeviceHost.Log("ImageView", "could not load image: " + (e.InnerException ?? e).Message);
            }
            return "";
        }

        static string Q(string s) => "\"" + s?.Replace("\r", "").Replace("\n", " ") + "\"";

        static string Id(Element e) => string.IsNullOrEmpty(e.AutomationId) ? "" : $" [#{e.AutomationId}]";

        static string LabelText(Label l) => l.Text ?? l.FormattedText?.ToString();

        static IEnumerable<(int Group, int Row, Cell Cell)> Cells(ListView list)
        {
            ITemplatedItemsList<Cell> items = ((ITemplatedItemsView<Cell>)list).TemplatedItems;
            for (int i = 0; i < items.Count; i++)
            {
                if (!list.IsGroupingEnabled)
                {
                    yield return (0, i, items[i]);
                    continue;
                }
                var group = items.GetGroup(i);
                yield return (i, -1, group.HeaderContent);
                for (int j = 0; j < group.Count; j++) yield return (i, j, group[j]);
            }
        }

        static string CellText(Cell cell) => cell switch
        {
            ViewCell v => string.Join(" | ", Elements(v.View).OfType<Label>().Select(LabelText).Where(t => !string.IsNullOrEmpty(t))),
            TextCell t => string.IsNullOrEmpty(t.Detail) ? t.Text : t.Text + " | " + t.Detail,
            _ => ""
        };

        static IEnumerable<Element> Elements(Element e)
        {
            if (e == null || e is VisualElement { IsVisible: false }) yield break;
            yield return e;
            IEnumerable<Element> children = e switch
            {
                ListView l => new[] { l.HeaderElement }.Concat(Cells(l).Select(c => c.Cell)).Append(l.FooterElement),
                ViewCell c => new[] { c.View },
                _ => ((IElementController)e).LogicalChildren
            };
            foreach (Element child in children.ToList())
            {
                foreach (Element d in Elements(child)) yield return d;
            }
        }

        static IEnumerable<ToolbarItem> Toolbar(Page page)
        {
            for (Element e = page; e is Page p; e = e.Parent)
            {
                foreach (ToolbarItem item in p.ToolbarItems) yield return item;
            }
        }

        static IEnumerable<T> Find<T>(Func<T, bool> match) where T : Element
        {
            Page page = Top(Current);
            return Toolbar(page).Concat(Elements(page)).OfType<T>().Where(e => match == null || match(e));
        }

        static bool Same(string a, string b) => string.Equals(a?.Trim(), b?.Trim(), StringComparison.OrdinalIgnoreCase);

        static bool Matches(Element e, string key) => Same(e.AutomationId, key) || Same(e switch
        {
            Label l => LabelText(l),
            Button b => b.Text,
            MenuItem m => m.Text,
            InputView i => i.Placeholder,
            Picker p => p.Title,
            _ => null
        }, key);

        static void Split<T>(string arg, Func<T, bool> kind, Action<T, string> act, bool byIndex = false) where T : Element
        {
            // A view with neither id nor text is named by its place among its kind: "toggle 0".
            if (byIndex && int.TryParse(arg, out int index))
            {
                act(Find<T>(kind).ElementAt(index), "");
                return;
            }
            string[] words = arg.Split(' ');
            for (int n = words.Length; n > 0; n--)
            {
                string key = string.Join(" ", words.Take(n));
                T target = Find<T>(e => (kind == null || kind(e)) && Matches(e, key)).FirstOrDefault();
                if (target == null) continue;
                act(target, string.Join(" ", words.Skip(n)));
                return;
            }
            throw new InvalidOperationException("not on screen: " + arg);
        }

        static void Type(InputView input, string text)
        {
            input.Text = "";
            foreach (char c in text)
            {
                if (input.Text.Length < input.MaxLength) input.Text += c;
            }
        }

        static void Toggle(VisualElement e)
        {
            if (e is Switch s) s.IsToggled = !s.IsToggled;
            else ((CheckBox)e).IsChecked = !((CheckBox)e).IsChecked;
        }

        static void Tap(string arg)
        {
            // A button with neither id nor text is named by its place among the buttons: "tap 1".
            List<Element> matches = int.TryParse(arg, out int place)
                ? Find<Element>(e => e is Button || e is ImageButton || e is MenuItem).Skip(place).Take(1).ToList()
                : Find<Element>(e => Matches(e, arg)).ToList();
            string[] words = arg.Split(' ');
            if (matches.Count == 0 && words.Length > 1 && int.TryParse(words.Last(), out int nth))
            {
                matches = Find<Element>(e => Matches(e, string.Join(" ", words.SkipLast(1)))).Skip(nth).ToList();
            }
            for (Element e = matches.FirstOrDefault() ?? throw new InvalidOperationException("not on screen: " + arg); e != null; e = e.Parent)
            {
                if (e is VisualElement { IsEnabled: false } || e is MenuItem { IsEnabled: false }) throw new InvalidOperationException("disabled: " + arg);
                switch (e)
                {
                    case Button b: b.SendClicked(); return;
                    case ImageButton i: i.SendClicked(); return;
                    case MenuItem m: ((IMenuItemController)m).Activate(); return;
                    case Switch or CheckBox: Toggle((VisualElement)e); return;
                    case View v when v.GestureRecognizers.OfType<TapGestureRecognizer>().Any():
                        foreach (TapGestureRecognizer tap in v.GestureRecognizers.OfType<TapGestureRecognizer>().ToList()) tap.SendTapped(v);
                        return;
                    case Cell c when c.Parent is ListView list:
                        (int group, int row, Cell cell) = Cells(list).First(x => x.Cell == c);
                        if (row >= 0) list.NotifyRowTapped(group, row, cell);
                        return;
                }
            }
            throw new InvalidOperationException("nothing to tap: " + arg);
        }

        static void Select(string arg)
        {
            List<ListView> lists = Find<ListView>(null).ToList();
            string[] words = arg.Split(' ', 2);
            ListView list = words.Length == 2 ? lists.FirstOrDefault(l => Same(l.AutomationId, words[0])) ?? (int.TryParse(words[0], out int n) && n < lists.Count ? lists[n] : null) : null;
            string item = list == null ? arg : words[1];
            list ??= lists.FirstOrDefault() ?? throw new InvalidOperationException("no list on screen");
            var rows = Cells(list).Where(c => c.Row >= 0).ToList();
            var row = int.TryParse(item, out int index) && index < rows.Count ? rows[index]
                : rows.FirstOrDefault(r => CellText(r.Cell).Split(" | ").Any(t => Same(t, item)) || Same(CellText(r.Cell), item));
            if (row.Cell == null) throw new InvalidOperationException("no item " + item);
            list.NotifyRowTapped(row.Group, row.Row, row.Cell);
        }
    }
}

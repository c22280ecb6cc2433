// Stand-in for the phone's home screen (the launcher), which cannot be had here. It does the host's
// part and no more: starts the app's [Activity(MainLauncher = true)] class through its lifecycle,
// lets the services it starts run on the main thread, and shows the top page as text with its views
// numbered. Typed commands act as fingers: tap N, type N text, toggle N, menu, back, quit; home and
// open send the app to the background and bring it back, as the home key and the icon do. Forms'
// DisplayAlert/DisplayActionSheet/DisplayPromptAsync and the dialogs stand-in read their answers
// from the same console. No drawing, no layout.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using Android.App;
using Headless;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace ALDEFEN.Launcher
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            var input = new ConsoleLines(Console.In);
            Console.SetIn(input);
            var launcher = new HomeScreen(Console.Out, input);
            try
            {
                launcher.Start(HomeScreen.FindMainActivity());
                return launcher.Run();
            }
            catch (Exception e)
            {
                Console.WriteLine("[crash] " + e);
                return 1;
            }
        }
    }

    /// <summary>The typed lines. Dialogs waiting for an answer take a line before the launcher does.</summary>
    public class ConsoleLines : TextReader
    {
        readonly object gate = new object();
        readonly Queue<string> lines = new Queue<string>();
        bool ended;
        int waiting;

        public ConsoleLines(TextReader source)
        {
            new Thread(() =>
            {
                string line;
                while ((line = source.ReadLine()) != null)
                    lock (gate) { lines.Enqueue(line); Monitor.PulseAll(gate); }
                lock (gate) { ended = true; Monitor.PulseAll(gate); }
            }) { IsBackground = true, Name = "stdin" }.Start();
        }

        /// <summary>A dialog's answer: the next line, waited for; null at the end of input.</summary>
        public override string ReadLine()
        {
            lock (gate)
            {
                waiting++;
                try
                {
                    while (lines.Count == 0 && !ended) Monitor.Wait(gate);
                    return lines.Count > 0 ? Echo(lines.Dequeue(), "") : null;
                }
                finally { waiting--; }
            }
        }

        /// <summary>A command line if one comes within ms and no dialog waits; false if none. Null at the end of input.</summary>
        public bool TryReadCommand(int ms, out string line)
        {
            lock (gate)
            {
                if (waiting == 0 && lines.Count == 0 && !ended) Monitor.Wait(gate, ms);
                line = null;
                if (waiting > 0) return false;
                if (lines.Count > 0) { line = Echo(lines.Dequeue(), "> "); return true; }
                return ended;
            }
        }

        /// <summary>Typed lines are seen on a terminal; lines from a file or pipe are written out so the transcript reads alike.</summary>
        static string Echo(string line, string prompt)
        {
            if (Console.IsInputRedirected) Console.WriteLine(prompt + line);
            return line;
        }
    }

    public class HomeScreen
    {
        /// <summary>How long the main thread must stay idle before the screen counts as settled.</summary>
        public int QuietMs { get; set; } = Console.IsInputRedirected ? 1000 : 200;

        readonly TextWriter output;
        readonly ConsoleLines input;
        readonly List<Page> shown = new List<Page>();
        List<Shown> views = new List<Shown>();
        Activity activity;
        string lastScreen;
        DateTime? busySince;
        bool away;

        public HomeScreen(TextWriter output, ConsoleLines input = null)
        {
            this.output = output;
            this.input = input;
        }

        /// <summary>The view with its number on the screen, its line and what a finger can do with it.</summary>
        public class Shown
        {
            public Element Element;
            public string Text;
            public Action Tap;
            public Action<string> Type;
            public Action Toggle;
        }

        public IReadOnlyList<Shown> Views => views;

        /// <summary>The class that the launcher icon starts, found in the loaded and the program folder's assemblies.</summary>
        public static Type FindMainActivity()
        {
            foreach (var dll in Directory.GetFiles(AppContext.BaseDirectory, "*.dll"))
            {
                try { Assembly.LoadFrom(dll); } catch (BadImageFormatException) { }
            }
            foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] types;
                try { types = assembly.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }
                var main = types.FirstOrDefault(t => typeof(Activity).IsAssignableFrom(t) && t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);
                if (main != null) return main;
            }
            throw new InvalidOperationException("No activity has MainLauncher = true");
        }

        /// <summary>Creates and resumes the activity, as the system does when the icon is tapped, and waits until it settles.</summary>
        public Activity Start(Type activityType)
        {
            MainThread.Attach();
            Phone.StartProcess();
            MessagingCenter.Subscribe<Page, AlertArguments>(this, Page.AlertSignalName, (page, a) => Alert(a));
            MessagingCenter.Subscribe<Page, ActionSheetArguments>(this, Page.ActionSheetSignalName, (page, a) => ActionSheet(a));
            MessagingCenter.Subscribe<Page, PromptArguments>(this, Page.PromptSignalName, (page, a) => Prompt(a));
            Phone.ActivityStarted += intent =>
                output.WriteLine($"[other app] {(intent.Target ?? intent).Action} {(intent.Target ?? intent).Data} ({(intent.Target ?? intent).MimeType}){(intent.Title == null ? "" : " chosen for: " + intent.Title)}");
            activity = (Activity)Activator.CreateInstance(activityType);
            activity.PerformCreate(null);
            activity.PerformResume();
            Settle();
            return activity;
        }

        /// <summary>Runs main-thread work until it stays idle, telling pages that come into or go out of sight.</summary>
        public void Settle()
        {
            do MainThread.Pump(QuietMs); while (SyncAppearing());
        }

        /// <summary>Reads commands until quit, the end of input, or the app closing; prints the screen whenever it changes.</summary>
        public int Run()
        {
            while (true)
            {
                if (MainThread.Pump(QuietMs) > 0 || SyncAppearing()) continue;
                if (activity.IsFinishing) { output.WriteLine("[home screen] the app has closed"); return 0; }
                var screen = Render();
                if (screen != lastScreen) output.Write(lastScreen = screen);
                // Commands from a file wait while the page shows it is busy (at most a minute).
                if (Console.IsInputRedirected && screen.Contains("(busy)") && (busySince ??= DateTime.Now) > DateTime.Now.AddMinutes(-1)) continue;
                busySince = null;
                if (!input.TryReadCommand(100, out var line)) continue;
                if (line == null || line.Trim() == "quit") return 0;
                var reply = Do(line);
                if (reply != null) output.WriteLine(reply);
            }
        }

        /// <summary>Acts on one command; returns a message for the user, or null.</summary>
        public string Do(string line)
        {
            var parts = line.Trim().Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length == 0) return null;
            Render();
            Shown view = null;
            if (parts.Length > 1 && int.TryParse(parts[1], out var n) && n >= 1 && n <= views.Count) view = views[n - 1];
            switch (parts[0])
            {
                case "home": case "open": Away(parts[0] == "home"); break;
                case var _ when away: return "the app is in the background; open brings it back";
                case "tap" when view?.Tap != null: view.Tap(); break;
                case "type" when view?.Type != null: view.Type(parts.Length > 2 ? parts[2] : string.Empty); break;
                case "toggle" when view?.Toggle != null: view.Toggle(); break;
                case "menu":
                    var flyout = RootPages().OfType<MasterDetailPage>().FirstOrDefault();
                    if (flyout == null) return "no menu on this page";
                    flyout.IsPresented = true;
                    break;
                case "back": Back(); break;
                case "files": return FilesApp.Do(line);
                case "tap": case "type": case "toggle": return "no such view for " + parts[0];
                default: return "commands: tap N, type N text, toggle N, menu, back, home, open, quit";
            }
            return null;
        }

        /// <summary>The home key sends the app to the background (paused, stopped); the icon brings it back (restarted, resumed).</summary>
        void Away(bool home)
        {
            if (away == home) return;
            away = home;
            if (home) { activity.PerformPause(); activity.PerformStop(); }
            else { activity.PerformRestart(); activity.PerformResume(); }
        }

        /// <summary>The hardware back key: the menu closes, else the top page handles it, else a modal page closes, else the app.</summary>
        void Back()
        {
            var flyout = RootPages().OfType<MasterDetailPage>().FirstOrDefault();
            if (flyout != null && flyout.IsPresented) { flyout.IsPresented = false; return; }
            var app = Phone.Application;
            var modals = app.MainPage.Navigation.ModalStack;
            var top = modals.Count > 0 ? modals[modals.Count - 1] : app.MainPage;
            if (top.SendBackButtonPressed()) return;
            if (modals.Count > 0) app.MainPage.Navigation.PopModalAsync();
            else activity.Finish();
        }

        /// <summary>The pages in sight, outermost first: the top modal page (else the main page) and what it contains.</summary>
        List<Page> RootPages()
        {
            var pages = new List<Page>();
            var app = Phone.Application;
            if (app?.MainPage == null) return pages;
            var modals = app.MainPage.Navigation.ModalStack;
            Add(pages, modals.Count > 0 ? modals[modals.Count - 1] : app.MainPage);
            return pages;
        }

        static void Add(List<Page> pages, Page page)
        {
            if (page == null) return;
            pages.Add(page);
            if (page is MasterDetailPage flyout)
            {
                if (flyout.IsPresented) Add(pages, flyout.Master);
                Add(pages, flyout.Detail);
            }
            else if (page is IPageContainer<Page> container) Add(pages, container.CurrentPage);
        }

        /// <summary>The page the screen shows: the menu while it is open, else the innermost page.</summary>
        public Page TopPage
        {
            get
            {
                var pages = RootPages();
                var flyout = pages.OfType<MasterDetailPage>().FirstOrDefault();
                if (flyout != null && flyout.IsPresented) return flyout.Master;
                return pages.LastOrDefault(p => !(p is MasterDetailPage) && !(p is IPageContainer<Page>)) ?? pages.LastOrDefault();
            }
        }

        /// <summary>What the platform does: pages leaving sight disappear, pages coming into sight appear. True if any changed.</summary>
        bool SyncAppearing()
        {
            var now = RootPages();
            // The drawer's page stays attached with its flyout, open or closed, under a modal too.
            if (Phone.Application?.MainPage is MasterDetailPage drawer && drawer.Master != null && !now.Contains(drawer.Master)) now.Add(drawer.Master);
            var gone = shown.Where(p => !now.Contains(p)).ToList();
            var come = now.Where(p => !shown.Contains(p)).ToList();
            shown.Clear();
            shown.AddRange(now);
            foreach (var page in gone) page.SendDisappearing();
            foreach (var page in come)
            {
                // As a renderer does: the page is on the platform, so its queued alerts and sheets go out.
                page.IsPlatformEnabled = true;
                page.SendAppearing();
            }
            return gone.Count + come.Count > 0;
        }

        /// <summary>The screen as text: the page's title, then its views numbered.</summary>
        public string Render()
        {
            views = new List<Shown>();
            if (away) return "== (home screen) ==\n";
            var page = TopPage;
            if (page == null) return "== (no page) ==\n";
            var text = new List<string> { $"== {page.Title} ({page.GetType().Name}) ==" };
            if (page.IsBusy) text.Add("   (busy)");
            Walk(page is ContentPage content ? content.Content : null, text);
            var menuOpen = RootPages().OfType<MasterDetailPage>().Any(f => f.IsPresented);
            foreach (var p in menuOpen ? new List<Page> { page } : RootPages())
                foreach (var item in p.ToolbarItems)
                    Number(text, item, $"[toolbar] {item.Text}{(item.IsEnabled ? "" : " (disabled)")}", tap: () => ((IMenuItemController)item).Activate());
            return string.Join("\n", text) + "\n";
        }

        void Number(List<string> text, Element element, string line, Action tap = null, Action<string> type = null, Action toggle = null)
        {
            views.Add(new Shown { Element = element, Text = line, Tap = tap, Type = type, Toggle = toggle });
            text.Add($"{views.Count,3}. {line}");
        }

        static Action TapOf(View view)
        {
            var taps = view.GestureRecognizers.OfType<TapGestureRecognizer>().ToList();
            if (taps.Count == 0) return null;
            return () => taps.ForEach(t => t.SendTapped(view));
        }

        void Walk(Element element, List<string> text)
        {
            if (element == null || element is VisualElement ve && !ve.IsVisible) return;
            var tap = element is View view ? TapOf(view) : null;
            var mark = tap == null ? "" : " (tap)";
            switch (element)
            {
                case Label label:
                    var words = label.FormattedText?.ToString() ?? label.Text;
                    if (string.IsNullOrWhiteSpace(words) && tap == null) return;
                    if (tap == null) { text.Add($"     {words}"); return; }
                    Number(text, label, $"[label] {words}{mark}", tap);
                    return;
                case Entry entry:
                    Number(text, entry, $"[entry] {entry.Placeholder}: \"{(entry.IsPassword ? new string('*', entry.Text?.Length ?? 0) : entry.Text)}\"{Disabled(entry)}", tap, t => TypeInto(entry, t));
                    return;
                case SearchBar search:
                    Number(text, search, $"[search] {search.Placeholder}: \"{search.Text}\"", tap, t => { TypeInto(search, t); search.OnSearchButtonPressed(); });
                    return;
                case Editor editor:
                    Number(text, editor, $"[editor] {editor.Placeholder}: \"{editor.Text}\"{Disabled(editor)}", tap, t => TypeInto(editor, t));
                    return;
                case Button button:
                    Number(text, button, $"[button] {button.Text}{Disabled(button)}", () => { if (button.IsEnabled) button.SendClicked(); });
                    return;
                case ImageButton imageButton:
                    Number(text, imageButton, $"[button] {Describe(imageButton.Source)}{Disabled(imageButton)}", () => { if (imageButton.IsEnabled) imageButton.SendClicked(); });
                    return;
                case Switch toggle:
                    Number(text, toggle, $"[switch] {(toggle.IsToggled ? "on" : "off")}{Disabled(toggle)}", tap, toggle: () => { if (toggle.IsEnabled) toggle.IsToggled = !toggle.IsToggled; });
                    return;
                case CheckBox check:
                    Number(text, check, $"[check] {(check.IsChecked ? "on" : "off")}", tap, toggle: () => check.IsChecked = !check.IsChecked);
                    return;
                case Picker picker:
                    var choices = picker.Items.Select((item, i) => $"{i + 1}:{item}");
                    Number(text, picker, $"[picker] {picker.Title}: \"{picker.SelectedItem ?? (picker.SelectedIndex >= 0 && picker.SelectedIndex < picker.Items.Count ? picker.Items[picker.SelectedIndex] : "")}\" ({string.Join(", ", choices)})", tap,
                        t => picker.SelectedIndex = int.TryParse(t, out var i) ? i - 1 : picker.Items.IndexOf(t));
                    return;
                case DatePicker date:
                    Number(text, date, $"[date] {date.Date:yyyy-MM-dd}", tap, t => date.Date = DateTime.Parse(t));
                    return;
                case ActivityIndicator busy:
                    if (busy.IsRunning) text.Add("     (busy)");
                    return;
                case ProgressBar bar:
                    text.Add($"     [progress] {bar.Progress:P0}");
                    return;
                case Image image when tap != null:
                    Number(text, image, $"[image] {Describe(image.Source)}{mark}", tap);
                    return;
                case ListView list:
                    Rows(list, text);
                    return;
                case TableView table:
                    var model = ((ITableViewController)table).Model;
                    for (int s = 0; s < table.Root.Count; s++)
                    {
                        var section = table.Root[s];
                        if (!string.IsNullOrWhiteSpace(section.Title)) text.Add($"   -- {section.Title}");
                        for (int r = 0; r < section.Count; r++)
                        {
                            int si = s, ri = r;
                            Row(text, section[r], () => model.RowSelected(si, ri));
                        }
                    }
                    return;
            }

            if (tap != null) Number(text, element, $"[tap] {FirstText(element)}", tap);
            var children = element is Layout layout ? layout.Children.Cast<Element>() : ((IElementController)element).LogicalChildren;
            foreach (var child in children.ToList()) Walk(child, text);
        }

        void Rows(ListView list, List<string> text)
        {
            var items = ((ITemplatedItemsView<Cell>)list).TemplatedItems;
            if (list.IsGroupingEnabled)
            {
                for (int g = 0; g < items.Count; g++)
                {
                    var group = items.GetGroup(g);
                    text.Add($"   -- {CellText(group.HeaderContent)}");
                    for (int i = 0; i < group.Count; i++)
                    {
                        int gi = g, ii = i;
                        var cell = group[i];
                        Row(text, cell, () => list.NotifyRowTapped(gi, ii, cell));
                    }
                }
                return;
            }
            for (int i = 0; i < items.Count; i++)
            {
                int ii = i;
                var cell = items[i];
                Row(text, cell, () => list.NotifyRowTapped(ii, cell));
            }
        }

        void Row(List<string> text, Cell cell, Action tap)
        {
            if (!cell.IsEnabled) tap = null;
            switch (cell)
            {
                case SwitchCell switchCell:
                    Number(text, cell, $"[row] {switchCell.Text}: {(switchCell.On ? "on" : "off")}", tap, toggle: () => switchCell.On = !switchCell.On);
                    break;
                case EntryCell entryCell:
                    Number(text, cell, $"[row] {entryCell.Label} {entryCell.Placeholder}: \"{entryCell.Text}\"", tap, t => entryCell.Text = t);
                    break;
                default:
                    Number(text, cell, $"[row] {CellText(cell)}{(cell.IsEnabled ? "" : " (disabled)")}", tap);
                    break;
            }
            foreach (var action in cell.ContextActions)
                Number(text, action, $"      [action] {action.Text}", () => ((IMenuItemController)action).Activate());
            if (cell is ViewCell viewCell) Controls(viewCell.View, text);
        }

        /// <summary>The fingers' targets inside a row (buttons, switches, entries, tappable views); its words are on the row line.</summary>
        void Controls(Element element, List<string> text)
        {
            if (element == null || element is VisualElement ve && !ve.IsVisible) return;
            if (element is Button || element is ImageButton || element is Switch || element is InputView || element is Picker
                || element is View v && v.GestureRecognizers.OfType<TapGestureRecognizer>().Any())
            {
                Walk(element, text);
                return;
            }
            foreach (var child in ((IElementController)element).LogicalChildren.ToList()) Controls(child, text);
        }

        static string CellText(Cell cell)
        {
            switch (cell)
            {
                case TextCell textCell: return string.IsNullOrEmpty(textCell.Detail) ? textCell.Text : $"{textCell.Text} | {textCell.Detail}";
                case ViewCell viewCell: return FirstText(viewCell.View, all: true);
                default: return cell?.ToString() ?? "";
            }
        }

        /// <summary>The words of the visible labels inside, joined by " | " (or only the first).</summary>
        static string FirstText(Element element, bool all = false)
        {
            var words = new List<string>();
            void Collect(Element e)
            {
                if (e == null || e is VisualElement ve && !ve.IsVisible) return;
                if (e is Label label && !string.IsNullOrWhiteSpace(label.FormattedText?.ToString() ?? label.Text)) words.Add(label.FormattedText?.ToString() ?? label.Text);
                else if (e is Button button) words.Add(button.Text);
                foreach (var child in ((IElementController)e).LogicalChildren) Collect(child);
            }
            Collect(element);
            if (words.Count == 0) return element is Image image ? Describe(image.Source) : element?.StyleId ?? element?.GetType().Name;
            return all ? string.Join(" | ", words) : words[0];
        }

        static string Describe(ImageSource source) =>
            source is FileImageSource file ? file.File : source is UriImageSource uri ? uri.Uri?.ToString() : source == null ? "" : "image";

        static string Disabled(VisualElement element) => element.IsEnabled ? "" : " (disabled)";

        /// <summary>As a finger does: the field gets the focus, the text is typed, and the focus moves on.</summary>
        static void TypeInto(InputView input, string text)
        {
            var controller = (IElementController)input;
            controller.SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, true);
            input.Text = text;
            controller.SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, false);
            (input as Entry)?.SendCompleted();
        }

        void Alert(AlertArguments a)
        {
            output.WriteLine($"[alert] {a.Title}: {a.Message}");
            if (a.Cancel == null) { output.WriteLine($"  1. {a.Accept}"); Answer(); a.SetResult(true); return; }
            var chosen = Choose(a.Accept == null ? new[] { a.Cancel } : new[] { a.Accept, a.Cancel });
            a.SetResult(a.Accept != null && chosen == 0);
        }

        void ActionSheet(ActionSheetArguments a)
        {
            output.WriteLine($"[choose] {a.Title}");
            var choices = (a.Buttons ?? Enumerable.Empty<string>()).Concat(new[] { a.Destruction, a.Cancel }).Where(c => c != null).ToList();
            var chosen = Choose(choices);
            a.SetResult(chosen >= 0 ? choices[chosen] : a.Cancel);
        }

        void Prompt(PromptArguments a)
        {
            output.WriteLine($"[prompt] {a.Title}: {a.Message} ({a.Placeholder}; {a.Accept} with a line, {a.Cancel} with an empty one)");
            var line = Answer();
            a.SetResult(string.IsNullOrEmpty(line) ? null : line);
        }

        /// <summary>Prints the numbered choices and reads one, by number or by its words; -1 if none matches.</summary>
        int Choose(IList<string> choices)
        {
            for (int i = 0; i < choices.Count; i++) output.WriteLine($"  {i + 1}. {choices[i]}");
            var line = Answer()?.Trim();
            if (int.TryParse(line, out var n) && n >= 1 && n <= choices.Count) return n - 1;
            return choices.ToList().FindIndex(c => string.Equals(c, line, StringComparison.OrdinalIgnoreCase));
        }

        string Answer()
        {
            output.Write("> ");
            output.Flush();
            return Console.In.ReadLine();
        }
    }
}

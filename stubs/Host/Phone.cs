// Stand-in for the phone (the Android head, miviZo.Droid, needs a workload these machines
// lack): starts miviZo.App on HostPlatform, marks pages platform-enabled as a renderer would, so
// alerts and action sheets reach it on MessagingCenter, prints the screen and takes commands.
// Not a renderer: it lists what a page shows and lets the user act on it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using miviZo.Services;
using Plugin.Segmented.Control;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using ToolkitPopups = Xamarin.CommunityToolkit.Extensions.NavigationExtensions;

namespace miviZo.Host
{
    public class Phone
    {
        private static readonly PropertyInfo IsPlatformEnabled = typeof(VisualElement).GetProperty("IsPlatformEnabled", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        private readonly List<object> dialogs = new List<object>();
        private readonly List<Action> actions = new List<Action>();
        private string lastScreen;

        public Phone()
        {
            Platform = new HostPlatform();
            Device.PlatformServices = Platform;
            Device.SetIdiom(TargetIdiom.Phone);
            DependencyService.Register<ISystemResourcesProvider, SystemResources>();
            DependencyService.Register<INotificationManager, NotificationManager>();
            DependencyService.Register<IAdmobInterstitialAds, InterstitialAds>();
            MessagingCenter.Subscribe<Page, AlertArguments>(this, Page.AlertSignalName, (page, args) => dialogs.Add(args));
            MessagingCenter.Subscribe<Page, ActionSheetArguments>(this, Page.ActionSheetSignalName, (page, args) => dialogs.Add(args));
        }

        public HostPlatform Platform { get; }

        public App App { get; private set; }

        /// <summary>Starts the app anew; the calling thread becomes the main one.</summary>
        public void Start()
        {
            Platform.MainThreadId = Environment.CurrentManagedThreadId;
            SynchronizationContext.SetSynchronizationContext(Platform);
            Platform.Reset();
            dialogs.Clear();
            ToolkitPopups.Popups.Clear();
            while (PopupNavigation.Instance.PopupStack.Count > 0)
                PopupNavigation.Instance.PopAsync();
            App = null;
            Platform.Post(_ => { App = new App(); Enable(App.MainPage); }, null);
        }

        /// <summary>What is on top: an open dialog, a popup, a modal page, else the current page.</summary>
        public object Top =>
            (object)dialogs.FirstOrDefault() ?? (object)ToolkitPopups.Popups.LastOrDefault() ?? PopupNavigation.Instance.PopupStack.LastOrDefault()
            ?? App?.MainPage.Navigation.ModalStack.LastOrDefault() ?? (App?.MainPage as NavigationPage)?.CurrentPage;

        /// <summary>Runs the main thread's queue until the condition holds, for up to the seconds given.</summary>
        public bool RunUntil(Func<bool> condition, double seconds = 20)
        {
            var end = DateTime.UtcNow.AddSeconds(seconds);
            while (!condition())
            {
                if (DateTime.UtcNow > end)
                    return false;
                Platform.RunOne(TimeSpan.FromMilliseconds(20));
            }
            return true;
        }

        /// <summary>The screen as text, with its actions numbered; null when it has not changed.</summary>
        public string ChangedScreen()
        {
            var screen = Render();
            if (screen == lastScreen)
                return null;
            return lastScreen = screen;
        }

        public string Render()
        {
            actions.Clear();
            var text = new StringBuilder();
            switch (Top)
            {
                case AlertArguments alert:
                    text.AppendLine($"== ALERT: {alert.Title}").AppendLine(alert.Message);
                    if (alert.Accept != null)
                        AddAction(text, alert.Accept, () => Answer(alert.Accept));
                    AddAction(text, alert.Cancel, () => Answer(alert.Cancel));
                    break;
                case ActionSheetArguments sheet:
                    text.AppendLine($"== ACTION SHEET: {sheet.Title}");
                    foreach (var button in new[] { sheet.Destruction }.Concat(sheet.Buttons).Append(sheet.Cancel).Where(b => b != null))
                        AddAction(text, button, () => Answer(button));
                    break;
                case Popup popup:
                    text.AppendLine("== POPUP");
                    Walk(popup.Content, text, popup);
                    break;
                case Page page:
                    Enable(page);
                    text.AppendLine($"== {(page is PopupPage ? "POPUP " : "")}{page.Title}");
                    foreach (var item in page.ToolbarItems)
                        AddAction(text, $"toolbar: {item.Text ?? "(icon)"}", () => ((IMenuItemController)item).Activate());
                    Walk(page, text, page);
                    break;
            }
            return text.ToString();
        }

        /// <summary>A command as the host reads it: type, tap, segment, back; while a dialog is open, its button.</summary>
        public void Command(string line)
        {
            var words = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
            Render();
            if (dialogs.Count > 0)
            {
                if (int.TryParse(line.Trim(), out var n) && n >= 1 && n <= actions.Count)
                    actions[n - 1]();
                else
                    Answer(line.Trim());
                return;
            }
            switch (words.FirstOrDefault())
            {
                case "type" when words.Length >= 2 && FindEntry(words[1]) is Entry entry:
                    entry.Text = words.Length > 2 ? words[2] : string.Empty;
                    break;
                case "tap" when words.Length == 2 && int.TryParse(words[1], out var n) && n >= 1 && n <= actions.Count:
                    actions[n - 1]();
                    break;
                case "segment" when words.Length == 2 && int.TryParse(words[1], out var s) && Descendants(Top as Element).OfType<SegmentedControl>().FirstOrDefault() is SegmentedControl control:
                    control.SelectedSegment = s;
                    break;
                case "back":
                    Back();
                    break;
                default:
                    Console.WriteLine("commands: type <entry> <text> | tap <n> | segment <n> | back | quit");
                    break;
            }
        }

        private void Answer(string text)
        {
            switch (dialogs.FirstOrDefault())
            {
                case AlertArguments alert when text == alert.Accept || text == alert.Cancel:
                    dialogs.RemoveAt(0);
                    alert.SetResult(text == alert.Accept && alert.Accept != null);
                    break;
                case ActionSheetArguments sheet:
                    dialogs.RemoveAt(0);
                    sheet.SetResult(text);
                    break;
            }
        }

        private void Back()
        {
            if (ToolkitPopups.Popups.LastOrDefault() is Popup popup)
                popup.LightDismiss();
            else if (PopupNavigation.Instance.PopupStack.LastOrDefault() is PopupPage popupPage)
            {
                if (!popupPage.SendBackButtonPressed())
                    PopupNavigation.Instance.PopAsync();
            }
            else
                App.MainPage.SendBackButtonPressed();
        }

        private void Walk(Element element, StringBuilder text, Element root)
        {
            if (element is VisualElement visual && !visual.IsVisible)
                return;
            switch (element)
            {
                case Label label when !string.IsNullOrEmpty(label.Text):
                    text.AppendLine(label.Text);
                    break;
                case Entry entry:
                    text.AppendLine($"entry {NameOf(entry, root)}: \"{entry.Text}\"{(string.IsNullOrEmpty(entry.Text) ? $" ({entry.Placeholder})" : "")}");
                    break;
                case Button button:
                    AddAction(text, button.Text, () => ((IButtonController)button).SendClicked());
                    break;
                case ImageButton imageButton:
                    AddAction(text, $"image {Describe(imageButton.Source)}", () => ((IButtonController)imageButton).SendClicked());
                    break;
                case Image image:
                    text.AppendLine($"image {Describe(image.Source)}");
                    break;
                case ActivityIndicator indicator when indicator.IsRunning:
                    text.AppendLine("...");
                    break;
                case SegmentedControl segmented:
                    text.AppendLine($"segments 0-{segmented.Children.Count - 1}, selected {segmented.SelectedSegment}");
                    break;
                case TableView table:
                    foreach (var section in table.Root)
                    {
                        text.AppendLine($"-- {section.Title}");
                        foreach (var cell in section.OfType<ViewCell>())
                            AddAction(text, string.Join(" ", Descendants(cell.View).OfType<Label>().Select(l => l.Text).Where(t => !string.IsNullOrEmpty(t))), () => ((ITableViewController)table).Model.RowSelected(cell));
                    }
                    break;
            }
            foreach (var child in ((IElementController)element).LogicalChildren)
                Walk(child, text, root);
        }

        private void AddAction(StringBuilder text, string label, Action action)
        {
            actions.Add(action);
            text.AppendLine($"[{actions.Count}] {label}");
        }

        private Entry FindEntry(string name) => Descendants(Top as Element).OfType<Entry>().FirstOrDefault(e => NameOf(e, Top as Element) == name);

        private static IEnumerable<Element> Descendants(Element element)
        {
            if (element is Popup popup)
                element = popup.Content;
            if (element == null)
                yield break;
            yield return element;
            foreach (var child in ((IElementController)element).LogicalChildren.SelectMany(Descendants))
                yield return child;
        }

        /// <summary>An element's x:Name: the field the XAML compiler made for it on its page.</summary>
        private static string NameOf(Element element, Element root) =>
            root?.GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic).FirstOrDefault(f => f.GetValue(root) == element)?.Name ?? "";

        private static string Describe(ImageSource source) => source switch
        {
            FileImageSource file => file.File,
            UriImageSource uri => uri.Uri?.ToString(),
            null => "",
            _ => source.GetType().Name
        };

        /// <summary>
        /// IsPlatformEnabled has no public setter, so reflection sets it as a renderer would. Until
        /// it is set, Page.DisplayAlert holds the alert back instead of sending it on
        /// MessagingCenter.
        /// </summary>
        private static void Enable(Page page)
        {
            if (page != null && !(bool)IsPlatformEnabled.GetValue(page))
                IsPlatformEnabled.SetValue(page, true);
        }
    }

    /// <summary>The phone's notifications: printed when scheduled.</summary>
    public class NotificationManager : INotificationManager
    {
        public void ScheduleNotification(string title, string message, string targa, DateTime notifyTime, int notificationId) =>
            Console.WriteLine($"[notification {notificationId}] at {notifyTime:HH:mm} for {targa}: {title} {message}");
    }

    /// <summary>The interstitial ad: printed, no ad network.</summary>
    public class InterstitialAds : IAdmobInterstitialAds
    {
        public Task Display()
        {
            Console.WriteLine("[ad] interstitial");
            return Task.CompletedTask;
        }
    }
}

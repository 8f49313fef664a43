// Stand-in for the Android device: it runs the main thread, launches the head's MainLauncher
// activity and plays the user's part on what the app shows (typing, tapping, scrolling, the menu,
// back and rotation). Its settings are environment variables: DEVICE_IDIOM (Phone or Tablet),
// DEVICE_OFFLINE (1), DEVICE_ANDROID_VERSION, DEVICE_LOCALE, DEVICE_ALERT_ANSWER (cancel) and
// DEVICE_DATA, the app's data folder.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using Xamarin.CommunityToolkit.Effects;
using Xamarin.Forms;

namespace DeviceHost
{
    /// <summary>
    /// The device's main thread: work posted to it runs in order on one thread.
    /// </summary>
    public sealed class MainThreadLoop : SynchronizationContext
    {
        readonly BlockingCollection<Action> queue = new BlockingCollection<Action>();

        /// <summary>
        /// Work posted after the device stopped is dropped.
        /// </summary>
        public override void Post(SendOrPostCallback d, object state)
        {
            try
            {
                queue.Add(() => d(state));
            }
            catch (InvalidOperationException) when (queue.IsAddingCompleted)
            {
            }
        }

        public override void Send(SendOrPostCallback d, object state)
        {
            if (Current == this)
            {
                d(state);
                return;
            }
            using var done = new ManualResetEventSlim();
            Exception error = null;
            Post(_ =>
            {
                try
                {
                    d(state);
                }
                catch (Exception e)
                {
                    error = e;
                }
                done.Set();
            }, null);
            done.Wait();
            if (error != null)
            {
                throw new InvalidOperationException("Failed on the main thread", error);
            }
        }

        public void Stop() => queue.CompleteAdding();

        /// <summary>
        /// Runs the loop on the calling thread until Stop; an exception that escapes the app's
        /// code ends the loop, as it would end the app.
        /// </summary>
        public void Run()
        {
            SetSynchronizationContext(this);
            foreach (var work in queue.GetConsumingEnumerable())
            {
                work();
            }
        }
    }

    public sealed class AndroidDevice : IDisposable
    {
        readonly MainThreadLoop mainThread = new MainThreadLoop();
        Thread thread;
        object activity;

        AndroidDevice()
        {
            var locale = new CultureInfo(Environment.GetEnvironmentVariable("DEVICE_LOCALE") ?? "en-US");
            CultureInfo.DefaultThreadCurrentCulture = locale;
            CultureInfo.DefaultThreadCurrentUICulture = locale;
            // The app's files go to its documents folder inside the device's data folder.
            var data = Environment.GetEnvironmentVariable("DEVICE_DATA") ?? Path.Combine(Path.GetTempPath(), "screensearch-device");
            Directory.CreateDirectory(Path.Combine(data, "Documents"));
            Environment.SetEnvironmentVariable("HOME", data);
        }

        /// <summary>
        /// Starts the main thread on its own thread and launches the app on it.
        /// </summary>
        public static AndroidDevice Start()
        {
            var device = new AndroidDevice();
            device.thread = new Thread(device.mainThread.Run) { IsBackground = true, Name = "main" };
            device.thread.Start();
            device.Launch();
            return device;
        }

        /// <summary>
        /// Runs the main thread on the calling thread until the device stops, launching the app
        /// first and then running each command read from input.
        /// </summary>
        public static void RunInteractive(TextReader input)
        {
            var device = new AndroidDevice();
            device.mainThread.Post(_ => device.LaunchActivity(), null);
            new Thread(() =>
            {
                string line;
                while ((line = input.ReadLine()) != null && line.Trim() != "quit")
                {
                    try
                    {
                        device.Command(line.Trim());
                    }
                    catch (Exception e)
                    {
                        Console.WriteLine($"[device] {e.GetBaseException().Message}");
                    }
                }
                device.mainThread.Stop();
            }) { IsBackground = true }.Start();
            device.mainThread.Run();
        }

        /// <summary>
        /// Launches the app again, as after the user closed it.
        /// </summary>
        public void Launch() => Run(LaunchActivity);

        void LaunchActivity()
        {
            var activityType = AppDomain.CurrentDomain.Load("ScreenSearchDroid").GetTypes()
                .Single(t => t.GetCustomAttribute<Android.App.ActivityAttribute>()?.MainLauncher == true);
            activity = Activator.CreateInstance(activityType);
            activityType.GetMethod("OnCreate", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(activity, new object[] { null });
        }

        public void Run(Action action) => mainThread.Send(_ => action(), null);

        public T Run<T>(Func<T> func)
        {
            T result = default;
            mainThread.Send(_ => result = func(), null);
            return result;
        }

        /// <summary>
        /// Waits until the condition, checked on the main thread, holds.
        /// </summary>
        public void WaitFor(Func<bool> condition, int seconds = 20)
        {
            var end = DateTime.UtcNow.AddSeconds(seconds);
            while (!Run(condition))
            {
                if (DateTime.UtcNow > end)
                {
                    throw new TimeoutException("The device did not get there in time");
                }
                Thread.Sleep(20);
            }
        }

        public void Dispose() => mainThread.Stop();

        #region What the user sees

        /// <summary>
        /// The page on the screen: the top modal page, else the open menu, else the page the main
        /// page shows.
        /// </summary>
        public Page VisiblePage => Run(() =>
        {
            var main = Application.Current.MainPage;
            return Shown(main.Navigation.ModalStack.LastOrDefault() ?? main);
        });

        static Page Shown(Page page) => page switch
        {
            FlyoutPage flyout => flyout.IsPresented ? flyout.Flyout : Shown(flyout.Detail),
            NavigationPage navigation => Shown(navigation.CurrentPage),
            _ => page,
        };

        /// <summary>
        /// The views on the page that show, depth first; list rows are built from their templates.
        /// </summary>
        public static IEnumerable<Element> Views(Element root)
        {
            if (root is VisualElement visual && !visual.IsVisible)
            {
                yield break;
            }
            yield return root;
            var children = ((IElementController)root).LogicalChildren.AsEnumerable();
            if (root is Page page && NavigationPage.GetTitleView(page) is View titleView)
            {
                children = children.Prepend(titleView);
            }
            if (root is PanCardView.CubeView cube)
            {
                children = children.Concat(cube.Children);
            }
            if (root is ListView list)
            {
                children = children.Concat(Rows(list, true));
            }
            if (root is TableView table)
            {
                children = children.Concat(table.Root.SelectMany(section => section));
            }
            if (root is CollectionView collection && collection.ItemsSource != null)
            {
                children = children.Concat(collection.ItemsSource.Cast<object>().Select(item => Build(collection.ItemTemplate, item, collection)));
            }
            foreach (var child in children.ToList())
            {
                foreach (var view in Views(child))
                {
                    yield return view;
                }
            }
        }

        /// <summary>
        /// A list's rows as the list would build them; a grouped list's with or without the
        /// group headers.
        /// </summary>
        public static IEnumerable<Cell> Rows(ListView list, bool withHeaders = false)
        {
            var items = list.ItemsSource?.Cast<object>() ?? Enumerable.Empty<object>();
            if (!list.IsGroupingEnabled)
            {
                return items.Select(item => (Cell)Build(list.ItemTemplate, item, list)).ToList();
            }
            return items.SelectMany(group =>
            {
                var rows = ((System.Collections.IEnumerable)group).Cast<object>().Select(item => (Cell)Build(list.ItemTemplate, item, list));
                return withHeaders && list.GroupHeaderTemplate != null ? rows.Prepend((Cell)Build(list.GroupHeaderTemplate, group, list)) : rows;
            }).ToList();
        }

        static Element Build(DataTemplate template, object item, Element parent)
        {
            if (template is DataTemplateSelector selector)
            {
                template = selector.SelectTemplate(item, parent);
            }
            var element = (Element)template.CreateContent();
            element.BindingContext = item;
            element.Parent = parent;
            return element;
        }

        /// <summary>
        /// What the user can tap on the page, in order, with what each shows.
        /// </summary>
        public IReadOnlyList<(string Text, Action Tap)> Tappables() => Run(() =>
        {
            var page = VisiblePage;
            var found = new List<(string, Action)>();
            found.AddRange(page.ToolbarItems.Select(t => ($"toolbar {t.Text ?? t.IconImageSource?.ToString()}", (Action)(() => t.Command?.Execute(t.CommandParameter)))));
            foreach (var view in Views(page).OfType<View>().Where(v => !v.InputTransparent))
            {
                var touch = TouchEffect.GetCommand(view);
                if (touch != null && TouchEffect.GetIsAvailable(view))
                {
                    found.Add((Describe(view), () => touch.Execute(TouchEffect.GetCommandParameter(view))));
                }
                foreach (var tap in view.GestureRecognizers.OfType<TapGestureRecognizer>())
                {
                    found.Add((Describe(view), () => tap.SendTapped(view)));
                }
                if (view is Button button)
                {
                    found.Add(($"button {button.Text}", () => button.SendClicked()));
                }
                if (view is ImageButton imageButton)
                {
                    found.Add(($"button {imageButton.Source}", () => ((IButtonController)imageButton).SendClicked()));
                }
            }
            return found;
        });

        static string Describe(View view)
        {
            var texts = Views(view).OfType<Label>().Select(l => l.Text ?? l.FormattedText?.ToString()).Where(t => !string.IsNullOrWhiteSpace(t)).Take(3);
            return $"{view.GetType().Name} {string.Join(" | ", texts)}";
        }

        /// <summary>
        /// The texts on the page, in order.
        /// </summary>
        public IReadOnlyList<string> Texts() => Run(() => Views(VisiblePage).OfType<VisualElement>().Select(v => v switch
        {
            Label label => label.Text ?? label.FormattedText?.ToString(),
            SearchBar bar => $"[{bar.Text ?? bar.Placeholder}]",
            Button button => $"<{button.Text}>",
            Xamarin.CommunityToolkit.UI.Views.TabView tabs => string.Join(" | ", tabs.TabItems.Select(t => t.Text)),
            Picker picker => $"({(picker.SelectedIndex >= 0 ? picker.Items[picker.SelectedIndex] : picker.Title)})",
            _ => null,
        }).Where(t => !string.IsNullOrWhiteSpace(t)).ToList());

        #endregion

        #region What the user does

        /// <summary>
        /// Does what the user does, then leaves the screen a moment to follow, as a user would.
        /// </summary>
        public void Act(Action action)
        {
            Run(action);
            Thread.Sleep(100);
        }

        /// <summary>
        /// Types into the page's first search bar, as a user replacing its text.
        /// </summary>
        public void Type(string text) => Act(() =>
        {
            var bar = Views(VisiblePage).OfType<SearchBar>().First();
            bar.Focus();
            ((IVisualElementController)bar).SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, true);
            bar.Text = text;
        });

        public void PressSearch() => Act(() => ((ISearchBarController)Views(VisiblePage).OfType<SearchBar>().First()).OnSearchButtonPressed());

        /// <summary>
        /// Scrolls every list on the page to its end: each row appears in turn.
        /// </summary>
        public void Scroll() => Act(() =>
        {
            foreach (var list in Views(VisiblePage).OfType<ListView>().ToList())
            {
                foreach (var row in Rows(list))
                {
                    list.SendCellAppearing(row);
                }
            }
            foreach (var collection in Views(VisiblePage).OfType<CollectionView>().ToList())
            {
                collection.SendRemainingItemsThresholdReached();
            }
        });

        /// <summary>
        /// Moves the page's tab view or carousel to a panel.
        /// </summary>
        public void Swipe(int index) => Act(() =>
        {
            var target = Views(VisiblePage).FirstOrDefault(v => v is Xamarin.CommunityToolkit.UI.Views.TabView || v is PanCardView.CubeView);
            switch (target)
            {
                case Xamarin.CommunityToolkit.UI.Views.TabView tabs:
                    tabs.SelectTab(tabs.TabItems[index]);
                    break;
                case PanCardView.CubeView cube:
                    cube.SelectedIndex = index;
                    break;
            }
        });

        /// <summary>
        /// Chooses an entry, by its text, in the page's picker that offers it.
        /// </summary>
        public void Pick(string text) => Act(() =>
        {
            var picker = Views(VisiblePage).OfType<Picker>().First(p => p.Items.Contains(text));
            picker.SelectedIndex = picker.Items.IndexOf(text);
        });

        public void ToggleMenu() => Act(() => ((FlyoutPage)Application.Current.MainPage).IsPresented = !((FlyoutPage)Application.Current.MainPage).IsPresented);

        public void Back() => Act(() => Application.Current.MainPage.SendBackButtonPressed());

        public void Rotate() => Act(() => Xamarin.Essentials.DeviceDisplay.OnMainDisplayInfoChanged(new Xamarin.Essentials.DisplayInfo(2340, 1080, 3, Xamarin.Essentials.DisplayOrientation.Landscape)));

        /// <summary>
        /// One input line: show, taps, tap N, type TEXT, search, scroll, swipe N, pick TEXT, menu,
        /// back, rotate or wait MS.
        /// </summary>
        void Command(string line)
        {
            var parts = line.Split(' ', 2);
            var argument = parts.Length > 1 ? parts[1] : "";
            switch (parts[0])
            {
                case "show":
                    Texts().ToList().ForEach(t => Console.WriteLine($"  {t}"));
                    break;
                case "taps":
                    Tappables().Select((t, i) => $"  {i}: {t.Text}").ToList().ForEach(Console.WriteLine);
                    break;
                case "tap":
                    Act(Tappables()[int.Parse(argument)].Tap);
                    break;
                case "type":
                    Type(argument);
                    break;
                case "search":
                    PressSearch();
                    break;
                case "scroll":
                    Scroll();
                    break;
                case "swipe":
                    Swipe(int.Parse(argument));
                    break;
                case "pick":
                    Pick(argument);
                    break;
                case "menu":
                    ToggleMenu();
                    break;
                case "back":
                    Back();
                    break;
                case "rotate":
                    Rotate();
                    break;
                case "wait":
                    Thread.Sleep(int.Parse(argument));
                    break;
                case "":
                    break;
                default:
                    Console.WriteLine("[device] commands: show, taps, tap N, type TEXT, search, scroll, swipe N, pick TEXT, menu, back, rotate, wait MS, quit");
                    break;
            }
        }

        #endregion
    }
}

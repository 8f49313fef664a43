// Stand-in for FreshMvvm: page models, their pages found by name, and the navigation containers
// that push and pop them.
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace FreshMvvm
{
    public abstract class FreshBasePageModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public Page CurrentPage { get; set; }

        public IPageModelCoreMethods CoreMethods { get; set; }

        public virtual void Init(object initData)
        {
        }

        /// <summary>
        /// Nothing in this stub ever calls ReverseInit. In FreshMvvm, popping a page model with
        /// data hands that data to the previous page model's ReverseInit.
        /// </summary>
        public virtual void ReverseInit(object returnedData)
        {
        }

        protected virtual void ViewIsAppearing(object sender, EventArgs e)
        {
        }

        protected virtual void ViewIsDisappearing(object sender, EventArgs e)
        {
        }

        protected void RaisePropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        internal void WireEvents(Page page)
        {
            page.Appearing += (s, e) => ViewIsAppearing(s, e);
            page.Disappearing += (s, e) => ViewIsDisappearing(s, e);
        }
    }

    public static class FreshPageModelResolver
    {
        public static Page ResolvePageModel<T>(object initData = null) where T : FreshBasePageModel
        {
            return ResolvePageModel(typeof(T), initData);
        }

        /// <summary>
        /// ScreenSearch.ViewModels.XViewModel gets the page ScreenSearch.Pages.XPage.
        /// </summary>
        public static Page ResolvePageModel(Type pageModelType, object initData)
        {
            var pageModel = (FreshBasePageModel)FreshIOC.Container.Resolve(pageModelType);
            var pageName = pageModelType.FullName.Replace("ViewModel", "Page");
            var pageType = pageModelType.Assembly.GetType(pageName) ?? throw new InvalidOperationException($"No page {pageName} for {pageModelType.Name}");
            var page = (Page)Activator.CreateInstance(pageType);
            page.BindingContext = pageModel;
            pageModel.WireEvents(page);
            pageModel.CurrentPage = page;
            pageModel.CoreMethods = new PageModelCoreMethods(page);
            pageModel.Init(initData);
            return page;
        }
    }

    public interface IPageModelCoreMethods
    {
        Task PushPageModel<T>(object data, bool modal = false, bool animate = true) where T : FreshBasePageModel;

        Task PopPageModel(bool modal = false, bool animate = true);

        Task PopToRoot(bool animate);

        Task DisplayAlert(string title, string message, string cancel);

        void SwitchOutRootNavigation(string navigationServiceName);
    }

    /// <summary>
    /// Navigation on behalf of one page, through the container that holds it.
    /// </summary>
    public class PageModelCoreMethods : IPageModelCoreMethods
    {
        readonly Page currentPage;

        public PageModelCoreMethods(Page currentPage)
        {
            this.currentPage = currentPage;
        }

        public Task PushPageModel<T>(object data, bool modal = false, bool animate = true) where T : FreshBasePageModel
        {
            var page = FreshPageModelResolver.ResolvePageModel<T>(data);
            if (!modal)
            {
                // The pushed page navigates through the same container, even once popped.
                ((PageModelCoreMethods)((FreshBasePageModel)page.BindingContext).CoreMethods).navigationService = NavigationService;
            }
            return NavigationService.PushPage(page, modal, animate);
        }

        public Task PopPageModel(bool modal = false, bool animate = true)
        {
            return NavigationService.PopPage(modal, animate);
        }

        public Task PopToRoot(bool animate)
        {
            return NavigationService.PopToRoot(animate);
        }

        public Task DisplayAlert(string title, string message, string cancel)
        {
            return currentPage.DisplayAlert(title, message, cancel);
        }

        public void SwitchOutRootNavigation(string navigationServiceName)
        {
            var service = FreshIOC.Container.Resolve<IFreshNavigationService>(navigationServiceName);
            Application.Current.MainPage = (Page)service;
        }

        IFreshNavigationService navigationService;

        /// <summary>
        /// The container the page was pushed on, else the nearest container above the page.
        /// </summary>
        IFreshNavigationService NavigationService
        {
            get
            {
                if (navigationService != null)
                {
                    return navigationService;
                }
                Element element = currentPage;
                while (element != null && !(element is IFreshNavigationService))
                {
                    element = element.Parent;
                }
                return (IFreshNavigationService)element ?? throw new InvalidOperationException($"{currentPage.GetType().Name} is in no navigation container");
            }
        }
    }

    public interface IFreshNavigationService
    {
        Task PushPage(Page page, bool modal, bool animate);

        Task PopPage(bool modal, bool animate);

        Task PopToRoot(bool animate);
    }

    /// <summary>
    /// Modal pages go on the application's modal stack, each in its own container so that it
    /// shows its toolbar.
    /// </summary>
    static class ModalNavigation
    {
        public static Task Push(Page page, bool animate) => Application.Current.MainPage.Navigation.PushModalAsync(new FreshNavigationContainer(page, page.GetType().Name), animate);

        public static Task Pop(bool animate) => Application.Current.MainPage.Navigation.PopModalAsync(animate);
    }

    public class FreshNavigationContainer : NavigationPage, IFreshNavigationService
    {
        /// <summary>
        /// This constructor only stores the name. FreshMvvm's container also registers itself in
        /// FreshIOC as an IFreshNavigationService under that name, so that SwitchOutRootNavigation
        /// can find it. Here, that lookup throws unless something else registers the container.
        /// </summary>
        public FreshNavigationContainer(Page page, string navigationServiceName) : base(page)
        {
            NavigationServiceName = navigationServiceName;
        }

        public string NavigationServiceName { get; }

        public Task PushPage(Page page, bool modal, bool animate) => modal ? ModalNavigation.Push(page, animate) : PushAsync(page, animate);

        public Task PopPage(bool modal, bool animate) => modal ? ModalNavigation.Pop(animate) : PopAsync(animate);

        public Task PopToRoot(bool animate) => PopToRootAsync(animate);
    }

    public class FreshMasterDetailNavigationContainer : FlyoutPage, IFreshNavigationService
    {
        public Page Master
        {
            get { return Flyout; }
            set { Flyout = value; }
        }

        NavigationPage DetailNavigation => (NavigationPage)Detail;

        public Task PushPage(Page page, bool modal, bool animate) => modal ? ModalNavigation.Push(page, animate) : DetailNavigation.PushAsync(page, animate);

        public Task PopPage(bool modal, bool animate) => modal ? ModalNavigation.Pop(animate) : DetailNavigation.PopAsync(animate);

        public Task PopToRoot(bool animate) => DetailNavigation.PopToRootAsync(animate);
    }

    public class FreshBaseContentPage : ContentPage
    {
    }
}

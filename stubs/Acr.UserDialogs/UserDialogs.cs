// Stand-in for Acr.UserDialogs: alerts and confirms go through the current page, so the device
// shows and answers them; toasts and the loading indicator are written to the device's output.
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Acr.UserDialogs
{
    public enum ToastPosition
    {
        Bottom,
        Top,
    }

    public class ToastConfig
    {
        public ToastConfig(string message)
        {
            Message = message;
        }

        public string Message { get; }

        public ToastPosition Position { get; set; }

        public System.Drawing.Color? BackgroundColor { get; set; }

        public System.Drawing.Color? MessageTextColor { get; set; }
    }

    public interface IUserDialogs
    {
        void Alert(string message, string title = null, string okText = null);

        Task<bool> ConfirmAsync(string message, string title = null, string okText = null, string cancelText = null);

        void Toast(ToastConfig config);

        void ShowLoading(string title = null);

        void HideLoading();
    }

    public static class UserDialogs
    {
        public static IUserDialogs Instance { get; } = new DeviceDialogs();

        class DeviceDialogs : IUserDialogs
        {
            public void Alert(string message, string title = null, string okText = null)
            {
                Device.BeginInvokeOnMainThread(() => Application.Current.MainPage.DisplayAlert(title, message, okText ?? "Ok"));
            }

            public Task<bool> ConfirmAsync(string message, string title = null, string okText = null, string cancelText = null)
            {
                return Device.InvokeOnMainThreadAsync(() => Application.Current.MainPage.DisplayAlert(title, message, okText ?? "Ok", cancelText ?? "Cancel"));
            }

            public void Toast(ToastConfig config)
            {
                // Acr.UserDialogs shows a toast on screen in its position and colours; this stub
                // only prints the message.
                Console.WriteLine($"[toast] {config.Message}");
            }

            public void ShowLoading(string title = null)
            {
                // Acr.UserDialogs shows a loading dialog; this stub only prints.
                Console.WriteLine($"[loading] {title ?? "..."}");
            }

            public void HideLoading()
            {
                Console.WriteLine("[loading] done");
            }
        }
    }
}

/*
 * Shows a popup with a captcha image read from a stream and a text entry, and hands the user's
 * choice back as a string. AskCaptchaCode pushes the popup and awaits a TaskCompletionSource. The
 * button handlers complete it through the callback before popping. Confirm gives the trimmed entry
 * text, cancel an empty string, and refresh the REFRESH_CAPTCHA marker.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace miviZo.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CustomPopup
    {
        private readonly Action<string> setResultAction;

        /// <summary>
        /// Marker handed to the callback when a new image is requested; callers compare against it
        /// to tell it apart from a typed code.
        /// </summary>
        public const string REFRESH_CAPTCHA = "REFRESH_CAPTCHA";

        public Stream Stream { get; set; }

        public CustomPopup(Action<string> setResultAction, string serviceType, Stream stream)
        {
            InitializeComponent();

            this.setResultAction = setResultAction;
            Stream = stream;
            captchaImage.Source = ImageSource.FromStream(() => stream);
            // Focus is set once the popup is on screen, so the user can type straight away.
            Appearing += (sender, e) => captchaEntry.Focus();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
        }

        protected override bool OnBackButtonPressed()
        {
            // Return true because you don't want to close the pop-up when the phone's back button is pressed
            return true;
        }


        async void OnClose(object sender, EventArgs e)
        {
            await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync(true);
        }

        public void CancelAttendanceClicked(object sender, EventArgs e)
        {
            setResultAction?.Invoke(string.Empty);
            Navigation.PopPopupAsync(true).ConfigureAwait(false);
        }

        public async void ConfirmAttendanceClicked(object sender, EventArgs e)
        {
            string captchaCode = captchaEntry.Text;
            // Null or empty text becomes "", the same value cancel gives; otherwise surrounding
            // spaces are dropped, e.g. " ab12 " becomes "ab12".
            setResultAction?.Invoke(string.IsNullOrEmpty(captchaCode) ? "" : captchaCode.Trim());
            await Navigation.PopPopupAsync(true).ConfigureAwait(false);
        }

        public async void RefreshAttendanceClicked(object sender, EventArgs e)
        {
            setResultAction?.Invoke(REFRESH_CAPTCHA);
            await Navigation.PopPopupAsync(true).ConfigureAwait(false);
        }

        public static async Task<string> AskCaptchaCode(INavigation navigation, string serviceType, Stream stream)
        {
            TaskCompletionSource<string> completionSource = new TaskCompletionSource<string>();
            CustomPopup customPopup = new CustomPopup((captchaCode) =>
            {
                // TrySetResult ignores later calls, so only the first result reaches the caller.
                completionSource.TrySetResult(captchaCode);
            }, serviceType, stream);
            await navigation.PushPopupAsync(customPopup);
            // Resumes only after a button handler invokes the callback, not when the push
            // finishes.
            return await completionSource.Task;
        }
    }
}

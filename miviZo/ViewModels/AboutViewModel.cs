/*
 * Backs the about screen. It exposes the app name and version and two fixed web addresses, plus
 * commands that open links, compose a support email, open the store review page and open the pro
 * app address. DownloadAppsInfoAsync fetches JSON from the address AppDeviceHelper supplies and
 * publishes the parsed RootAppjalravik through its bindable property, falling back to an empty
 * instance when the request or parsing fails. Each command only wraps one async method of this
 * class.
 */
using miviZo.Helpers;
using miviZo.Models;
using miviZo.Resources.Resx;
using miviZo.Services;
using Newtonsoft.Json;
using Plugin.StoreReview;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net.Http;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace miviZo.ViewModels {

    public class AboutViewModel : BaseViewModel {
        private RootAppjalravik rootAppjalravik;
        private string sitejalravik;
        private string siteFaq;
        private string appNameVersion;
        /// <summary>
        /// Created per instance rather than passed in, and used only by SendEmailAsync to show
        /// failure alerts.
        /// </summary>
        private IPageService pageService = new PageService();

        public AboutViewModel() {
            Title = "About";
            Sitejalravik = "https://www.appvendor.example";
            SiteFaq = "https://www.appvendor.example/blog/mivizo-faq/";
            DownloadAppsInfoCommand = new Command(async () => await DownloadAppsInfoAsync());
            ButtonClickCommand = new Command<string>(async (vm) => { await ButtonClickAsync(vm); });
            OpenWebParamCommand = new Command<string>(async (vm) => { await OpenWebParamAsync(vm); });
            SendEmailCommand = new Command(async (vm) => { await SendEmailAsync(); });
            RequestReviewCommand = new Command(RequestReview);
            OpenAppLiteUrlCommand = new Command(async (vm) => { await OpenAppProUrlAsync(); });
            // On macOS the version is left out, so the text is the app name followed by a single
            // space; elsewhere it is the name, a space and AppInfo.VersionString.
            AppNameVersion = $"{AppResources.AppName} {(Device.RuntimePlatform == Device.macOS ? "" : AppInfo.VersionString)}";
        }

        public ICommand OpenWebParamCommand { get; }
        public ICommand DownloadAppsInfoCommand { get; }
        public ICommand ButtonClickCommand { get; }
        public ICommand SendEmailCommand { get; }
        public ICommand RequestReviewCommand { get; }
        public ICommand OpenAppLiteUrlCommand { get; }

        public RootAppjalravik RootAppjalravik {
            // Never returns null. Until a download has set the field, each read hands bindings a
            // new empty RootAppjalravik.
            get => rootAppjalravik == null ? new RootAppjalravik() : rootAppjalravik;
            set {
                SetValue(ref rootAppjalravik, value);
                OnPropertyChanged(nameof(RootAppjalravik));
            }
        }

        public string Sitejalravik {
            get => sitejalravik;
            set {
                SetValue(ref sitejalravik, value);
                OnPropertyChanged(nameof(Sitejalravik));
            }
        }

        public string SiteFaq {
            get => siteFaq;
            set {
                SetValue(ref siteFaq, value);
                OnPropertyChanged(nameof(SiteFaq));
            }
        }

        public string AppNameVersion {
            get => appNameVersion;
            set {
                SetValue(ref appNameVersion, value);
                OnPropertyChanged(nameof(AppNameVersion));
            }
        }

        /// <summary>
        /// Awaits the response, so the calling thread is free while it arrives; the list is set
        /// when it has been parsed.
        /// </summary>
        public async Task DownloadAppsInfoAsync() {
            // Starts as an empty instance, so a failed request still hands the property a non-null
            // value.
            RootAppjalravik rootAppjalravik = new RootAppjalravik();
            try {
                using (HttpClient httpClient = new HttpClient()) {
                    Uri uri = new Uri(AppDeviceHelper.GetjalravikUrl());
                    httpClient.DefaultRequestHeaders.Add("Accept", "application/json");
                    // GetStringAsync throws on a non-success status, and a malformed body makes
                    // deserialization throw; both cases land in the catch with the empty instance
                    // still in place.
                    rootAppjalravik = JsonConvert.DeserializeObject<RootAppjalravik>(await httpClient.GetStringAsync(uri));
                }
            } catch (Exception ex) {
                // Failures are only written to the console, so the user sees no message.
                System.Console.WriteLine(ex.Message);
            } finally {
                // Runs after success and failure alike, so the bound property is replaced on every
                // call.
                RootAppjalravik = rootAppjalravik;
            }
        }

        public async Task OpenWebParamAsync(string url) {
            // A relative or malformed string makes the Uri constructor throw, and nothing here
            // catches it.
            await Launcher.OpenAsync(new Uri(url));
        }

        public async Task ButtonClickAsync(string link) {
            await Launcher.OpenAsync(new Uri(link));
        }

        private async Task OpenAppProUrlAsync() {
            await Launcher.OpenAsync(new Uri(AppDeviceHelper.GetAppProUrl()));
        }

        public async Task SendEmailAsync() {
            string subject = AppResources.Email_Subject;
            string body = GetEmailBody();
            string to = "support@appvendor.example";

            try {
                List<string> emailAddresses = new List<string> { to };
                // The recipient list holds the single support address, and subject and body come
                // from localized resources.
                await Email.ComposeAsync(new EmailMessage { Subject = subject, Body = body, To = emailAddresses });
            } catch (FeatureNotSupportedException featureEx) {
                // Raised when the device has no email composer; both handlers show the exception
                // message in an alert with empty title and button text.
                await pageService.DisplayAlert("", featureEx.Message, "");
            } catch (Exception ex) {
                await pageService.DisplayAlert("", ex.Message, "");
            }
        }

        public void RequestReview() {
            // The store page is chosen by the id AppDeviceHelper returns for the running platform.
            CrossStoreReview.Current.OpenStoreReviewPage(AppDeviceHelper.GetAppId());
        }

        private string GetEmailBody() {
            // Fills placeholders {0} to {3} of the localized template in order with app name,
            // version, device model and culture name, such as "it-IT".
            return string.Format(AppResources.Email_Body, AppResources.AppName, AppInfo.VersionString, DeviceInfo.Model, CultureInfo.CurrentCulture.Name);
        }
    }
}

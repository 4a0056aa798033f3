/*
 * Drives the main search screen: the user enters text in TargaText, picks a vehicle kind through
 * SegmentChangedCommand, and ShowResultCommand runs the lookup. ShowResult normalizes the text,
 * checks network access and shows a modal loading page over Navigation. It then asks
 * ConnectionManager for results, passing a device-specific user agent, and either pushes a
 * ResultPage or shows a toast. Navigation must be set by the owning page before ShowResultCommand
 * runs. ShowAcceptTermOfServiceCommand keeps asking for terms acceptance until it is given and
 * stored in LocalStorage.
 */
using miviZo.Helpers;
using miviZo.Resources.Resx;
using miviZo.Services;
using miviZo.Services.Models;
using miviZo.Views;
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace miviZo.ViewModels {
    public class MainViewModel : BaseViewModel {
        private readonly IPageService pageService;
        private readonly ConnectionManager manager;
        private string targaText;

        public string AdUnitId { get; set; } = AppDeviceHelper.GetAdsIdBanner();
        /// <summary>
        /// Tablets get a height request of 120 and every other idiom gets 60.
        /// </summary>
        public int PlatformHeightRequest { get; } = Device.Idiom == TargetIdiom.Tablet ? 120 : 60;
        public MainViewModel(IPageService pageService) {
            manager = new ConnectionManager();
            this.pageService = pageService;

            // Needed because the TargaText getter calls ToUpperInvariant on the field, which would
            // throw on a null field at the first read.
            TargaText = string.Empty;

            ShowResultCommand = new Command(async (vm) => { await ShowResult(); });
            InfoCommand = new Command(async (vm) => { await PressInfo(); });
            SegmentChangedCommand = new Command<int>((ss) => SegmentChanged(ss));

            ShowAcceptTermOfServiceCommand = new Command(async (vm) => { await ShowAcceptTermOfService(); });
        }

        private void ShowNotification(string title, string message) {
            Device.BeginInvokeOnMainThread(async () => {
                // Marshalled to the main thread because the toast is UI work and callers may be on
                // another thread.
                var msg = "Notification Received:\nTitle: " + title + "\nMessage: " + message;
                await pageService.DisplayToastAsync(msg, 3000);
            });
        }

        private INotificationManager NotificationManager { get; set; }

        public string TargaText {
            // The field keeps the text as typed, and every read returns it uppercased.
            get => targaText.ToUpperInvariant();
            set => SetValue(ref targaText, value);
        }

        public TipoVeicolo TipoVeicolo { get; set; }

        public INavigation Navigation { get; set; }

        public ICommand ShowResultCommand { get; private set; }
        public ICommand SegmentChangedCommand { get; private set; }
        public ICommand InfoCommand { get; private set; }
        public ICommand ShowAcceptTermOfServiceCommand { get; private set; }

        private async Task ShowResult() {
            // Spaces are removed everywhere and the text is uppercased, so " ab 12 cd " becomes
            // "AB12CD"; text of only spaces ends up empty and hits the warning branch.
            var targaInserita = TargaText.Trim().ToUpperInvariant().Replace(" ", "");

            if (string.IsNullOrEmpty(targaInserita)) {
                await pageService.DisplayToastWarningAsync(AppResources.Main_Alert_Missing_Targa, 3000);
            } else {
                // Writes the normalized text back so the entry shows what was actually searched.
                TargaText = targaInserita;
                if (IsInternetAvailable()) {
                    // The loading page is pushed modally and popped after both the results and the
                    // no-data branch.
                    await Navigation.PushModalAsync(new LoadingPopupPage());
                    var targa = new Targa(targaInserita, TipoVeicolo);
                    var results = await manager.Connect(targa, GetUserAgent());
                    // Read only after Connect has completed; the flag is passed on to ResultPage.
                    var isOwner = manager.ServiceResult.Owner;

                    // A null list and an empty list are both treated as no data, and the toast
                    // shows the normalized text.
                    if (results != null && results.Count > 0) {
                        await pageService.PushAsync(new ResultPage(targa, results, isOwner));
                    } else {
                        await pageService.DisplayToastAsync(string.Format(AppResources.Main_Alert_Missing_Data, targaInserita), 3000);
                    }
                    await Task.Delay(1);
                    await Navigation.PopModalAsync();
                } else {
                    await pageService.DisplayToastErrorAsync(AppResources.Main_Alert_No_Internet, 3000);
                }
            }
        }

        private async Task PressInfo() {
            await pageService.PushAsync(new AboutPage());
        }

        private async Task ShowAcceptTermOfService() {
            await Task.Delay(1);
            // The prompt is skipped when there is no page service or when acceptance is already
            // stored.
            if (pageService != null && !LocalStorage.ExistsAcceptTermOfService()) {
                var result = string.Empty;
                do {
                    // A true answer counts as acceptance and is stored at once; otherwise a popup
                    // is shown and its result is compared with the same accept text.
                    if (await pageService.DisplayAlert(AppResources.Term_Service_Label, AppResources.Term_Service_Notice_Label, AppResources.Term_Service_Accept, AppResources.Term_Service_Accept_Read)) {
                        result = AppResources.Term_Service_Accept;
                        LocalStorage.SaveAcceptTermOfService();
                    } else {
                        // Convert.ToString turns a null popup result into an empty string, so
                        // dismissing the popup just repeats the loop.
                        result = Convert.ToString(await pageService.DisplayPopupAsync(new AcceptTermServicePopup()));
                        Console.WriteLine($"result: '{result}' - '{AppResources.Term_Service_Accept}' - {result.Equals(AppResources.Term_Service_Accept)}");
                        if (result.Equals(AppResources.Term_Service_Accept)) {
                            LocalStorage.SaveAcceptTermOfService();
                        }
                    }
                }
                while (!result.Equals(AppResources.Term_Service_Accept));
            }
        }

        /// <summary>
        /// Index 0 and any unknown index select AutoVeicolo, 1 selects MotoVeicolo and 2 selects AutoCarro.
        /// </summary>
        private void SegmentChanged(int index) {
            switch (index) {
                case 0:
                    TipoVeicolo = TipoVeicolo.AutoVeicolo;
                    break;

                case 1:
                    TipoVeicolo = TipoVeicolo.MotoVeicolo;
                    break;

                case 2:
                    TipoVeicolo = TipoVeicolo.AutoCarro;
                    break;

                default:
                    TipoVeicolo = TipoVeicolo.AutoVeicolo;
                    break;
            }
        }

        private bool IsInternetAvailable() {
            // Only full Internet access counts; ConstrainedInternet, Local, None and Unknown all
            // return false.
            return Connectivity.NetworkAccess == NetworkAccess.Internet;
        }

        private string GetUserAgent() {
            var userAgent = string.Empty;
            try {
                // Produces text such as "Name/1.2.3 (Maker-Model|DeviceName|OsVersion)"; if
                // reading device info throws, the empty string is sent instead.
                userAgent = $"{AppResources.AppName}/{AppInfo.VersionString} ({DeviceInfo.Manufacturer}-{DeviceInfo.Model}|{DeviceInfo.Name}|{DeviceInfo.VersionString})";
            } catch (Exception ex) {
                Console.WriteLine(ex.Message);
            }
            return userAgent;
        }
    }
}

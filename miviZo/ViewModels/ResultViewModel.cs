/*
 * Backs the result page for one looked-up vehicle. ResultList holds the raw results, and
 * UpdateTargaResult condenses them through ConnectionManager into TargaResult, which bindings read
 * for the details and for MarcaImageFile. Extra checks are fetched on demand: CalcolaCaptcha picks
 * a connection by a type name, shows a captcha, sends the answer and, when the result is new, adds
 * it to ResultList, recomputes TargaResult and switches that section from button to result. The
 * owner section depends on LocalStorage, the IsOwner flag and the Proprietario status, and
 * CalcolaProprietario sends a request and schedules a reminder. Targa, ResultList and Navigation
 * must be set by the page before the commands run.
 */
using miviZo.Helpers;
using miviZo.Resources.Resx;
using miviZo.Services;
using miviZo.Services.Connections;
using miviZo.Services.Models;
using miviZo.Services.Results;
using miviZo.Views;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace miviZo.ViewModels {

    public class ResultViewModel : BaseViewModel {
        private TargaResult targaResult;
        private string buttonProprietarioLabel;
        private string tipoAutoVeicolo;
        private string marcaImageFile;
        private List<Result> resultList;
        private bool showResultBollo;
        private bool showButtonBollo;
        private bool showButtonFurto;
        private bool showResultFurto;
        private bool showButtonRevisione;
        private bool showResultRevisione;
        private bool showButtonProprietario;
        private bool showResultProprietario;
        private bool isProprietarioPurchased;
        /// <summary>
        /// Read directly by UpdateTargaResult to decide whether the owner section is offered at
        /// all.
        /// </summary>
        private bool isOwner;
        private IPageService pageService = new PageService();

        public string AdUnitId { get; set; } = AppDeviceHelper.GetAdsIdBanner();
        public int PlatformHeightRequest { get; } = Device.Idiom == TargetIdiom.Tablet ? 120 : 60;

        public ResultViewModel() {
            TipoAutoVeicolo = string.Empty;
            MarcaImageFile = string.Empty;

            ShareResultCommand = new Command(async (vm) => { await ShareResult(); });
            CalcolaCaptchaCommand = new Command<String>(async (vm) => { await CalcolaCaptcha(vm); });
            UpdateTargaResultCommand = new Command<bool>((vm) => UpdateTargaResult(vm));

            CalcolaProprietarioCommand = new Command(async (vm) => { await CalcolaProprietario(); });
            OpenAppLiteUrlCommand = new Command(async (vm) => { await OpenAppProUrlAsync(); });

            // Resolved from DependencyService; CalcolaProprietario calls ScheduleNotification on
            // it, so a platform implementation must be registered.
            NotificationManager = DependencyService.Get<INotificationManager>();

            // Bollo starts with its result visible and its button hidden, while Furto, Revisione
            // and Proprietario start with only their button visible.
            ShowButtonBollo = false;
            ShowResultBollo = true;
            ShowButtonFurto = true;
            ShowResultFurto = false;
            ShowButtonRevisione = true;
            ShowResultRevisione = false;
            ShowButtonProprietario = true;
            ShowResultProprietario = false;
            IsProprietarioPurchased = false;
        }

        /// <summary>
        /// Each of the three interstitial handlers only writes a marker line to the console.
        /// </summary>
        private void Current_OnInterstitialClosed(object sender, EventArgs e) {
            System.Console.WriteLine("2OnInterstitialClosed");
        }

        private void Current_OnInterstitialOpened(object sender, EventArgs e) {
            System.Console.WriteLine("2OnInterstitialOpened");
        }

        private void Current_OnInterstitialLoaded(object sender, EventArgs e) {
            System.Console.WriteLine("2OnInterstitialLoaded");
        }

        private async Task OpenAppProUrlAsync() {
            await Launcher.OpenAsync(
                new Uri(AppDeviceHelper.GetAppProUrl()));
        }

        private INotificationManager NotificationManager { get; set; }

        public TargaResult TargaResult {
            get => targaResult;
            set {
                SetValue(ref targaResult, value);
                // TipoAutoVeicolo and MarcaImageFile are notified as well, because bindings that
                // show them depend on TargaResult.
                OnPropertyChanged(nameof(TipoAutoVeicolo));
                OnPropertyChanged(nameof(MarcaImageFile));
            }
        }

        public string ButtonProprietarioLabel {
            get => buttonProprietarioLabel;
            set {
                SetValue(ref buttonProprietarioLabel, value);
                OnPropertyChanged(nameof(ButtonProprietarioLabel));
            }
        }

        public string TipoAutoVeicolo {
            get => tipoAutoVeicolo;
            set => SetValue(ref tipoAutoVeicolo, value);
        }

        public List<Result> ResultList {
            get => resultList;
            set => SetValue(ref resultList, value);
        }

        public string MarcaImageFile {
            // Derived from TargaResult.Marca, and it is the empty string while TargaResult is
            // null.
            get => TargaResult == null ? "" : TargaResult.Marca;
            set => SetValue(ref marcaImageFile, value);
        }

        public bool ShowResultBollo {
            get => showResultBollo;
            set => SetValue(ref showResultBollo, value);
        }

        public bool ShowButtonBollo {
            get => showButtonBollo;
            set => SetValue(ref showButtonBollo, value);
        }

        public bool ShowButtonFurto {
            get => showButtonFurto;
            set => SetValue(ref showButtonFurto, value);
        }

        public bool ShowResultFurto {
            get => showResultFurto;
            set => SetValue(ref showResultFurto, value);
        }

        public bool ShowButtonRevisione {
            get => showButtonRevisione;
            set => SetValue(ref showButtonRevisione, value);
        }

        public bool ShowResultRevisione {
            get => showResultRevisione;
            set => SetValue(ref showResultRevisione, value);
        }

        public bool ShowButtonProprietario {
            get => showButtonProprietario;
            set => SetValue(ref showButtonProprietario, value);
        }

        public bool ShowResultProprietario {
            get => showResultProprietario;
            set => SetValue(ref showResultProprietario, value);
        }

        public bool IsProprietarioPurchased {
            get => isProprietarioPurchased;
            set => SetValue(ref isProprietarioPurchased, value);
        }

        public bool IsOwner {
            get => isOwner;
            set => SetValue(ref isOwner, value);
        }

        public Targa Targa { get; set; }

        public INavigation Navigation { get; set; }

        public ICommand ShareResultCommand { get; private set; }
        public ICommand CalcolaCaptchaCommand { get; private set; }
        public ICommand UpdateTargaResultCommand { get; private set; }
        public ICommand CalcolaProprietarioCommand { get; private set; }
        public ICommand OpenAppLiteUrlCommand { get; }

        private async Task CalcolaCaptcha(String tipo) {
            // The type name picks the service, and an unrecognised name gets FakeConnection.
            var connection = GetCaptchaConnection(tipo);
            // The downloaded captcha image bytes are wrapped in a stream for the popup to display.
            Stream stream = new MemoryStream(await connection.ConnectCaptchaAsync());

            var captchaCode = await CustomPopup.AskCaptchaCode(Navigation, tipo, stream);
            if (!string.IsNullOrEmpty(captchaCode)) {
                // The refresh sentinel restarts the whole flow with a new image of the same type,
                // adding one level of recursion for each refresh.
                if (captchaCode.Equals(CustomPopup.REFRESH_CAPTCHA)) {
                    await CalcolaCaptcha(tipo);
                    return;
                } else {
                    // The loading page covers the request and is popped after both the error
                    // branch and the success branch.
                    await Navigation.PushModalAsync(new LoadingPopupPage());
                    await Task.Delay(100);
                    // TargaResult must already be set, which UpdateTargaResult does when the page
                    // first loads.
                    var resultCaptcha = await connection.ConnectResolveCaptchaAsync(TargaResult.Targa, captchaCode);
                    if (resultCaptcha.IsError) {
                        await Task.Delay(100);
                        await pageService.DisplayToastErrorAsync(resultCaptcha.ErrorDescription, 3000);
                    } else if (!ResultList.Contains(resultCaptcha)) {
                        ResultList.Add(resultCaptcha);
                        // Passing false makes this update offer the review prompt rather than the
                        // interstitial ad.
                        UpdateTargaResult(false);
                        ShowCaptchaResult(tipo);
                    }
                    await Navigation.PopModalAsync();
                }
            } else {
                await pageService.DisplayToastErrorAsync(AppResources.Popup_Errore_No_Captcha, 2000);
            }
        }

        private void UpdateTargaResult(bool isFirstTime) {
            ConnectionManager connectionManager = new ConnectionManager();
            // Recomputed from the whole list each time, so a newly added captcha result is merged
            // in with the earlier ones.
            TargaResult = connectionManager.GetTargaResult(ResultList);

            // A purchase stored in LocalStorage for this number takes priority; otherwise a
            // non-owner has the whole owner section hidden, and an owner only gets the button
            // label refreshed.
            if (LocalStorage.ExistsProprietario(Targa.Numero)) {
                // Set on the TargaResult just recomputed, so it has to be applied again after
                // every recompute.
                TargaResult.Proprietario.IsPurchased = true;
                IsProprietarioPurchased = true;
                ShowButtonProprietario = false;
                ShowResultProprietario = true;
            } else if (!isOwner) {
                IsProprietarioPurchased = false;
                ShowButtonProprietario = false;
                ShowResultProprietario = false;
            } else {
                UpdateProprietarioLabel();
            }
            // The first update schedules the interstitial ad, and every later one may show the
            // review prompt.
            if (isFirstTime) {
                ShowAdmobInterstitialAds();
            } else {
                ShowPopupReview();
            }
        }

        private async Task CalcolaProprietario() {
            // NOT_REQUESTED and NO_REQUESTED both trigger a new request, NO_FOUND shows a toast,
            // and any other status does nothing.
            if (TargaResult.Proprietario.StatusProprietario == Proprietario.Status.NOT_REQUESTED || TargaResult.Proprietario.StatusProprietario == Proprietario.Status.NO_REQUESTED) {
                await CreateTargaProprietario();

                var title = AppResources.Notification_Owner_Title;
                var message = string.Format(AppResources.Notification_Owner_Message, Targa.Numero);
                // The reminder fires ten minutes from now, carries the number in its text and as
                // an argument, and uses id 101.
                NotificationManager.ScheduleNotification(title, message, Targa.Numero, DateTime.Now.AddMinutes(10), 101);

            } else if (TargaResult.Proprietario.StatusProprietario == Proprietario.Status.NO_FOUND) {
                await pageService.DisplayToastAsync(AppResources.Result_Button_Proprietario_NoData, 3000);
            }
        }

        private async Task CreateTargaProprietario() {
            var connection = new CyravanConnection();
            var isOk = await connection.StoreTargaAsync(TargaResult.Targa);
            // A true result shows the request-sent toast and a false one shows the
            // already-requested toast.
            if (isOk) {
                await pageService.DisplayToastAsync(AppResources.Result_Alert_Proprietario_Request, 3000);
            } else {
                await pageService.DisplayToastAsync(AppResources.Result_Alert_Proprietario_Request_Done, 3000);
            }
        }

        private void UpdateProprietarioLabel() {
            // OK_FOUND selects one question label, and every other status selects the other one.
            if (TargaResult.Proprietario.StatusProprietario == Proprietario.Status.OK_FOUND) {
                ButtonProprietarioLabel = AppResources.Result_ProprietarioQuestion_Label;
            } else {
                ButtonProprietarioLabel = AppResources.Result_ProprietarioOtherQuestion_Label;
            }
        }

        private void ShowPopupReview() {
            // Next(0, 3) yields 0, 1 or 2, so the prompt is considered in about one update out of
            // three, and only when the owner status is OK_FOUND.
            if (StaticRandom.Instance.Next(0, 3) == 1 && TargaResult.Proprietario.StatusProprietario == Proprietario.Status.OK_FOUND) {
                // Waits six seconds and then moves to the main thread, because the action sheet is
                // UI work.
                Device.StartTimer(new TimeSpan(0, 0, 6), () => {
                    Device.BeginInvokeOnMainThread(async () => {

                        // The key is stored only when OK is chosen, so cancelling leaves the
                        // prompt eligible on later updates.
                        if (!Preferences.ContainsKey("REVIEW_APP")) {
                            var result = await pageService.DisplayActionSheet($"{AppResources.Popup_TitleReview_Button} {AppResources.Popup_MessageReview_Button}", AppResources.Popup_Annulla_Button, AppResources.Popup_Ok_Button, AppResources.Share_Fatto_Label);
                            if (result.Equals(AppResources.Popup_Ok_Button)) {
                                Preferences.Set("REVIEW_APP", true);
                                Plugin.StoreReview.CrossStoreReview.Current.OpenStoreReviewPage(AppDeviceHelper.GetAppId());
                            }
                        }
                    });

                    // Retrue false per eseguire una sola volta il Timer
                    return false;
                });
            }
        }

        private bool ShowAdmobInterstitialAds() {
            bool isShowed = false;
            // The ad is shown two seconds later, on the main thread, through the platform service
            // registered in DependencyService.
            Device.StartTimer(new TimeSpan(0, 0, 2), () => {
                Device.BeginInvokeOnMainThread(async () => {
                    isShowed = true;
                    await DependencyService.Get<IAdmobInterstitialAds>().Display();
                });
                // Retrue false per eseguire una sola volta il Timer
                return false;
            });
            return isShowed;
        }

        private void ShowCaptchaResult(String tipo) {
            // These type strings must match the ones GetCaptchaConnection accepts, and an unknown
            // type falls back to the Bollo flags.
            switch (tipo) {
                case "BOLLO":
                    ShowButtonBollo = false;
                    ShowResultBollo = true;
                    break;

                case "FURTO":
                    ShowButtonFurto = false;
                    ShowResultFurto = true;
                    break;

                case "REVISIONE":
                    ShowButtonRevisione = false;
                    ShowResultRevisione = true;
                    break;

                default:
                    ShowButtonBollo = false;
                    ShowResultBollo = true;
                    break;
            }
        }

        private async Task ShareResult() {
            // Fills the localized template with number, make, model and two localized yes/no
            // answers, then appends the app link after a space.
            var message = string.Format(AppResources.History_Share_Text, TargaResult.Targa.Numero, TargaResult.Marca, TargaResult.Modello, GetYesNoFromBool(TargaResult.IsAssicurato), GetYesNoFromBool(TargaResult.IsFurto));
            message += $" {AppDeviceHelper.GetAppUrl()}";
            var request = new ShareTextRequest {
                Text = message,
                Title = AppResources.AppName
            };
            await Xamarin.Essentials.Share.RequestAsync(request);
        }

        private String GetYesNoFromBool(bool isDone) {
            if (!isDone) {
                return AppResources.Share_No_Label;
            } else {
                return AppResources.Share_Si_Label;
            }
        }

        private ICaptchaConnection GetCaptchaConnection(String tipo) {
            // Each supported type name maps to one captcha connection, and the same names drive
            // ShowCaptchaResult.
            switch (tipo) {
                case "BOLLO":
                    return new AgenziaEntrateBolloConnection();

                case "FURTO":
                    return new InternoVeicoliRubatiConnection();

                case "REVISIONE":
                    return new PortaleAutomobilistaRevisioneConnection();

                default:
                    return new FakeConnection();
            }
        }
    }
}

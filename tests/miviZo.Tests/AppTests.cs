/*
 * Drives the app end to end through one shared Phone: each test clears the saved preferences,
 * starts the phone, then sends commands (segment, type, tap, back) and waits until the top page or
 * the captured console output shows the expected state. Console output goes into a per-test
 * StringWriter, so lines the stubs print (toasts, ads, notifications, launcher, email, share) can
 * be matched, and Dispose restores the real writer. Tap finds items by label in the numbered lines
 * of Phone.Render. Right captcha answers come from PortalsServer.LastCaptcha. xUnit runs one
 * class's tests one after another, which the static Phone and the global Console.Out depend on.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using miviZo.Helpers;
using miviZo.Host;
using miviZo.Resources.Resx;
using miviZo.Services;
using miviZo.Views;
using Portals;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xunit;

namespace miviZo.Tests
{
    /// <summary>
    /// The app's jobs as the phone runs them: stubs/Host's Phone starts miviZo.App on its platform
    /// stand-in and takes the same commands as the console, against stubs/Portals in-process.
    /// </summary>
    public sealed class AppTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new AppTests for each test, so the phone is static to be shared, while
        /// output and console belong to one test.
        /// </summary>
        private static readonly Phone Phone = new Phone();
        private readonly StringWriter output = new StringWriter();
        /// <summary>
        /// Field initializers run before the constructor body, so this holds the real writer from
        /// before the redirect.
        /// </summary>
        private readonly TextWriter console = Console.Out;

        public AppTests()
        {
            // Called before the redirect, so whatever it prints never reaches output.
            PortalsFixture.Start();
            Console.SetOut(output);
        }

        public void Dispose() => Console.SetOut(console);

        /// <summary>
        /// The same path the Essentials stub's Preferences writes to, so deleting it wipes what the
        /// app saved.
        /// </summary>
        private static string PreferencesFile => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "miviZo", "preferences.json");

        /// <summary>
        /// Deleting the file first keeps a test from inheriting a previous test's saved state; the
        /// start must end on MainPage within RunUntil's default wait.
        /// </summary>
        private void Start(bool termsAccepted = true)
        {
            if (File.Exists(PreferencesFile))
                File.Delete(PreferencesFile);
            if (termsAccepted)
                LocalStorage.SaveAcceptTermOfService();
            Phone.Start();
            Assert.True(Phone.RunUntil(() => Phone.Top is MainPage));
        }

        /// <summary>
        /// On timeout the failure message is the rendered screen, which shows where the app
        /// stopped.
        /// </summary>
        private void WaitFor(Func<bool> condition, double seconds = 20) => Assert.True(Phone.RunUntil(condition, seconds), Phone.Render());

        /// <summary>
        /// Output builds up over the whole test, so text printed earlier still matches and a second
        /// print of the same line cannot be told from the first.
        /// </summary>
        private void WaitForOutput(string text) => WaitFor(() => output.ToString().Contains(text));

        /// <summary>Taps the numbered item of the screen whose label is the text given.</summary>
        private void Tap(string label)
        {
            // The whole line must match: for label "Cerca", "[3] Cerca" gives tap 3, but "[4]
            // Cerca targa" does not match; \r? allows CRLF and Multiline anchors each line.
            var match = Regex.Match(Phone.Render(), $@"^\[(\d+)\] {Regex.Escape(label)}\r?$", RegexOptions.Multiline);
            Assert.True(match.Success, $"no '{label}' on\n{Phone.Render()}");
            Phone.Command($"tap {match.Groups[1].Value}");
        }

        /// <summary>
        /// Segment 0 gives AUTOVEICOLO and 1 gives MOTOVEICOLO, as the tests below check.
        /// </summary>
        private ResultPage Search(string targa, int segment = 0)
        {
            Phone.Command($"segment {segment}");
            Phone.Command($"type targaEntry {targa}");
            Tap(AppResources.Main_Targa_Button_Text);
            WaitFor(() => Phone.Top is ResultPage);
            return (ResultPage)Phone.Top;
        }

        /// <summary>
        /// With no code given it types the server's last issued captcha, the right answer; any
        /// other code is a wrong one.
        /// </summary>
        private void SolveCaptcha(string code = null)
        {
            WaitFor(() => Phone.Top is CustomPopup);
            Phone.Command($"type captchaEntry {code ?? PortalsServer.LastCaptcha}");
            Tap(AppResources.Popup_Ok_Button);
        }

        [Fact]
        public void TermsAcceptedInTheAlertAreNotAskedAgain()
        {
            Start(termsAccepted: false);
            WaitFor(() => Phone.Top is AlertArguments);
            Phone.Command(AppResources.Term_Service_Accept);
            WaitFor(LocalStorage.ExistsAcceptTermOfService);

            // Restarting without Start keeps the preferences file, so the saved acceptance must
            // keep the alert away for the one second allowed.
            Phone.Start();
            Assert.False(Phone.RunUntil(() => Phone.Top is AlertArguments, 1));
        }

        [Fact]
        public void TermsReadInThePopupAreAcceptedThereAndALightDismissAsksAgain()
        {
            Start(termsAccepted: false);
            WaitFor(() => Phone.Top is AlertArguments);
            Phone.Command(AppResources.Term_Service_Accept_Read);
            WaitFor(() => Phone.Top is Popup);
            Phone.Command("back");
            WaitFor(() => Phone.Top is AlertArguments);
            Assert.False(LocalStorage.ExistsAcceptTermOfService());

            Phone.Command("2");
            WaitFor(() => Phone.Top is Popup);
            Tap(AppResources.Term_Service_Accept);
            WaitFor(() => Phone.Top is MainPage);
            Assert.True(LocalStorage.ExistsAcceptTermOfService());
        }

        [Fact]
        public void SearchShowsTheMergedResultThenTheInterstitial()
        {
            Start();
            // The padded, lower-case, spaced input comes back as AB123CD in the asserted result.
            var page = Search(" ab 123 cd ");
            var result = page.ViewModel.TargaResult;
            Assert.Equal(("AB123CD", "FIAT", "PANDA 1.2 EASY", "EURO 6", "AX998....."), (result.Targa.Numero, result.Marca, result.Modello, result.ClasseAmbientale, result.NumeroPolizza));
            Assert.Equal("AUTOVEICOLO", page.ViewModel.TipoAutoVeicolo);
            Assert.Contains("ASSICURAZIONI ESEMPIO SPA", Phone.Render());
            WaitForOutput("[ad] interstitial");
        }

        [Fact]
        public void SearchTakesTheVehicleTypeFromTheSegment()
        {
            Start();
            Assert.Equal("MOTOVEICOLO", Search("XY12345", segment: 1).ViewModel.TipoAutoVeicolo);
        }

        [Fact]
        public void SearchWithoutAPlateOrForAnUnknownOneGivesItsToast()
        {
            Start();
            // The plate entry is still empty here, so the missing-plate toast is expected.
            Tap(AppResources.Main_Targa_Button_Text);
            WaitForOutput(AppResources.Main_Alert_Missing_Targa);

            Phone.Command("type targaEntry ZZ999ZZ");
            Tap(AppResources.Main_Targa_Button_Text);
            // An unknown plate gives a toast with the plate formatted in, and the app stays on
            // MainPage.
            WaitForOutput(string.Format(AppResources.Main_Alert_Missing_Data, "ZZ999ZZ"));
            WaitFor(() => Phone.Top is MainPage);
        }

        [Fact]
        public void FurtoCheckRejectsAWrongCodeAndShowsTheResultOfTheRightOne()
        {
            Start();
            var page = Search("EF456GH");
            Tap(AppResources.Result_VerificaFurto_Label);
            SolveCaptcha("WRONG1");
            WaitForOutput("Il codice di sicurezza è errato!");
            Assert.False(page.ViewModel.ShowResultFurto);

            // After the wrong code the result page must be on top again before the check is
            // retried.
            WaitFor(() => Phone.Top is ResultPage);
            Tap(AppResources.Result_VerificaFurto_Label);
            SolveCaptcha();
            WaitFor(() => page.ViewModel.ShowResultFurto);
            Assert.True(page.ViewModel.TargaResult.IsFurto);
            Assert.False(page.ViewModel.ShowButtonFurto);
        }

        [Fact]
        public void CaptchaCancelGivesItsToastAndRefreshAsksAnewImage()
        {
            Start();
            Search("AB123CD");
            Tap(AppResources.Result_CalcolaRevisione_Label);
            WaitFor(() => Phone.Top is CustomPopup);
            var first = PortalsServer.LastCaptcha;
            Tap(AppResources.Popup_Ricarica_Button);
            // Waiting for both a new captcha and the popup shows that the refresh fetched a new
            // image rather than only closing the popup.
            WaitFor(() => PortalsServer.LastCaptcha != first && Phone.Top is CustomPopup);
            Tap(AppResources.Popup_Annulla_Button);
            WaitForOutput(AppResources.Popup_Errore_No_Captcha);
        }

        [Fact]
        public void BolloRunsThroughItsCommand()
        {
            Start();
            var page = Search("AB123CD");
            // Runs the command directly with its parameter instead of tapping a label.
            page.ViewModel.CalcolaCaptchaCommand.Execute("BOLLO");
            SolveCaptcha();
            WaitFor(() => page.ViewModel.TargaResult.IsBollo);
            Assert.Equal(("LAZIO", "158,25"), (page.ViewModel.TargaResult.RegioneBollo, page.ViewModel.TargaResult.ImportoBollo));
            Assert.Contains("31/03/2026", Phone.Render());
        }

        [Fact]
        public void OwnerRequestSchedulesANotificationThenReportsNotYetFound()
        {
            Start();
            Search("XY12345", segment: 1);
            // Taken before the tap, so the app's own time is a little later: if at is 10:09:59.8
            // the app may schedule 10:10:00.1, which is why the pattern accepts this minute or the
            // next.
            var at = DateTime.Now.AddMinutes(10);
            Tap(AppResources.Result_AcquistoProprietario_Label);
            WaitForOutput(AppResources.Result_Alert_Proprietario_Request);
            WaitForOutput("[notification 101]");
            Assert.Matches($@"\[notification 101\] at ({at:HH:mm}|{at.AddMinutes(1):HH:mm}) for XY12345: {Regex.Escape(AppResources.Notification_Owner_Title)}", output.ToString());

            // The second request for the same plate must report that no owner data is found yet.
            Phone.Command("back");
            Search("XY12345", segment: 1);
            Tap(AppResources.Result_AcquistoProprietario_Label);
            WaitForOutput(AppResources.Result_Button_Proprietario_NoData);
        }

        [Fact]
        public void ShareSendsTheResultWithTheAppLink()
        {
            Start();
            Search("AB123CD");
            Tap($"toolbar: {AppResources.History_Share_Text}");
            WaitForOutput($"[share] {AppResources.AppName}: {AppResources.History_Share_Text} {ServiceConstants.Urls.AppUrl}");
        }

        [Fact]
        public void AboutListsTheAppsOpensTheirLinksAndWritesTheFeedbackEmail()
        {
            Start();
            Tap("toolbar: MenuItem1");
            WaitFor(() => Phone.Top is AboutPage);
            Assert.Contains($"{AppResources.AppName} {Xamarin.Essentials.AppInfo.VersionString}", Phone.Render());

            // The download does not hold the main thread: the list arrives after the command returns.
            var about = new ViewModels.AboutViewModel();
            about.DownloadAppsInfoCommand.Execute(null);
            Assert.Empty(about.RootAppjalravik.Apps);
            // This view model is a separate instance from the page's, so the rendered icon is
            // checked apart from its count of two apps.
            WaitFor(() => about.RootAppjalravik.Apps.Count == 2 && Phone.Render().Contains("libretto.png"));

            Tap("image https://www.appvendor.example/icons/libretto.png");
            WaitForOutput("[launcher] open https://www.appvendor.example/libretto");

            Tap(AppResources.About_Feedback_Label);
            // The expected line matches the format the Essentials stub prints: recipients,
            // subject, then the body on a new line.
            WaitForOutput($"[email] to support@appvendor.example: {AppResources.Email_Subject}\n{string.Format(AppResources.Email_Body, AppResources.AppName)}");
        }
    }
}

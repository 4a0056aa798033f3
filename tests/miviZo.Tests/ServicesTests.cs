/*
 * These tests drive the services library's connections against the local portals stub and check
 * the fields each one reads, its errors, and how ConnectionManager merges them. The constructor
 * starts the stub, whose address every connection reads from MIVIZO_SERVER. Connect awaits a plain
 * connection and fails on any error. ConnectOnTheMainThread runs one under an installed
 * HostPlatform context while the stub holds its answers. Resolve does the two-step captcha
 * exchange. One test swaps MIVIZO_SERVER and puts it back in a finally block, since the variable
 * is shared by every test in the process.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Flurl.Http;
using Flurl.Http.Testing;
using miviZo.Host;
using miviZo.Services;
using miviZo.Services.Connections;
using miviZo.Services.Models;
using miviZo.Services.Results;
using Portals;
using Xunit;

namespace miviZo.Tests
{
    /// <summary>
    /// The services library through its public calls, against stubs/Portals and its portals.json.
    /// </summary>
    public class ServicesTests
    {
        /// <summary>
        /// Panda is the plate the stub has data for, and it is not stolen; Golf is the one the
        /// stolen-vehicle check flags.
        /// </summary>
        private static readonly Targa Panda = new Targa("AB123CD", TipoVeicolo.AutoVeicolo);
        private static readonly Targa Golf = new Targa("EF456GH", TipoVeicolo.AutoVeicolo);

        /// <summary>
        /// xUnit makes a new instance for each test, so this runs before every test; only the first
        /// call builds the server, because Start reads a Lazy value.
        /// </summary>
        public ServicesTests()
        {
            PortalsFixture.Start();
        }

        /// <summary>
        /// The portal's ErrorDescription becomes the assertion message, so a failing test shows why
        /// the portal refused.
        /// </summary>
        private static async Task<Result> Connect(IConnection connection, Targa targa)
        {
            var result = await connection.ConnectAsync(targa);
            Assert.False(result.IsError, result.ErrorDescription);
            return result;
        }

        /// <summary>
        /// Runs a connection as the app does, on a main thread with a queue, over a slow network,
        /// and checks that the thread is free while the portal holds its answer.
        /// </summary>
        private static Result ConnectOnTheMainThread(IConnection connection, Targa targa)
        {
            // HostPlatform becomes this thread's synchronization context, so continuations inside
            // ConnectAsync are queued to it and only run when the loops below call RunOne.
            var mainThread = new HostPlatform { MainThreadId = Environment.CurrentManagedThreadId };
            // The previous context is kept so that the finally block can put it back.
            var context = SynchronizationContext.Current;
            SynchronizationContext.SetSynchronizationContext(mainThread);
            // The request count is taken before starting, so the loop can tell when the
            // connection's request has reached the stub.
            var requests = PortalsFixture.Requests;
            // With the gate reset, the stub's middleware holds each request for up to 5 seconds
            // before answering.
            PortalsFixture.Hold();
            try
            {
                // ConnectAsync must return a pending task here; if it blocked until the answer,
                // this thread would wait for the full 5-second hold.
                var task = connection.ConnectAsync(targa);
                // The loop ends once the stub has seen a new request or the task has finished,
                // pumping the queue in 100 ms slices meanwhile.
                while (!task.IsCompleted && PortalsFixture.Requests == requests)
                    mainThread.RunOne(TimeSpan.FromMilliseconds(100));
                // The request is being held, so a finished task here means the connection
                // completed without waiting for the portal.
                Assert.False(task.IsCompleted);
                // Once released, the held request and any later ones are answered at once.
                PortalsFixture.Answer();
                // Pumping goes on until the task is done, because its continuations are queued to
                // this thread and would never run otherwise.
                while (!task.IsCompleted)
                    mainThread.RunOne(TimeSpan.FromSeconds(1));
                Assert.False(task.Result.IsError, task.Result.ErrorDescription);
                return task.Result;
            }
            finally
            {
                // The gate is opened again even when an assertion fails, so later tests do not
                // wait 5 seconds on every request.
                PortalsFixture.Answer();
                SynchronizationContext.SetSynchronizationContext(context);
            }
        }

        /// <summary>
        /// The captcha call must return something non-empty first; the code then defaults to
        /// PortalsServer.LastCaptcha, the one the stub last issued, unless a test passes its own.
        /// </summary>
        private static async Task<Result> Resolve(ICaptchaConnection connection, Targa targa, string code = null)
        {
            Assert.NotEmpty(await connection.ConnectCaptchaAsync());
            return await connection.ConnectResolveCaptchaAsync(targa, code ?? PortalsServer.LastCaptcha);
        }

        [Fact]
        public async Task PortaleAutomobilistaReadsTheInsuranceCover()
        {
            // The main insurance check goes through the main-thread path, so it also proves the
            // thread stays free during the request.
            var result = ConnectOnTheMainThread(new PortaleAutomobilistaConnection(), Panda);
            Assert.True(result.IsAssicurato);
            Assert.Equal("ASSICURAZIONI ESEMPIO SPA", result.CompagniaAssicurativa);
            Assert.Equal("AX998.....", result.NumeroPolizza);
            Assert.Equal(new DateTime(2027, 3, 15), result.DataScadenzaAssicurazione.Date);

            // The motorcycle plate has no cover, so its expiry is left at DateTime.MinValue rather
            // than a date.
            var moto = await Connect(new PortaleAutomobilistaConnection(), new Targa("XY12345", TipoVeicolo.MotoVeicolo));
            Assert.False(moto.IsAssicurato);
            Assert.Equal(DateTime.MinValue, moto.DataScadenzaAssicurazione);
        }

        [Fact]
        public void PortaleAutomobilistaReadsNewDriverLimitsAndEnvironmentClass()
        {
            // Each call uses a new connection and its own hold-and-answer cycle.
            Assert.Equal("Veicolo guidabile da neopatentati", ConnectOnTheMainThread(new PortaleAutomobilistaNeopatentatiConnection(), Panda).Neopatentati);
            Assert.Equal("EURO 6", ConnectOnTheMainThread(new PortaleAutomobilistaClasseAmbientaleConnection(), Panda).ClasseAmbientale);
        }

        [Fact]
        public async Task VehicleDataSitesReadTheirFields()
        {
            var nora = await Connect(new NoraConnection(), Panda);
            Assert.Equal(("FIAT", "PANDA 1.2 EASY", "ZFA31200000765432", "69"), (nora.Marca, nora.Modello, nora.Telaio, nora.Hp));
            Assert.Equal(new DateTime(2018, 3, 15), nora.DataImmatricolazione);
            // Only Nora's own client skips the certificate check.
            Assert.IsNotType<UntrustedCertDecompressionClientFactory>(FlurlHttp.GlobalSettings.HttpClientFactory);

            // Unipol reads make, insurance state and company in one result.
            var unipol = await Connect(new UnipolConnection(), Panda);
            Assert.Equal(("FIAT", true, "ASSICURAZIONI ESEMPIO SPA"), (unipol.Marca, unipol.IsAssicurato, unipol.CompagniaAssicurativa));

            var aposto = await Connect(new ApostoConnection(), Panda);
            Assert.Equal(("Benzina", "1242", "51"), (aposto.Alimentazione, aposto.Cilindrata, aposto.Kw));

            var quixa = await Connect(new QuixaConnection(), Panda);
            Assert.Equal(("2", "1420", "940", "5", "Proprio"), (quixa.Assi, quixa.Massa, quixa.Tara, quixa.Posti, quixa.Uso));

            var conte = await Connect(new ConteConnection(), Panda);
            Assert.Equal(("FIAT", "OE1234567", "69"), (conte.Marca, conte.Omologazione, conte.Hp));
        }

        [Fact]
        public async Task PreventivatoreWalksItsFourStepsToTheQuote()
        {
            // The service's Name and Params are passed to the connection as given; the test checks
            // the values it reads across its steps.
            var result = await Connect(new PreventivatoreAdirConnection(new Service { Name = "Service_07", Params = "9091" }), Panda);
            Assert.Equal(("FIAT", "PANDA 1.2 EASY", "Benzina", "Roma (RM)"), (result.Marca, result.Modello, result.Alimentazione, result.ResidenzaProprietario));
            Assert.Equal(new DateTime(2018, 3, 1), result.DataImmatricolazione);
            Assert.Equal(7500, result.ValoreCommerciale);
        }

        [Fact]
        public async Task CyravanReadsTheVendorDatabaseAndOwnerStatus()
        {
            // For Panda the vendor's database reports the owner as found.
            var result = await Connect(new CyravanConnection(), Panda);
            Assert.Equal(("FIAT", "Benzina", "940"), (result.Marca, result.Alimentazione, result.Tara));
            Assert.Equal(Proprietario.Status.OK_FOUND, result.Proprietario.StatusProprietario);
        }

        [Fact]
        public async Task CaptchaChecksGiveTheirResultsForTheRightCode()
        {
            // Two payment rows: the expiry is the month of the last one.
            var bollo = await Resolve(new AgenziaEntrateBolloConnection(), Panda);
            Assert.False(bollo.IsError, bollo.ErrorDescription);
            Assert.Equal(("LAZIO", "158,25", "Euro 6"), (bollo.RegioneBollo, bollo.ImportoBollo, bollo.ClasseAmbientale));
            // The expiry is the last day of the month of the last payment row.
            Assert.Equal(new DateTime(2026, 3, 31), bollo.DataScadenzaBollo);
            // The payment deadline falls on the last day of the month after the expiry.
            Assert.Equal(new DateTime(2026, 4, 30), bollo.TerminePagamentoBollo);

            var revisione = await Resolve(new PortaleAutomobilistaRevisioneConnection(), Panda);
            Assert.True(revisione.IsRevisione);
            Assert.Equal((new DateTime(2024, 3, 10), "45210"), (revisione.DataRevisione, revisione.KmRilevati));

            var furto = await Resolve(new InternoVeicoliRubatiConnection(), Golf);
            Assert.False(furto.IsError, furto.ErrorDescription);
            Assert.True(furto.IsFurto);
            // The same check for Panda does not flag it as stolen.
            Assert.False((await Resolve(new InternoVeicoliRubatiConnection(), Panda)).IsFurto);
        }

        [Fact]
        public async Task ARoadTaxPageThatFailsToParseIsAnError()
        {
            // The portal's result table holds two cells instead of sixteen.
            using var http = new HttpTest();
            // HttpTest answers Flurl's calls in order with these bodies instead of reaching the
            // stub: an image with a session cookie, an empty page, then the short result table.
            http.RespondWith("png", cookies: new { BOLLOSESSION = "session" }).RespondWith("<html></html>")
                .RespondWith("<div id=\"container-servizi\"><div><div><div><div><div><table><tbody><tr><td>LAZIO</td></tr></tbody></table></div></div>"
                    + "<div><div></div><div></div><div><table><tbody><tr><td>03/2026</td></tr></tbody></table></div></div></div></div></div></div>");
            // The responses are canned, so any code works here.
            var bollo = await Resolve(new AgenziaEntrateBolloConnection(), Panda, "A1B2C3");
            // A table that cannot be parsed must give an error, not a half-filled road-tax result.
            Assert.True(bollo.IsError);
            Assert.False(bollo.IsBollo);
            Assert.NotNull(bollo.ErrorDescription);
        }

        /// <summary>
        /// Every plain connection, including FakeConnection and the quote service with empty
        /// Params, runs through the unknown-plate theory.
        /// </summary>
        public static IEnumerable<object[]> Connections() => new[]
        {
            new object[] { new PortaleAutomobilistaConnection() }, new object[] { new PortaleAutomobilistaNeopatentatiConnection() },
            new object[] { new PortaleAutomobilistaClasseAmbientaleConnection() }, new object[] { new NoraConnection() },
            new object[] { new UnipolConnection() }, new object[] { new ApostoConnection() }, new object[] { new QuixaConnection() },
            new object[] { new ConteConnection() }, new object[] { new CyravanConnection() }, new object[] { new FakeConnection() },
            new object[] { new PreventivatoreAdirConnection(new Service { Name = "Service_07", Params = "" }) }
        };

        [Theory]
        [MemberData(nameof(Connections))]
        public async Task AnUnknownPlateIsAnError(IConnection connection)
        {
            // No connection may fill in a make for a plate the stub does not know.
            var result = await connection.ConnectAsync(new Targa("ZZ999ZZ", TipoVeicolo.AutoVeicolo));
            Assert.True(result.IsError);
            Assert.Null(result.Marca);
        }

        [Fact]
        public async Task CaptchaPortalsReportAnUnknownPlate()
        {
            var unknown = new Targa("ZZ999ZZ", TipoVeicolo.AutoVeicolo);
            // The road-tax portal's not-found text is passed through word for word.
            Assert.Equal("Targa non trovata!", (await Resolve(new AgenziaEntrateBolloConnection(), unknown)).ErrorDescription);
            var revisione = await Resolve(new PortaleAutomobilistaRevisioneConnection(), unknown);
            Assert.True(revisione.IsError);
            Assert.False(revisione.IsRevisione);
        }

        public static IEnumerable<object[]> CaptchaConnections() => new[]
        {
            new object[] { new AgenziaEntrateBolloConnection() }, new object[] { new PortaleAutomobilistaRevisioneConnection() },
            new object[] { new InternoVeicoliRubatiConnection() }
        };

        [Theory]
        [MemberData(nameof(CaptchaConnections))]
        public async Task AWrongCaptchaCodeIsAnError(ICaptchaConnection connection)
        {
            // Each captcha portal must reject a code that does not match the one it issued, with
            // the same message.
            var result = await Resolve(connection, Panda, "WRONG1");
            Assert.True(result.IsError);
            Assert.Equal("Il codice di sicurezza è errato!", result.ErrorDescription);
        }

        [Fact]
        public async Task ConnectMergesTheServicesAndHandsANewVehicleToTheVendor()
        {
            // A new plate of type AutoCarro, which the vendor's database does not hold before this
            // test.
            var furgone = new Targa("GH789JK", TipoVeicolo.AutoCarro);
            var manager = new ConnectionManager();
            var results = await manager.Connect(furgone, "miviZo test");

            Assert.True(manager.ServiceResult.Owner);
            // ServiceResult lists all 11 services, but only 8 produce results.
            Assert.Equal(11, manager.ServiceResult.Services.Count);
            // The two switched-off services and the vendor's database, which does not hold this
            // plate yet, are left out.
            Assert.Equal(8, results.Count);
            Assert.DoesNotContain(results, r => r.IsError || r is FakeResult || r is CyravanResult);

            // The merged result takes its fields from the eight results, none of them from the
            // vendor.
            var merged = manager.GetTargaResult(results);
            Assert.True(merged.IsValid());
            Assert.False(merged.IsFromCyravan);
            Assert.Equal(("IVECO", "DAILY 35C14", "ZCFC135A005123456", "EURO 6", "2150"), (merged.Marca, merged.Modello, merged.Telaio, merged.ClasseAmbientale, merged.Tara));
            Assert.Equal(new DateTime(2019, 11, 5), merged.DataImmatricolazione);

            // After Connect the vendor's database holds the plate, with fields the merge supplied.
            var stored = await Connect(new CyravanConnection(), furgone);
            Assert.Equal(("IVECO", "Diesel", "2998"), (stored.Marca, stored.Alimentazione, stored.Cilindrata));
            Assert.Equal(new DateTime(2019, 11, 5), stored.DataImmatricolazione);
            Assert.Equal(Proprietario.Status.NO_REQUESTED, stored.Proprietario.StatusProprietario);
        }

        [Fact]
        public async Task WithoutTheServersConnectFindsNothingAndUnipolFallsBackToAnError()
        {
            var server = Environment.GetEnvironmentVariable("MIVIZO_SERVER");
            // MIVIZO_SERVER points at a loopback address where the portals are not served, so
            // every call to them fails.
            Environment.SetEnvironmentVariable("MIVIZO_SERVER", "http://127.0.0.1:9");
            try
            {
                var manager = new ConnectionManager();
                // An unreachable server gives an empty list, yet ServiceResult is still set, with
                // Owner false.
                Assert.Empty(await manager.Connect(Panda, ""));
                Assert.NotNull(manager.ServiceResult);
                Assert.False(manager.ServiceResult.Owner);

                // With the server gone, Unipol gives an error result instead of throwing.
                var unipol = await new UnipolConnection().ConnectAsync(Panda);
                Assert.True(unipol.IsError);
                Assert.NotNull(unipol.ErrorDescription);
                // The failed call must not leave UntrustedCertClientFactory as Flurl's global
                // factory.
                Assert.IsNotType<UntrustedCertClientFactory>(FlurlHttp.GlobalSettings.HttpClientFactory);
            }
            finally
            {
                Environment.SetEnvironmentVariable("MIVIZO_SERVER", server);
            }
        }

        [Fact]
        public void GetTargaResultKeepsTheFirstValueAndTheVendorOwnerStatus()
        {
            // The merge rule: the first non-empty value wins, so the make stays FIAT over LANCIA
            // and ALFA, while Kw and IsAssicurato come from the second result.
            var first = new NoraResult { Targa = Panda, Marca = "FIAT" };
            var second = new ApostoResult { Targa = Panda, Marca = "LANCIA", Kw = "51", IsAssicurato = true };
            var vendor = new CyravanResult { Targa = Panda, Marca = "ALFA" };
            // The vendor's owner status is set by hand, to show the merge copies it.
            vendor.Proprietario.StatusProprietario = Proprietario.Status.OK_FOUND;

            var merged = new ConnectionManager().GetTargaResult(new List<Result> { first, second, vendor });
            Assert.Equal(("FIAT", "51", true), (merged.Marca, merged.Kw, merged.IsAssicurato));
            Assert.Same(Panda, merged.Targa);
            Assert.True(merged.IsFromCyravan);
            Assert.Equal(Proprietario.Status.OK_FOUND, merged.Proprietario.StatusProprietario);

            // Without a vendor result the owner status is NOT_REQUESTED and IsFromCyravan is
            // false.
            var withoutVendor = new ConnectionManager().GetTargaResult(new List<Result> { first });
            Assert.False(withoutVendor.IsFromCyravan);
            Assert.Equal(Proprietario.Status.NOT_REQUESTED, withoutVendor.Proprietario.StatusProprietario);
        }

        [Fact]
        public void ComuneManagerFindsAMunicipalityByItsCode()
        {
            var manager = new ComuneManager();
            Assert.Equal("Roma", manager.GetComuneByCodice("H501").Nome);
            // The lookup is case-sensitive: the lowercase code finds nothing and gives null.
            Assert.Null(manager.GetComuneByCodice("h501"));
        }
    }
}

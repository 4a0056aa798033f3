namespace miviZo.Resources.Resx {
    /// <summary>
    ///   Classe di risorse fortemente tipizzate per la ricerca di stringhe localizzate e così via.
    /// </summary>
    // Questa classe è stata generata automaticamente dalla classe StronglyTypedResourceBuilder.
    // tramite uno strumento quale ResGen o Visual Studio.
    // Per aggiungere o rimuovere un membro, modificare il file con estensione ResX ed eseguire nuovamente ResGen
    // con l'opzione /str oppure ricompilare il progetto VS.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public class AppResources {
        /// <summary>
        /// Created on first use by the ResourceManager getter and then reused for every lookup, so
        /// the resource set is opened only once per process.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;
        
        /// <summary>
        /// Stays null until Culture is assigned. ResourceManager.GetString treats a null culture as
        /// the current thread's CurrentUICulture, so by default each lookup follows the UI language
        /// of the thread that reads it.
        /// </summary>
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal AppResources() {
        }
        
        /// <summary>
        ///   Restituisce l'istanza di ResourceManager nella cache utilizzata da questa classe.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            // Lazy creation without a lock. If two threads race here, each may build its own
            // ResourceManager and the last assignment wins. Both read the same embedded resources,
            // so either instance returns the same strings.
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    // The base name must match the namespace and file name of the embedded
                    // AppResources resx. If the resx is moved or renamed without updating this
                    // string, every lookup fails with MissingManifestResourceException on first
                    // access.
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("miviZo.Resources.Resx.AppResources", typeof(AppResources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Esegue l'override della proprietà CurrentUICulture del thread corrente per tutte le
        ///   ricerche di risorse eseguite utilizzando questa classe di risorse fortemente tipizzata.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            // Returns only the value last assigned here, which is null by default. It never
            // reports the thread's CurrentUICulture.
            get {
                return resourceCulture;
            }
            // Assigning a culture pins every later lookup in this class to it, for all threads,
            // until it is set back to null. Setting it to the invariant culture makes lookups use
            // the neutral resx only.
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a miviZo Pro.
        /// </summary>
        public static string AppName {
            get {
                // The pattern for every property below: the key string must match the resx entry
                // name exactly, case included. GetString falls back from the specific culture to
                // its parent and then to the neutral resources. It returns null, not an exception,
                // when the key exists in none of them, so callers that format or measure the
                // result should expect null.
                return ResourceManager.GetString("AppName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Sviluppatore.
        /// </summary>
        public static string Developer {
            get {
                // Each property reads the resource again on every access, so a change to Culture
                // applies to the next read. Values already handed out are not updated.
                return ResourceManager.GetString("Developer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a OK.
        /// </summary>
        public static string Label_OK {
            get {
                // Label_OK, Popup_Ok_Button and Share_Fatto_Label are separate keys. A translation
                // can change one without the others, so screens should read the key that belongs
                // to them.
                return ResourceManager.GetString("Label_OK", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Nuova targa da miviZo Pro.
        /// </summary>
        public static string Email_Subject {
            get {
                // Plain text with no placeholder, so it can be used as is.
                return ResourceManager.GetString("Email_Subject", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Cronologia.
        /// </summary>
        public static string Title_History {
            get {
                return ResourceManager.GetString("Title_History", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a miviZo Pro.
        /// </summary>
        public static string Result_Title_miviZoPro_Label {
            get {
                return ResourceManager.GetString("Result_Title_miviZoPro_Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Condividi.
        /// </summary>
        public static string History_Share_Text {
            get {
                return ResourceManager.GetString("History_Share_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Elimina.
        /// </summary>
        public static string History_Delete_Action {
            get {
                return ResourceManager.GetString("History_Delete_Action", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Impostazioni.
        /// </summary>
        public static string About_Table_Section_Setting {
            get {
                return ResourceManager.GetString("About_Table_Section_Setting", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Tema scuro.
        /// </summary>
        public static string About_Dark_Theme_Label {
            get {
                return ResourceManager.GetString("About_Dark_Theme_Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Vota l&apos;app.
        /// </summary>
        public static string About_Vote_Label {
            get {
                return ResourceManager.GetString("About_Vote_Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Invia un feedback.
        /// </summary>
        public static string About_Feedback_Label {
            get {
                return ResourceManager.GetString("About_Feedback_Label", resourceCulture);
            }
        }
        
        /// <summary>
        /// Same lookup pattern as its neighbours. The value comes only from the resx entry named by
        /// the key string, whatever the property name suggests.
        /// </summary>
        public static string About_jalravik_Label {
            get {
                return ResourceManager.GetString("About_jalravik_Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a jalravik su Facebook.
        /// </summary>
        public static string About_Facebook_Label {
            get {
                return ResourceManager.GetString("About_Facebook_Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a jalravik su Twitter.
        /// </summary>
        public static string About_Twitter_Label {
            get {
                return ResourceManager.GetString("About_Twitter_Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Le nostre app.
        /// </summary>
        public static string About_OurApps_Label {
            get {
                return ResourceManager.GetString("About_OurApps_Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a jalravik.
        /// </summary>
        public static string About_Table_Section_jalravik {
            get {
                return ResourceManager.GetString("About_Table_Section_jalravik", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Supporto.
        /// </summary>
        public static string About_Table_Section_Support {
            get {
                return ResourceManager.GetString("About_Table_Section_Support", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Ciao,
        ///
        ///Allego le informazioni riguardanti la targa {0}.
        ///
        ///
        ///
        ///A presto,
        ///{0}.
        /// </summary>
        public static string Email_Body {
            get {
                // Both placeholders in this text are {0}, so string.Format fills them with the
                // same single argument. For example, formatting with "AB123CD" puts that string
                // after "targa" and again on the signature line. Passing a second argument changes
                // nothing unless the resx text is changed to use {1}.
                return ResourceManager.GetString("Email_Body", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Inserisci la targa.
        /// </summary>
        public static string Main_Targa_Placeholder {
            get {
                return ResourceManager.GetString("Main_Targa_Placeholder", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Cerca.
        /// </summary>
        public static string Main_Targa_Button_Text {
            get {
                return ResourceManager.GetString("Main_Targa_Button_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Inserire una targa prima di cercare..
        /// </summary>
        public static string Main_Alert_Missing_Targa {
            // The text ends with two dots in the summary only because the generator appends one.
            // The stored value has a single final period.
            get {
                return ResourceManager.GetString("Main_Alert_Missing_Targa", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Ricerca in corso...
        /// </summary>
        public static string Main_Alert_Searching {
            get {
                return ResourceManager.GetString("Main_Alert_Searching", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Nessun dato trovato per la targa {0}..
        /// </summary>
        public static string Main_Alert_Missing_Data {
            get {
                // Contains a {0} placeholder for the plate. It has to go through string.Format
                // with one argument. Shown raw, the braces appear literally, and formatting it
                // with no arguments throws FormatException.
                return ResourceManager.GetString("Main_Alert_Missing_Data", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Connessione ad internet assente..
        /// </summary>
        public static string Main_Alert_No_Internet {
            get {
                return ResourceManager.GetString("Main_Alert_No_Internet", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Alimentazione.
        /// </summary>
        public static string Result_Alimentazione_Label {
            get {
                return ResourceManager.GetString("Result_Alimentazione_Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Data Immatricolazione.
        /// </summary>
        public static string Result_DataImmatricolazione_Label {
            get {
                return ResourceManager.GetString("Result_DataImmatricolazione_Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Numero Omologazione.
        /// </summary>
        public static string Result_Omologazione_Label {
            get {
                return ResourceManager.GetString("Result_Omologazione_Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Numero Telaio.
        /// </summary>
        public static string Result_Telaio_Label {
            get {
                return ResourceManager.GetString("Result_Telaio_Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Cilindrata.
        /// </summary>
        public static string Result_Cilindrata_Label {
            get {
                return ResourceManager.GetString("Result_Cilindrata_Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Classe Ambientale.
        /// </summary>
        public static string Result_ClasseAmbientale_Label {
            get {
                return ResourceManager.GetString("Result_ClasseAmbientale_Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Assicurazione.
        /// </summary>
        public static string Result_Title_Assicurazione_Label {
            get {
                return ResourceManager.GetString("Result_Title_Assicurazione_Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Bollo.
        /// </summary>
        public static string Result_Title_Bollo_Label {
            get {
                return ResourceManager.GetString("Result_Title_Bollo_Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Furto.
        /// </summary>
        public static string Result_Title_Furto_Label {
            get {
                return ResourceManager.GetString("Result_Title_Furto_Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Neopatentati.
        /// </summary>
        public static string Result_Title_Neopatentati_Label {
            get {
                return ResourceManager.GetString("Result_Title_Neopatentati_Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Revisione.
        /// </summary>
        public static string Result_Title_Revisione_Label {
            get {
                return ResourceManager.GetString("Result_Title_Revisione_Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Dati Veicolo.
        /// </summary>
        public static string Result_Title_DatiVeicolo_Label {
            get {
                return ResourceManager.GetString("Result_Title_DatiVeicolo_Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Proprietario.
        /// </summary>
        public static string Result_Title_Proprietario_Label {
            get {
                return ResourceManager.GetString("Result_Title_Proprietario_Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Attenzione.
        /// </summary>
        public static string Result_Title_Attenzione_Label {
            get {
                return ResourceManager.GetString("Result_Title_Attenzione_Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Calcola Bollo.
        /// </summary>
        public static string Result_CalcolaBollo_Label {
            get {
                return ResourceManager.GetString("Result_CalcolaBollo_Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Verifica Furto.
        /// </summary>
        public static string Result_VerificaFurto_Label {
            get {
                return ResourceManager.GetString("Result_VerificaFurto_Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Calcola Revisione.
        /// </summary>
        public static string Result_CalcolaRevisione_Label {
            get {
                return ResourceManager.GetString("Result_CalcolaRevisione_Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Verifica Acquisto Proprietario.
        /// </summary>
        public static string Result_AcquistoProprietario_Label {
            get {
                return ResourceManager.GetString("Result_AcquistoProprietario_Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Risultato :.
        /// </summary>
        public static string Result_Risultato_Label {
            get {
                // The summary text is identical to Result_Risultato_NoData_Label, but the two keys
                // are looked up separately. Editing one entry in the resx does not change the
                // other.
                return ResourceManager.GetString("Result_Risultato_Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Effettuato.
        /// </summary>
        public static string Result_Risultato_Effettuato_Label {
            get {
                return ResourceManager.GetString("Result_Risultato_Effettuato_Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Non Effettuato.
        /// </summary>
        public static string Result_Risultato_NonEffettuato_Label {
            get {
                return ResourceManager.GetString("Result_Risultato_NonEffettuato_Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Risultato :.
        /// </summary>
        public static string Result_Risultato_NoData_Label {
            get {
                return ResourceManager.GetString("Result_Risultato_NoData_Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Scadenza Assicurazione.
        /// </summary>
        public static string Result_ScadenzaAssicurazione_Label {
            get {
                return ResourceManager.GetString("Result_ScadenzaAssicurazione_Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Compagnia Assicurazione.
        /// </summary>
        public static string Result_CompagniaAssicurazione_Label {
            get {
                return ResourceManager.GetString("Result_CompagniaAssicurazione_Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Numero Polizza.
        /// </summary>
        public static string Result_NumeroPolizza_Label {
            get {
                return ResourceManager.GetString("Result_NumeroPolizza_Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Uso.
        /// </summary>
        public static string Result_Uso_Label {
            get {
                return ResourceManager.GetString("Result_Uso_Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Kilowatt.
        /// </summary>
        public static string Result_Kilowatt_Label {
            get {
                return ResourceManager.GetString("Result_Kilowatt_Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Potenza.
        /// </summary>
        public static string Result_HP_Label {
            get {
                return ResourceManager.GetString("Result_HP_Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Numero Posti.
        /// </summary>
        public static string Result_Posti_Label {
            get {
                return ResourceManager.GetString("Result_Posti_Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Peso Complessivo.
        /// </summary>
        public static string Result_Peso_Label {
            get {
                return ResourceManager.GetString("Result_Peso_Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Il codice di sicurezza è un codice anti-spam. Ti chiediamo di inserire il codice corretto e di cliccare il pulsante &apos;Prosegui&apos; per aver accesso al servizio..
        /// </summary>
        public static string Result_Avvertenza_Label {
            get {
                // The summary shows &apos; only because of XML escaping in the doc comment. The
                // returned string holds ordinary apostrophes.
                return ResourceManager.GetString("Result_Avvertenza_Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Inserisci il Codice di Sicurezza :.
        /// </summary>
        public static string Popup_CodiceSicurezza_Label {
            get {
                return ResourceManager.GetString("Popup_CodiceSicurezza_Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a OK.
        /// </summary>
        public static string Popup_Ok_Button {
            get {
                return ResourceManager.GetString("Popup_Ok_Button", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Annulla.
        /// </summary>
        public static string Popup_Annulla_Button {
            get {
                return ResourceManager.GetString("Popup_Annulla_Button", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Ricarica.
        /// </summary>
        public static string Popup_Ricarica_Button {
            get {
                return ResourceManager.GetString("Popup_Ricarica_Button", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a 569GYF.
        /// </summary>
        public static string Popup_InserisciCodice_Entry {
            get {
                // Read from the resx like any other label. The property name says only that it
                // belongs to the code entry field of the popup.
                return ResourceManager.GetString("Popup_InserisciCodice_Entry", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Importo.
        /// </summary>
        public static string Result_BolloImporo_Label {
            get {
                return ResourceManager.GetString("Result_BolloImporo_Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Data di Scadenza.
        /// </summary>
        public static string Result_BolloDataScadenza_Label {
            get {
                return ResourceManager.GetString("Result_BolloDataScadenza_Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Termine di Pagamento.
        /// </summary>
        public static string Result_BolloTerminePagamento_Label {
            get {
                return ResourceManager.GetString("Result_BolloTerminePagamento_Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Regione.
        /// </summary>
        public static string Result_BolloRegione_Label {
            get {
                return ResourceManager.GetString("Result_BolloRegione_Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Km Rilevati.
        /// </summary>
        public static string Result_RevisioneKmRilevati_Label {
            get {
                return ResourceManager.GetString("Result_RevisioneKmRilevati_Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Data Ultimo Controllo.
        /// </summary>
        public static string Result_RevisioneDataRevisione_Label {
            get {
                return ResourceManager.GetString("Result_RevisioneDataRevisione_Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Nome.
        /// </summary>
        public static string Result_ProprietarioNome_Label {
            get {
                return ResourceManager.GetString("Result_ProprietarioNome_Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Cognome.
        /// </summary>
        public static string Result_ProprietarioCognome_Label {
            get {
                return ResourceManager.GetString("Result_ProprietarioCognome_Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Sesso.
        /// </summary>
        public static string Result_ProprietarioSesso_Label {
            get {
                return ResourceManager.GetString("Result_ProprietarioSesso_Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Luogo di Nascita.
        /// </summary>
        public static string Result_ProprietarioLuogoNascita_Label {
            get {
                return ResourceManager.GetString("Result_ProprietarioLuogoNascita_Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Data di Nascita.
        /// </summary>
        public static string Result_ProprietarioDataNascita_Label {
            get {
                return ResourceManager.GetString("Result_ProprietarioDataNascita_Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Età.
        /// </summary>
        public static string Result_ProprietarioEta_Label {
            get {
                return ResourceManager.GetString("Result_ProprietarioEta_Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Residenza.
        /// </summary>
        public static string Result_ProprietarioResidenza_Label {
            get {
                return ResourceManager.GetString("Result_ProprietarioResidenza_Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Codice Fiscale.
        /// </summary>
        public static string Result_ProprietarioCodiceFiscale_Label {
            get {
                return ResourceManager.GetString("Result_ProprietarioCodiceFiscale_Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Secondo la nostra banca dati il veicolo è intestato a:.
        /// </summary>
        public static string Result_ProprietarioQuestion_Label {
            get {
                return ResourceManager.GetString("Result_ProprietarioQuestion_Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Secondo la nostra banca dati, il veicolo è intestato ad individui diversi nel corso degli anni..
        /// </summary>
        public static string Result_ProprietarioOtherQuestion_Label {
            get {
                return ResourceManager.GetString("Result_ProprietarioOtherQuestion_Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Maggiori info su miviZo Pro &gt;.
        /// </summary>
        public static string Result_ProprietarioInfo_Label {
            get {
                return ResourceManager.GetString("Result_ProprietarioInfo_Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Richiesta Proprietario in corso..
        /// </summary>
        public static string Result_Alert_Proprietario_Request {
            get {
                // Result_Alert_Proprietario_Request and Result_Alert_Proprietario_Request_Done are
                // distinct keys, even though their summaries show the same text.
                return ResourceManager.GetString("Result_Alert_Proprietario_Request", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Richiesta Proprietario in corso..
        /// </summary>
        public static string Result_Alert_Proprietario_Request_Done {
            get {
                return ResourceManager.GetString("Result_Alert_Proprietario_Request_Done", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Dati del propietario non disponibili per la targa {0}..
        /// </summary>
        public static string Result_Alert_Proprietario_Request_NoInfo {
            get {
                // Carries a {0} placeholder for the plate and needs one format argument, like
                // Main_Alert_Missing_Data.
                return ResourceManager.GetString("Result_Alert_Proprietario_Request_NoInfo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Vuoi ricevere informazioni sul proprietario?.
        /// </summary>
        public static string Result_Button_Proprietario_Pro {
            get {
                return ResourceManager.GetString("Result_Button_Proprietario_Pro", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Verifica se ci sono informazioni sul proprietario.
        /// </summary>
        public static string Result_Button_Proprietario_Verify {
            get {
                return ResourceManager.GetString("Result_Button_Proprietario_Verify", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Informazioni sul proprietario non ancora disponibili..
        /// </summary>
        public static string Result_Button_Proprietario_NoData {
            get {
                return ResourceManager.GetString("Result_Button_Proprietario_NoData", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Acquista con carta o PayPal.
        /// </summary>
        public static string Result_Button_Proprietario_Buy {
            get {
                return ResourceManager.GetString("Result_Button_Proprietario_Buy", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Non hai compilato correttamente il captcha. Attendi qualche minuto prima di riprovare.
        ///Grazie per la comprensione.
        ///miviZo Team.
        /// </summary>
        public static string Popup_Errore_No_Captcha {
            get {
                // This value spans several lines. Line breaks stored in the resx come back inside
                // the string, so a label showing it must allow wrapping or multiple lines.
                return ResourceManager.GetString("Popup_Errore_No_Captcha", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Ti piace miviZo Pro?.
        /// </summary>
        public static string Popup_TitleReview_Button {
            get {
                return ResourceManager.GetString("Popup_TitleReview_Button", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Se ti piace l&apos;app, ci faresti un piacere a lasciare una recensione? Altrimenti contattaci per informarci del tuo disagio. Grazie 1000..
        /// </summary>
        public static string Popup_MessageReview_Button {
            get {
                return ResourceManager.GetString("Popup_MessageReview_Button", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Si.
        /// </summary>
        public static string Share_Si_Label {
            get {
                return ResourceManager.GetString("Share_Si_Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a No.
        /// </summary>
        public static string Share_No_Label {
            get {
                return ResourceManager.GetString("Share_No_Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a OK.
        /// </summary>
        public static string Share_Fatto_Label {
            get {
                return ResourceManager.GetString("Share_Fatto_Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Acquisto non finalizzato.
        /// </summary>
        public static string Result_Button_Proprietario_Purchase_Error {
            get {
                return ResourceManager.GetString("Result_Button_Proprietario_Purchase_Error", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Attenzione Utente!.
        /// </summary>
        public static string Notification_Owner_Title {
            get {
                return ResourceManager.GetString("Notification_Owner_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Ci sono le informazioni sul proprietario della targa {0}..
        /// </summary>
        public static string Notification_Owner_Message {
            get {
                // Formatted with the plate as {0}. A notification built without string.Format
                // shows the literal braces.
                return ResourceManager.GetString("Notification_Owner_Message", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a - Scopri lo storico del numero di telaio e controlla se il veicolo è in regola con le revisioni e il pagamento del bollo..
        /// </summary>
        public static string Pro_Positive_Message_1 {
            get {
                // The five Pro_Positive_Message entries each begin with "- " inside the resource
                // text. Joining them with line breaks gives a bulleted look without extra markup,
                // and adding a bullet in code would double it.
                return ResourceManager.GetString("Pro_Positive_Message_1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a - Verifica se il veicolo è stato soggetto a furto e controlla se ci sono iscrizioni a ruolo, fermi e sequestri..
        /// </summary>
        public static string Pro_Positive_Message_2 {
            get {
                return ResourceManager.GetString("Pro_Positive_Message_2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a - Visualizza i dati del proprietario del veicolo e l&apos;indirizzo di residenza..
        /// </summary>
        public static string Pro_Positive_Message_3 {
            get {
                return ResourceManager.GetString("Pro_Positive_Message_3", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a - Controlla se il costruttore ha diffuso richiami ufficiali per il veicolo..
        /// </summary>
        public static string Pro_Positive_Message_4 {
            get {
                return ResourceManager.GetString("Pro_Positive_Message_4", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a - Calcola il prezzo dell&apos;assicurazione ibrida o elettrica e scopri come risparmiare..
        /// </summary>
        public static string Pro_Positive_Message_5 {
            get {
                return ResourceManager.GetString("Pro_Positive_Message_5", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Acquista con carta o PayPal.
        /// </summary>
        public static string Pro_Button_Buy {
            get {
                // A separate key from Result_Button_Proprietario_Buy, even though the summaries
                // show the same text.
                return ResourceManager.GetString("Pro_Button_Buy", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Sblocca tutte le informazioni su questa targa..
        /// </summary>
        public static string Pro_Label_Buy {
            get {
                return ResourceManager.GetString("Pro_Label_Buy", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Leggi le FAQ &gt;.
        /// </summary>
        public static string About_Faq_Label {
            get {
                return ResourceManager.GetString("About_Faq_Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Condizione del Servizio.
        /// </summary>
        public static string Term_Service {
            get {
                return ResourceManager.GetString("Term_Service", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Proseguendo utilizzando miviZo Pro indichi di accettare e rispettare le Condizioni del Servizio. Dacci un&apos;occhiata per chiarirti il funzionamento della nostra App e dei nostri Servizi, grazie!.
        /// </summary>
        public static string Term_Service_Label {
            get {
                // The summary shows &apos; only because of XML escaping. The stored text has plain
                // apostrophes, so no HTML or XML decoding is needed before display.
                return ResourceManager.GetString("Term_Service_Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Accetto Termini e Condizioni.
        /// </summary>
        public static string Term_Service_Accept {
            get {
                return ResourceManager.GetString("Term_Service_Accept", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Ho letto le Condizioni del Servizio.
        /// </summary>
        public static string Term_Service_Notice_Label {
            get {
                return ResourceManager.GetString("Term_Service_Notice_Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a E&apos; necessario leggere le condizioni e spuntare la checkbox prima di proseguire..
        /// </summary>
        public static string Term_Service_Accept_Read {
            get {
                // The stored text begins with an apostrophe written as &apos; in the summary only.
                // The string itself starts with a letter followed by a plain apostrophe.
                return ResourceManager.GetString("Term_Service_Accept_Read", resourceCulture);
            }
        }
    }
}

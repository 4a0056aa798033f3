/*
 * Holds every field any connection can report. Each connection's subclass fills only the fields
 * its service gives and leaves the rest at their defaults.
 */
using System;
using miviZo.Services.Models;

namespace miviZo.Services.Results
{
    /// <summary>
    /// Base of every connection's result: the lookup's outcome and the vehicle fields the
    /// connections fill. Unset fields keep their defaults, which ConnectionManager.GetTargaResult
    /// reads as "not found".
    /// </summary>
    public class Result
    {
        /// <summary>
        /// The merge skips Name, IsError, ErrorDescription and Proprietario. Every other public
        /// property here, Targa included, is taken from the first result where it is set.
        /// </summary>
        public string Name { get; set; }
        public Targa Targa { get; set; }
        public bool IsError { get; set; }
        public string ErrorDescription { get; set; }
        /// <summary>
        /// Created with each result, so it is not null unless replaced. The merge takes it only
        /// from a CyravanResult.
        /// </summary>
        public Proprietario Proprietario { get; set; } = new Proprietario();

        public string Marca { get; set; }
        public string Modello { get; set; }
        public string Telaio { get; set; }
        public string Omologazione { get; set; }
        /// <summary>
        /// A DateTime field counts as unset at its default, DateTime.MinValue, so only a real date
        /// is carried into the merge.
        /// </summary>
        public DateTime DataImmatricolazione { get; set; }
        public string Cilindrata { get; set; }
        public string Hp { get; set; }
        public string Kw { get; set; }
        public string CavalliFiscali { get; set; }
        public string Alimentazione { get; set; }
        public string Uso { get; set; }
        public string Posti { get; set; }
        public string Assi { get; set; }
        public string Massa { get; set; }
        public string Tara { get; set; }
        public string Peso { get; set; }
        public string ClasseAmbientale { get; set; }
        public string Neopatentati { get; set; }
        /// <summary>
        /// In the merge, 0 counts as not found.
        /// </summary>
        public long ValoreCommerciale { get; set; }
        public string ResidenzaProprietario { get; set; }

        /// <summary>
        /// The bool fields merge the same way: false counts as unset, so any result saying true
        /// wins over earlier results saying false.
        /// </summary>
        public bool IsAssicurato { get; set; }
        public string CompagniaAssicurativa { get; set; }
        public string NumeroPolizza { get; set; }
        public DateTime DataScadenzaAssicurazione { get; set; }

        public bool IsBollo { get; set; }
        public string RegioneBollo { get; set; }
        public string ImportoBollo { get; set; }
        public DateTime DataScadenzaBollo { get; set; }
        public DateTime TerminePagamentoBollo { get; set; }

        public bool IsRevisione { get; set; }
        public DateTime DataRevisione { get; set; }
        public string KmRilevati { get; set; }

        public bool IsFurto { get; set; }
    }
}

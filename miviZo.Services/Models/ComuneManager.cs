using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace miviZo.Services.Models
{
    public partial class ComuneManager
    {
        public List<Comune> Comuni { get; set; }
        public ComuneManager()
        {
          // Loading in the constructor means Comuni is filled once construction finishes, and each
          // new instance reads and parses the resource again.
          LoadComuni();
        }
        public Comune GetComuneByCodice(string codice)
        {
            // Matches the first entry whose Codice is exactly equal (case-sensitive) and returns
            // default when none matches.
            return Comuni.Find(c => c.Codice == codice);
        }

        /// <summary>
        /// Reads the municipalities from the comuni.json file embedded in this library.
        /// </summary>
        public void LoadComuni()
        {
            // If no resource has this exact name, the stream is null and the StreamReader
            // constructor throws.
            using (var stream = typeof(ComuneManager).Assembly.GetManifestResourceStream("miviZo.Services.Models.comuni.json"))
            using (var reader = new StreamReader(stream))
            {
                // Replaces the whole list, so a later call discards any changes made to Comuni.
                Comuni = JsonConvert.DeserializeObject<List<Comune>>(reader.ReadToEnd());
            }
        }
    }
}

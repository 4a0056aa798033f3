/*
 * Holds a Codice and a Nome as two plain settable strings.
 */
namespace miviZo.Services.Models
{
    public class Comune
    {
        public string Codice { get; set; }

        public string Nome { get; set; }
    }
}

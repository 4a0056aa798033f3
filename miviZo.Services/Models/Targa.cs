/*
 * A plate number paired with its TipoVeicolo. The connections read both values to build their
 * requests.
 */
namespace miviZo.Services.Models
{
    public class Targa
    {
        public Targa(string numero, TipoVeicolo tipoVeicolo)
        {
            Numero = numero;
            TipoVeicolo = tipoVeicolo;
        }

        public string Numero { get; set; }

        public TipoVeicolo TipoVeicolo { get; set; }
    }
}

/*
 * Vehicle category with explicitly fixed int values 0 to 2.
 */
namespace miviZo.Services.Models
{
    public enum TipoVeicolo : int
    {
        AutoVeicolo = 0,
        MotoVeicolo = 1,
        AutoCarro = 2,
    }
}

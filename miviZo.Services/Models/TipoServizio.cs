/*
 * Selects which service a query targets; values 0 to 7 are fixed explicitly so stored numbers keep
 * mapping.
 */
namespace miviZo.Services.Models
{
    public enum TipoServizio : int
    {
        PortaleAutomobilista = 0,
        Segugio = 1,
        Unipol = 2,
        Preventivatore = 3,
        Genialloyd = 4,
        PreventivoConTe = 5,
        PortaleAutomobilistaNeo = 6,
        PortaleAutomobilistaEuro = 7
    }
}

/*
 * Result subtype; the constructor stores its runtime class name in Name.
 */
namespace miviZo.Services.Results
{
    public class PortaleAutomobilistaClasseAmbientaleResult : Result
    {
        public PortaleAutomobilistaClasseAmbientaleResult()
        {
            Name = GetType().Name;
        }
    }
}

/*
 * Result subtype; Name is assigned the runtime class name on construction.
 */
namespace miviZo.Services.Results
{
    public class PortaleAutomobilistaResult : Result
    {
        public PortaleAutomobilistaResult()
        {
            Name = GetType().Name;
        }
    }
}

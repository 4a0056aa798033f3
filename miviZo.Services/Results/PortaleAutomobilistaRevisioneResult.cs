/*
 * Result variant whose Name equals its class name after construction.
 */
namespace miviZo.Services.Results
{
    public class PortaleAutomobilistaRevisioneResult : Result
    {
        public PortaleAutomobilistaRevisioneResult()
        {
            Name = GetType().Name;
        }
    }
}

/*
 * Result variant that sets the inherited Name to its type name.
 */
namespace miviZo.Services.Results
{
    public class PortaleAutomobilistaNeopatentatiResult : Result
    {
        public PortaleAutomobilistaNeopatentatiResult()
        {
            Name = GetType().Name;
        }
    }
}

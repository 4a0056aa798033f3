/*
 * Result subtype; constructing it sets Name from the runtime type's name.
 */
namespace miviZo.Services.Results
{
    public class CyravanResult : Result
    {
        public CyravanResult()
        {
            Name = GetType().Name;
        }
    }
}

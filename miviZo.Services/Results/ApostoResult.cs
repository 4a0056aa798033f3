/*
 * Tags itself by setting the inherited Name to its class name.
 */
namespace miviZo.Services.Results
{
    public class ApostoResult : Result
    {
        public ApostoResult()
        {
            Name = GetType().Name;
        }
    }
}

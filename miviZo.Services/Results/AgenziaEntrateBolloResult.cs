/*
 * Result subtype whose constructor fills Name with its runtime class name.
 */
namespace miviZo.Services.Results
{
    public class AgenziaEntrateBolloResult : Result
    {
        public AgenziaEntrateBolloResult()
        {
            Name = GetType().Name;
        }
    }
}

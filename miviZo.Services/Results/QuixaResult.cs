/*
 * Result variant that labels itself by putting its class name in Name.
 */
namespace miviZo.Services.Results
{
    public class QuixaResult : Result
    {
        public QuixaResult()
        {
            Name = GetType().Name;
        }
    }
}

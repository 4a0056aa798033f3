/*
 * Result subtype whose constructor copies the class name into Name.
 */
namespace miviZo.Services.Results
{
    public class NoraResult : Result
    {
        public NoraResult()
        {
            Name = GetType().Name;
        }
    }
}

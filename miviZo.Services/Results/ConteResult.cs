/*
 * Result variant whose Name becomes the class name at construction.
 */
namespace miviZo.Services.Results
{
    public class ConteResult : Result
    {
        public ConteResult()
        {
            Name = GetType().Name;
        }
    }
}

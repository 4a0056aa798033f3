/*
 * Result subtype; Name holds its runtime class name once constructed.
 */
namespace miviZo.Services.Results
{
    public class UnipolResult : Result
    {
        public UnipolResult()
        {
            Name = GetType().Name;
        }
    }
}

/*
 * Result variant; the constructor copies its runtime class name into Name.
 */
namespace miviZo.Services.Results
{
    public class FakeResult : Result
    {
        public FakeResult()
        {
            Name = GetType().Name;
        }
    }
}

/*
 * Result variant; Name takes the runtime class name when constructed.
 */
namespace miviZo.Services.Results
{
    public class InternoVeicoliRubatiResult : Result
    {
        public InternoVeicoliRubatiResult()
        {
            Name = GetType().Name;
        }
    }
}

/*
 * Result subtype; its constructor writes GetType().Name into the Name property.
 */
namespace miviZo.Services.Results
{
    public class PreventivatoreAdirResult : Result
    {
        public PreventivatoreAdirResult()
        {
            Name = GetType().Name;
        }
    }
}

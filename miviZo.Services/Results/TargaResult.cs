/*
 * Result with a Cyravan-origin flag, false by default, and a check that enough vehicle fields are
 * filled.
 */
using System;

namespace miviZo.Services.Results
{
    public class TargaResult : Result
    {
        public TargaResult()
        {
            Name = GetType().Name;
            IsFromCyravan = false;
        }

        public bool IsFromCyravan { get; set; }

        public bool IsValid()
        {
            // Valid needs a non-empty Marca plus either a DataImmatricolazione other than
            // DateTime.MinValue or a non-empty Cilindrata.
            if (!string.IsNullOrEmpty(Marca))
            {
                if (DataImmatricolazione != DateTime.MinValue || !string.IsNullOrEmpty(Cilindrata))
                {
                    return true;
                }
            }

            return false;
        }
    }
}

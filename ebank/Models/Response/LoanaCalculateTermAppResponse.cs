/*
 * Response giving a loan term per periodicity and in months, both as floats, with the SessionTag.
 */
using ebank.Models.Base;
using ebank.Models.Interfases;

namespace ebank.Models.Response
{
    public class LoanaCalculateTermAppResponse : IResponse
    {
        public BaseCallInfo SessionTag { get; set; }

        public float LoanTermPeriodicity { get; set; }

        public float MonthsTerm { get; set; }
    }
}

/*
 * Response describing one deduction periodicity: its id, code, name, day count and float monthly
 * factor, plus the SessionTag.
 */
using ebank.Models.Base;
using ebank.Models.Interfases;

namespace ebank.Models.Response
{
    public class CustomerPeriodicityAppResponse : IResponse
    {
        public BaseCallInfo SessionTag { get; set; }

        public int DEDU_Periodicity_Id { get; set; }

        public string Periodicity_Code { get; set; }

        public string Periodicity_Name { get; set; }

        public int Periodicity_Days { get; set; }

        public float Periodicity_MonthlyFactor { get; set; }
    }
}

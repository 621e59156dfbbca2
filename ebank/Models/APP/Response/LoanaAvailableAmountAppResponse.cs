/*
 * Response listing available amounts. Unlike the other response types, its constructor creates
 * SessionTag, but the list still starts null.
 */
using System.Collections.Generic;
using ebank.Models.Base;
using ebank.Models.Interfases;

namespace ebank.Models.Response
{
    public class LoanaAvailableAmountAppResponse : IResponse
    {
        public LoanaAvailableAmountAppResponse()
        {
            this.SessionTag = new BaseCallInfo();
        }
        public BaseCallInfo SessionTag { get; set; }
        public List<LoanaAvailableAmounts> LoanaAvailableAmounts { get; set; }
    }
}

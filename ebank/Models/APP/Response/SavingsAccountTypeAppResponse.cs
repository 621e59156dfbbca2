/*
 * Response listing savings account types in ItemList, plus a SessionTag. The type initializes
 * neither of them.
 */
using System.Collections.Generic;
using ebank.Models.Base;
using ebank.Models.Interfases;

namespace ebank.Models.Response
{
    public class SavingsAccountTypeAppResponse : IResponse
    {
        public BaseCallInfo SessionTag { get; set; }
        public List<SavingAccountTypeItem> ItemList { get; set; }
    }
}

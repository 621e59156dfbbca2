/*
 * Response listing business suppliers, with SessionTag and the list both left null until assigned.
 */
using System.Collections.Generic;
using ebank.Models.Base;
using ebank.Models.Interfases;

namespace ebank.Models.Response
{
    public class SupplierRelationshipAppResponse : IResponse
    {
        public BaseCallInfo SessionTag { get; set; }
        public List<BusinessSupplier> Suppliers { get; set; }
    }
}

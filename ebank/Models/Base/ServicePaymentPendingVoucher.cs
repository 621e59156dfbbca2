/*
 * Two ServicePaymentResponseItem lists of pending vouchers, BNCR and ALTETEC; each stays null
 * until assigned.
 */
using System.Collections.Generic;

namespace ebank.Models.Base
{
    public class ServicePaymentPendingVoucher
    {
        public List<ServicePaymentResponseItem> ESRV_BNCR_PendingVoucherResponseItemList { get; set; }
        public List<ServicePaymentResponseItem> ESRV_ALTETEC_PendingVoucherResponseItemList { get; set; }
    }
}

/*
 * Cancellation reason option: a nullable ID with its display name.
 */
using System;

namespace ebank.Models.Base
{
    public class AgendaCancellationResponse
    {
        public Int32? BKNG_CancellationReason_Id { get; set; }
        public string CancellationReason_Name { get; set; }
    }
}

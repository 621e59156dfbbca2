/*
 * Holds only the nullable id of a terms-and-conditions record.
 */
using System;

namespace ebank.Models.Base
{
    public class TermAndConditionsInfo
    {
        public Int32? EBANK_TermAndConditions_Id { get; set; }
    }
}

/*
 * News item of a business customer: title, detail, optional from and to dates, and order. Every
 * value field is nullable.
 */
using System;

namespace ebank.Models.Base
{
    public class BusinessNews
    {
        public Int32? B2BS_CustomerNews_Id { get; set; }
        public Int32? B2BS_Customer_Id { get; set; }
        public string CustomerNews_Title { get; set; }
        public string CustomerNews_Detail { get; set; }
        public DateTime? CustomerNews_From { get; set; }
        public DateTime? CustomerNews_To { get; set; }
        public Int32? CustomerNews_Order { get; set; }
    }
}

/*
 * A payment to a supplier made in parts, as the caller builds it for the payment report.
 */
using System;

namespace MelvinixDataLib
{
    public class SuppIncrementalPaymentsHeader
    {
        public string PaymentNumber { get; set; }
        public DateTime PaymentDate { get; set; }
        public string Reference { get; set; }
        public double Amount { get; set; }
    }
}

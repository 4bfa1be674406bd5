/*
 * Data types of the outside loan service: a loan repayment request (the applicant and their
 * address) and the repayment quote it answers with. Only the members the printing code reads.
 */
namespace MelvinixPeerFinLoans
{
    public static class clsCalculateLoanRepayment
    {
        /// <summary>
        /// The service's repayment quote; the printing code passes it to the report as it is.
        /// </summary>
        public class QuoteResponse
        {
            public decimal LoanAmount { get; set; }
            public int TermInMonths { get; set; }
            public decimal InterestRate { get; set; }
            public decimal Instalment { get; set; }
            public decimal TotalRepayable { get; set; }
        }
    }
}

namespace MelvinixPeerFinLoans.PeerFin
{
    public class CalucateLoanRepaymentRequest
    {
        public Address PhysicalAddress { get; set; }
        public Person Person { get; set; }
    }

    public class Address
    {
        public string Addressline1 { get; set; }
        public string Addressline2 { get; set; }
        public string Town { get; set; }
        public string PostalCode { get; set; }
    }

    public class Person
    {
        public string FullName { get; set; }
        public string LastName { get; set; }
        public string Title { get; set; }
        public string Email { get; set; }
    }
}

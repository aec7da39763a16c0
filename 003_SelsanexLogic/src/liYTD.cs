/*
 * Holds one year-to-date amount with its description and nullable payroll year.
 */
namespace Selsanex.Logic
{
    public class liYTD
    {
        public int? payrollYear { get; set; }
        public string description { get; set; }
        public decimal? amountYTD { get; set; }
    }
}

/*
 * Defines small data holders: a single item string, an image URL, a payroll row with nullable
 * deduction amounts for a period, and a payroll summary with start and end dates, net and gross
 * pay and a cycle label.
 */
using System;

namespace Selsanex.Logic
{
    public class items
    {
        public string item { get; set; }
    }

    public class appImage
    {
        public string imageUrl { get; set; }
    }

    public class payrollSummaryView
    {
        /// <summary>
        /// Period bounds here are nullable ints, unlike the DateTime values in payrollSummary.
        /// </summary>
        public int? payrollStart { get; set; }
        public int? payrollEnd { get; set; }
        public string dedType { get; set; }
        public decimal? ED__Tax { get; set; }
        public decimal? HEART { get; set; }
        public decimal? Income_Tax { get; set; }
        public decimal? NHT { get; set; }
        public decimal? NIS { get; set; }
    }

    public class payrollSummary
    {
        /// <summary>
        /// Both pay figures start at zero here, not null.
        /// </summary>
        public payrollSummary()
        {
            this.payrollStart = null;
            this.payrollEnd = null;
            this.grossPay = 0;
            this.netPay = 0;
        }

        /// <summary>
        /// grossPay is not set by this overload, so it stays null, unlike with the parameterless
        /// constructor.
        /// </summary>
        public payrollSummary(DateTime? payrollStart, DateTime? payrollEnd, decimal? netPay)
        {
            this.payrollStart = payrollStart;
            this.payrollEnd = payrollEnd;
            this.netPay = netPay;
        }

        public DateTime? payrollStart { get; set; }
        public DateTime? payrollEnd { get; set; }
        public decimal? netPay { get; set; }
        public decimal? grossPay { get; set; }
        public string PayrollCycle { get; set; }
    }
}

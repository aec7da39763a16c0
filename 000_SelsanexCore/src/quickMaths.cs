namespace Selsanex.Core
{
    /// <summary>
    /// Tax sums on prices. Rates are percentages: a rate of 15 means 15%.
    /// </summary>
    public static class quickMaths
    {
        /// <summary>
        /// The tax on an amount, e.g. 100 at 15 gives 15. Null in either gives null.
        /// </summary>
        public static decimal? calculateTax(decimal? amount, decimal? rate)
        {
            return amount * rate / 100;
        }

        /// <summary>
        /// The part of a tax-inclusive price before tax, e.g. 115 at 15 gives 100; rounded to
        /// two places when round is set.
        /// </summary>
        public static decimal getPriceExTax(decimal price, decimal rate, bool round)
        {
            decimal exTax = price / (1 + rate / 100);
            return round ? decimal.Round(exTax, 2) : exTax;
        }

        /// <summary>
        /// As above for nullable values; a null price gives 0 and a null rate gives null.
        /// </summary>
        public static decimal? getPriceExTax(decimal? price, decimal? rate)
        {
            if (!price.HasValue)
                return 0;
            return price / (1 + rate / 100);
        }
    }
}

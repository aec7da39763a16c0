using Selsanex.Database.Db;

namespace Selsanex.Core
{
    /// <summary>
    /// A supplier with the expense payment made to it, one row of a supplier bank file.
    /// </summary>
    public class SupplierPayment
    {
        public Supplier Supplier { get; set; }
        public ExpensePayment Payment { get; set; }
    }
}

/*
 * Entity Framework 6 database context for the Selsanex database, exposing one DbSet per mapped
 * table or view and fixing the relationships that naming conventions cannot work out. The static
 * constructor registers the database initializer once, before the first context instance is built.
 * Of the two instance constructors, one reads the connection string from configuration and the
 * other takes it from the caller and also lifts the command timeout. OnModelCreating runs when the
 * model is first built. It binds each navigation property to its existing foreign-key column and
 * marks the cascade deletes for payroll summaries.
 */
using System.Data.Entity;
using Selsanex.Database.Db;

namespace Selsanex.Database.Context
{
    public partial class SelsanexDb : DbContext
    {
        /// <summary>
        /// A static constructor runs once per AppDomain, before the first instance is created or
        /// any static member is used, so the initializer is in place before any context opens a
        /// connection. SetInitializer applies to this context type only. EF runs the initializer
        /// the first time the database is used, not when this line executes.
        /// </summary>
        static SelsanexDb() { System.Data.Entity.Database.SetInitializer(new SelsanexDbInitializer()); }

	    /// <summary>
	    /// The "name=" prefix makes EF look up an entry called SelsanexDb in the application's
	    /// configuration file and throw if it is missing, instead of treating the text as a
	    /// database name. This constructor keeps the provider's default command timeout.
	    /// </summary>
	    public SelsanexDb() : base("name=SelsanexDb") { }
	    /// <summary>
	    /// The argument is passed straight to DbContext, so it may be a full connection string or a
	    /// "name=" lookup. A CommandTimeout of 0 means commands wait with no time limit. Only this
	    /// constructor sets it, so contexts built with the parameterless constructor can still time
	    /// out on long queries.
	    /// </summary>
	    public SelsanexDb(string con) : base(con) { Database.CommandTimeout = 0; }

        /// <summary>
        /// Every set is a virtual auto-property, so a derived class can override any of them. EF
        /// fills each set when the context is constructed. Types whose names end in View are
        /// declared exactly like the table types, and nothing in this class stops writes to them.
        /// </summary>
        public virtual DbSet<AccountCategory> AccountCategories { get; set; }
        public virtual DbSet<AccountCategoryBalance> AccountCategoryBalances { get; set; }
        public virtual DbSet<AccountChart> AccountCharts { get; set; }
        public virtual DbSet<AccountingTransaction> AccountingTransactions { get; set; }
        public virtual DbSet<AccountReconciliation> AccountReconciliations { get; set; }
        public virtual DbSet<AccountTransImport> AccountTransImports { get; set; }
        public virtual DbSet<AccountType> AccountTypes { get; set; }
        public virtual DbSet<AttendanceDeviceLog> AttendanceDeviceLogs { get; set; }
        public virtual DbSet<AttendanceDevice> AttendanceDevices { get; set; }
        public virtual DbSet<CardTransaction> CardTransactions { get; set; }
        public virtual DbSet<CashDraw> CashDraws { get; set; }
        public virtual DbSet<Category> Categories { get; set; }
        public virtual DbSet<CentralSetting> CentralSettings { get; set; }
        public virtual DbSet<ClientCategory> ClientCategories { get; set; }
        public virtual DbSet<ClientHistoryView> ClientHistoryViews { get; set; }
        public virtual DbSet<ClientPrice> ClientPrices { get; set; }
        public virtual DbSet<Client> Clients { get; set; }
        public virtual DbSet<ClientTransaction> ClientTransactions { get; set; }
        public virtual DbSet<ClientTransactionView> ClientTransactionViews { get; set; }
        /// <summary>
        /// Entity class names with a leading lower-case letter, such as commissionRate, user and
        /// userPayroll, are used as they stand throughout this context and in the relationship
        /// setup below.
        /// </summary>
        public virtual DbSet<commissionRate> commissionRates { get; set; }
        public virtual DbSet<Company> Companies { get; set; }
        public virtual DbSet<CompanyDeduction> CompanyDeductions { get; set; }
        public virtual DbSet<companyPayroll> companyPayrolls { get; set; }
        public virtual DbSet<CreditHistory> CreditHistories { get; set; }
        public virtual DbSet<DamagedProduct> DamagedProducts { get; set; }
        public virtual DbSet<Delivery> Deliveries { get; set; }
        public virtual DbSet<Department> Departments { get; set; }
        public virtual DbSet<DepartmentTaskAttendanceView> DepartmentTaskAttendanceViews { get; set; }
        public virtual DbSet<ExchangeRate> ExchangeRates { get; set; }
        public virtual DbSet<ExpAccount> ExpAccounts { get; set; }
        public virtual DbSet<ExpenseItem> ExpenseItems { get; set; }
        public virtual DbSet<ExpensePayment> ExpensePayments { get; set; }
        public virtual DbSet<Expense> Expenses { get; set; }
        public virtual DbSet<ExpenseView> ExpenseViews { get; set; }
        public virtual DbSet<InventoryLocation> InventoryLocations { get; set; }
        public virtual DbSet<InventorySnapshot> InventorySnapshots { get; set; }
        public virtual DbSet<InventoryView> InventoryViews { get; set; }
        public virtual DbSet<InvoiceTracker> InvoiceTrackers { get; set; }
        public virtual DbSet<KitchenOrder> KitchenOrders { get; set; }
        public virtual DbSet<LostSale> LostSales { get; set; }
        public virtual DbSet<Note> Notes { get; set; }
        public virtual DbSet<OrderItem> OrderItems { get; set; }
        public virtual DbSet<Order> Orders { get; set; }
        public virtual DbSet<PayablesAgingView> PayablesAgingViews { get; set; }
        public virtual DbSet<PayAdviceView> PayAdviceViews { get; set; }
        public virtual DbSet<PaymentLog> PaymentLogs { get; set; }
        public virtual DbSet<PayrollAuditLog> PayrollAuditLogs { get; set; }
        public virtual DbSet<payrollDeduction> payrollDeductions { get; set; }
        public virtual DbSet<PayrollDeductionsView> PayrollDeductionsViews { get; set; }
        public virtual DbSet<PayrollDepartment> PayrollDepartments { get; set; }
        public virtual DbSet<payrollLogSummary> payrollLogSummaries { get; set; }
        public virtual DbSet<payrollPayment> payrollPayments { get; set; }
        public virtual DbSet<PayrollReportView> PayrollReportViews { get; set; }
        public virtual DbSet<payrollThreshold> payrollThresholds { get; set; }
        public virtual DbSet<payrollview> payrollviews { get; set; }
        public virtual DbSet<ProductBarcode> ProductBarcodes { get; set; }
        public virtual DbSet<ProductBranch> ProductBranches { get; set; }
        public virtual DbSet<ProductDelivery> ProductDeliveries { get; set; }
        public virtual DbSet<ProductDeliveryView> ProductDeliveryViews { get; set; }
        public virtual DbSet<ProductExport> ProductExports { get; set; }
        public virtual DbSet<ProductImport> ProductImports { get; set; }
        public virtual DbSet<ProductIngredient> ProductIngredients { get; set; }
        public virtual DbSet<ProductLocation> ProductLocations { get; set; }
        public virtual DbSet<ProductModifier> ProductModifiers { get; set; }
        public virtual DbSet<ProductModifierView> ProductModifierViews { get; set; }
        public virtual DbSet<ProductPackage> ProductPackages { get; set; }
        public virtual DbSet<ProductPrice> ProductPrices { get; set; }
        public virtual DbSet<ProductPurchaseView> ProductPurchaseViews { get; set; }
        public virtual DbSet<Product> Products { get; set; }
        public virtual DbSet<ProductSaleDelivery> ProductSaleDeliveries { get; set; }
        public virtual DbSet<ProductSaleTransaction> ProductSaleTransactions { get; set; }
        public virtual DbSet<ProductSaleUnit> ProductSaleUnits { get; set; }
        public virtual DbSet<ProductSaleView> ProductSaleViews { get; set; }
        public virtual DbSet<ProductSimilarTo> ProductSimilarToes { get; set; }
        public virtual DbSet<ProductSupplier> ProductSuppliers { get; set; }
        public virtual DbSet<ProductTransactionView> ProductTransactionViews { get; set; }
        public virtual DbSet<ProductTransfer> ProductTransfers { get; set; }
        public virtual DbSet<ProfitLossView> ProfitLossViews { get; set; }
        public virtual DbSet<PurchaseOrderNote> PurchaseOrderNotes { get; set; }
        public virtual DbSet<PurchaseOrderNoteView> PurchaseOrderNoteViews { get; set; }
        public virtual DbSet<PurchaseOrderProduct> PurchaseOrderProducts { get; set; }
        public virtual DbSet<PurchaseOrderTemplate> PurchaseOrderTemplates { get; set; }
        public virtual DbSet<PurchaseOrderView> PurchaseOrderViews { get; set; }
        public virtual DbSet<Reason> Reasons { get; set; }
        public virtual DbSet<ReceivablesAgingView> ReceivablesAgingViews { get; set; }
        public virtual DbSet<RecPayment> RecPayments { get; set; }
        public virtual DbSet<RefundTransaction> RefundTransactions { get; set; }
        public virtual DbSet<ReportSchedule> ReportSchedules { get; set; }
        public virtual DbSet<SalaryDeductionsView> SalaryDeductionsViews { get; set; }
        public virtual DbSet<SaleRepCommission> SaleRepCommissions { get; set; }
        public virtual DbSet<SalesTaxView> SalesTaxViews { get; set; }
        public virtual DbSet<StockCount> StockCounts { get; set; }
        public virtual DbSet<SupplierPurchaseOrder> SupplierPurchaseOrders { get; set; }
        public virtual DbSet<Supplier> Suppliers { get; set; }
        public virtual DbSet<systemLogProduct> systemLogProducts { get; set; }
        public virtual DbSet<systemLog> systemLogs { get; set; }
        public virtual DbSet<systemLogView> systemLogViews { get; set; }
        public virtual DbSet<TableAudit> TableAudits { get; set; }
        public virtual DbSet<TaskType> TaskTypes { get; set; }
        public virtual DbSet<TaxRate> TaxRates { get; set; }
        public virtual DbSet<TransactionDocument> TransactionDocuments { get; set; }
        public virtual DbSet<TransactionLogView> TransactionLogViews { get; set; }
        public virtual DbSet<TransactionPayDropView> TransactionPayDropViews { get; set; }
        public virtual DbSet<TransactionPaymentView> TransactionPaymentViews { get; set; }
        public virtual DbSet<Transaction> Transactions { get; set; }
        public virtual DbSet<TransactionView> TransactionViews { get; set; }
        public virtual DbSet<TransCloseOutView> TransCloseOutViews { get; set; }
        public virtual DbSet<TransferView> TransferViews { get; set; }
        public virtual DbSet<UserAudit> UserAudits { get; set; }
        public virtual DbSet<userDeduction> userDeductions { get; set; }
        public virtual DbSet<UserDepartment> UserDepartments { get; set; }
        public virtual DbSet<userPayAdviceView> userPayAdviceViews { get; set; }
        public virtual DbSet<userPayment> userPayments { get; set; }
        public virtual DbSet<userPayrollPayment> userPayrollPayments { get; set; }
        public virtual DbSet<userPayroll> userPayrolls { get; set; }
        public virtual DbSet<userPayrollSummary> userPayrollSummaries { get; set; }
        public virtual DbSet<UserPayrollTask> UserPayrollTasks { get; set; }
        public virtual DbSet<UserPayrollTaskView> UserPayrollTaskViews { get; set; }
        public virtual DbSet<UserPayrollView> UserPayrollViews { get; set; }
        public virtual DbSet<userPayrollYTD> userPayrollYTDs { get; set; }
        public virtual DbSet<UserProductTransfer> UserProductTransfers { get; set; }
        public virtual DbSet<UserRole> UserRoles { get; set; }
        public virtual DbSet<user> users { get; set; }
        public virtual DbSet<UserSaleSession> UserSaleSessions { get; set; }
        public virtual DbSet<UserStockCount> UserStockCounts { get; set; }
        public virtual DbSet<UserStockCountView> UserStockCountViews { get; set; }
        public virtual DbSet<UserTransaction> UserTransactions { get; set; }
        public virtual DbSet<UserTransferView> UserTransferViews { get; set; }

        /// <summary>
        /// EF caches the built model per context type for the life of the AppDomain. A change here
        /// takes effect only after a restart, and it must agree with the real schema, because the
        /// mappings name existing columns.
        /// </summary>
        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            // Relationships whose foreign key EF cannot find by name.
            modelBuilder.Entity<user>().HasOptional(e => e.UserDepartment).WithRequired(e => e.user);
            // WithOptional() with no argument means payrollLogSummary has no navigation back to
            // user. The nullable userid column is the only link, so a summary row may exist
            // without a user.
            modelBuilder.Entity<user>().HasMany(e => e.payrollLogSummaries).WithOptional().HasForeignKey(e => e.userid);
            modelBuilder.Entity<user>().HasMany(e => e.userPayrollSummaries).WithOptional(e => e.user).HasForeignKey(e => e.userid);
            // RefundTransaction points at Transaction twice. Each navigation is pinned to its own
            // column: Transaction goes through billTransactionId and Transaction1 through
            // refundTransactionId. Without these two lines EF would make its own foreign-key
            // columns instead of using these. Swapping the lambdas would swap which transaction
            // each navigation loads.
            modelBuilder.Entity<RefundTransaction>().HasOptional(e => e.Transaction).WithMany().HasForeignKey(e => e.billTransactionId);
            modelBuilder.Entity<RefundTransaction>().HasOptional(e => e.Transaction1).WithMany().HasForeignKey(e => e.refundTransactionId);
            // WithMany() is empty, so Transaction has no collection of the payments made against
            // it. Such payments can only be found by querying RecPayments on billTransactionId.
            modelBuilder.Entity<RecPayment>().HasOptional(e => e.Transaction).WithMany().HasForeignKey(e => e.billTransactionId);
            // AccountingTransaction refers to AccountCategory through two columns.
            // AccountingTransactions collects the rows whose AccountId matches, and
            // AccountingTransactions1 collects those whose CategoryId matches. A transaction with
            // account 5 and category 9 therefore appears in category 5's first collection and
            // category 9's second.
            modelBuilder.Entity<AccountCategory>().HasMany(e => e.AccountingTransactions).WithOptional().HasForeignKey(e => e.AccountId);
            modelBuilder.Entity<AccountCategory>().HasMany(e => e.AccountingTransactions1).WithOptional().HasForeignKey(e => e.CategoryId);
            // Balances join on CategoryId but reconciliations join on AccountId, so the same
            // category entity is reached through a different column in each table.
            modelBuilder.Entity<AccountCategory>().HasMany(e => e.AccountCategoryBalances).WithOptional(e => e.AccountCategory).HasForeignKey(e => e.CategoryId);
            modelBuilder.Entity<AccountCategory>().HasMany(e => e.AccountReconciliations).WithOptional(e => e.AccountCategory).HasForeignKey(e => e.AccountId);
            modelBuilder.Entity<AccountCategory>().HasMany(e => e.ExpenseItems).WithOptional().HasForeignKey(e => e.accountId);
            // These two mappings form an optional chain from AccountCategory to AccountType
            // (TypeId) to AccountChart (ChartId). A null at either step ends the chain, and
            // neither parent gets a collection back.
            modelBuilder.Entity<AccountCategory>().HasOptional(e => e.AccountType).WithMany().HasForeignKey(e => e.TypeId);
            modelBuilder.Entity<AccountType>().HasOptional(e => e.AccountChart).WithMany().HasForeignKey(e => e.ChartId);
            // Each log row belongs to at most one device through DeviceId, and the device lists
            // its logs in AttendanceDeviceLogs.
            modelBuilder.Entity<AttendanceDeviceLog>().HasOptional(e => e.AttendanceDevice).WithMany(e => e.AttendanceDeviceLogs).HasForeignKey(e => e.DeviceId);
            // ProductIngredient's Product goes through productId, and Product gets no ingredient
            // collection from this mapping.
            modelBuilder.Entity<ProductIngredient>().HasOptional(e => e.Product).WithMany().HasForeignKey(e => e.productId);
            modelBuilder.Entity<ProductLocation>().HasOptional(e => e.InventoryLocation).WithMany(e => e.ProductLocations).HasForeignKey(e => e.LocationId);
            // A payroll record optionally names its department through DepartmentId. Its tasks
            // hang off it by UserPayrollId, and the tasks have no navigation back to it.
            modelBuilder.Entity<userPayroll>().HasOptional(e => e.PayrollDepartment).WithMany().HasForeignKey(e => e.DepartmentId);
            modelBuilder.Entity<userPayroll>().HasMany(e => e.UserPayrollTasks).WithOptional().HasForeignKey(e => e.UserPayrollId);
            // PayrollDepartment is the hub here: user departments join it on DepartmentId, and it
            // optionally joins a threshold on ThresholdId, which in turn lists its departments.
            modelBuilder.Entity<UserDepartment>().HasOptional(e => e.PayrollDepartment).WithMany(e => e.UserDepartments).HasForeignKey(e => e.DepartmentId);
            modelBuilder.Entity<PayrollDepartment>().HasOptional(e => e.payrollThreshold).WithMany(e => e.PayrollDepartments).HasForeignKey(e => e.ThresholdId);
            // Only these three relationships cascade. When a userPayrollSummary is deleted through
            // the context, its deductions, payroll payments and year-to-date rows that are loaded
            // are deleted too, and a schema generated from this model gets ON DELETE CASCADE on
            // PayrollId. For every other optional relationship, EF sets the foreign key of loaded
            // dependents to null instead.
            modelBuilder.Entity<userPayrollSummary>().HasMany(e => e.userDeductions).WithOptional(e => e.userPayrollSummary).HasForeignKey(e => e.PayrollId).WillCascadeOnDelete();
            modelBuilder.Entity<userPayrollSummary>().HasMany(e => e.userPayrollPayments).WithOptional(e => e.userPayrollSummary).HasForeignKey(e => e.PayrollId).WillCascadeOnDelete();
            modelBuilder.Entity<userPayrollSummary>().HasMany(e => e.userPayrollYTDs).WithOptional(e => e.userPayrollSummary).HasForeignKey(e => e.PayrollId).WillCascadeOnDelete();
            // userDeduction and userPayrollPayment each have two optional parents: a summary
            // through PayrollId and a userPayment through SalaryDeductionId. Only the summary side
            // cascades, so deleting a userPayment leaves these rows in place, with
            // SalaryDeductionId cleared on any that are loaded.
            modelBuilder.Entity<userPayment>().HasMany(e => e.userDeductions).WithOptional(e => e.userPayment).HasForeignKey(e => e.SalaryDeductionId);
            modelBuilder.Entity<userPayment>().HasMany(e => e.userPayrollPayments).WithOptional(e => e.userPayment).HasForeignKey(e => e.SalaryDeductionId);
            // A userPayrollPayment optionally points at a payrollPayment through PaymentId, and
            // payrollPayment has no collection back.
            modelBuilder.Entity<userPayrollPayment>().HasOptional(e => e.payrollPayment).WithMany().HasForeignKey(e => e.PaymentId);
        }
    }
}

namespace Selsanex.Database.Db
{
    using System;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    using System.Diagnostics;
    using System.Collections.Generic;
    using System.ComponentModel;
    
    [Table("AccountCategory")]
    public class AccountCategory : INotifyPropertyChanged
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int Id_backingField;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Nullable<int> TypeId_backingField;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string Category_backingField;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string AccountId_backingField;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string AccountDescription_backingField;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Nullable<System.DateTime> LastTransactionDate_backingField;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Nullable<decimal> RunningBalance_backingField;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private ICollection<AccountCategoryBalance> AccountCategoryBalances_backingField;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private ICollection<AccountingTransaction> AccountingTransactions_backingField;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private ICollection<AccountingTransaction> AccountingTransactions1_backingField;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private ICollection<AccountReconciliation> AccountReconciliations_backingField;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private AccountType AccountType_backingField;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private ICollection<ExpenseItem> ExpenseItems_backingField;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string FullDescription_backingField;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string TypeAccount_backingField;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string HasRecon_backingField;
    
        public AccountCategory()
        {
            this.AccountCategoryBalances = new HashSet<AccountCategoryBalance>();
            this.AccountingTransactions = new HashSet<AccountingTransaction>();
            this.AccountingTransactions1 = new HashSet<AccountingTransaction>();
            this.AccountReconciliations = new HashSet<AccountReconciliation>();
            this.ExpenseItems = new HashSet<ExpenseItem>();
        }
        
        [System.CodeDom.Compiler.GeneratedCode("PropertyChanged.Fody", "4.1.0.0")]
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        public int Id
        {
            get => this.Id_backingField;
            set
            {
                if (this.Id_backingField == value) return;
                this.Id_backingField = value;
                this.OnPropertyChanged(new PropertyChangedEventArgs(nameof(Id)));
            }
        }
        public Nullable<int> TypeId
        {
            get => this.TypeId_backingField;
            set
            {
                if (Nullable.Equals(this.TypeId_backingField, value)) return;
                this.TypeId_backingField = value;
                this.OnPropertyChanged(new PropertyChangedEventArgs(nameof(TypeId)));
            }
        }
        [StringLength(250)]
        public string Category
        {
            get => this.Category_backingField;
            set
            {
                if (string.Equals(this.Category_backingField, value, StringComparison.Ordinal)) return;
                this.Category_backingField = value;
                this.OnPropertyChanged(new PropertyChangedEventArgs(nameof(Category)));
            }
        }
        [StringLength(250)]
        public string AccountId
        {
            get => this.AccountId_backingField;
            set
            {
                if (string.Equals(this.AccountId_backingField, value, StringComparison.Ordinal)) return;
                this.AccountId_backingField = value;
                this.OnPropertyChanged(new PropertyChangedEventArgs(nameof(AccountId)));
            }
        }
        [StringLength(500)]
        public string AccountDescription
        {
            get => this.AccountDescription_backingField;
            set
            {
                if (string.Equals(this.AccountDescription_backingField, value, StringComparison.Ordinal)) return;
                this.AccountDescription_backingField = value;
                this.OnPropertyChanged(new PropertyChangedEventArgs(nameof(AccountDescription)));
            }
        }
        public Nullable<System.DateTime> LastTransactionDate
        {
            get => this.LastTransactionDate_backingField;
            set
            {
                if (Nullable.Equals(this.LastTransactionDate_backingField, value)) return;
                this.LastTransactionDate_backingField = value;
                this.OnPropertyChanged(new PropertyChangedEventArgs(nameof(LastTransactionDate)));
            }
        }
        public Nullable<decimal> RunningBalance
        {
            get => this.RunningBalance_backingField;
            set
            {
                if (Nullable.Equals(this.RunningBalance_backingField, value)) return;
                this.RunningBalance_backingField = value;
                this.OnPropertyChanged(new PropertyChangedEventArgs(nameof(RunningBalance)));
            }
        }
        public virtual ICollection<AccountCategoryBalance> AccountCategoryBalances
        {
            get => this.AccountCategoryBalances_backingField;
            set
            {
                if (object.Equals(this.AccountCategoryBalances_backingField, value)) return;
                this.AccountCategoryBalances_backingField = value;
                this.OnPropertyChanged(new PropertyChangedEventArgs(nameof(AccountCategoryBalances)));
            }
        }
        public virtual ICollection<AccountingTransaction> AccountingTransactions
        {
            get => this.AccountingTransactions_backingField;
            set
            {
                if (object.Equals(this.AccountingTransactions_backingField, value)) return;
                this.AccountingTransactions_backingField = value;
                this.OnPropertyChanged(new PropertyChangedEventArgs(nameof(AccountingTransactions)));
            }
        }
        public virtual ICollection<AccountingTransaction> AccountingTransactions1
        {
            get => this.AccountingTransactions1_backingField;
            set
            {
                if (object.Equals(this.AccountingTransactions1_backingField, value)) return;
                this.AccountingTransactions1_backingField = value;
                this.OnPropertyChanged(new PropertyChangedEventArgs(nameof(AccountingTransactions1)));
            }
        }
        public virtual ICollection<AccountReconciliation> AccountReconciliations
        {
            get => this.AccountReconciliations_backingField;
            set
            {
                if (object.Equals(this.AccountReconciliations_backingField, value)) return;
                this.AccountReconciliations_backingField = value;
                this.OnPropertyChanged(new PropertyChangedEventArgs(nameof(AccountReconciliations)));
            }
        }
        public virtual AccountType AccountType
        {
            get => this.AccountType_backingField;
            set
            {
                if (object.Equals(this.AccountType_backingField, value)) return;
                this.AccountType_backingField = value;
                this.OnPropertyChanged(new PropertyChangedEventArgs(nameof(AccountType)));
            }
        }
        public virtual ICollection<ExpenseItem> ExpenseItems
        {
            get => this.ExpenseItems_backingField;
            set
            {
                if (object.Equals(this.ExpenseItems_backingField, value)) return;
                this.ExpenseItems_backingField = value;
                this.OnPropertyChanged(new PropertyChangedEventArgs(nameof(ExpenseItems)));
            }
        }
        [NotMapped]
        public string FullDescription
        {
            get => this.FullDescription_backingField;
            set
            {
                if (string.Equals(this.FullDescription_backingField, value, StringComparison.Ordinal)) return;
                this.FullDescription_backingField = value;
                this.OnPropertyChanged(new PropertyChangedEventArgs(nameof(FullDescription)));
            }
        }
        [NotMapped]
        public string TypeAccount
        {
            get => this.TypeAccount_backingField;
            set
            {
                if (string.Equals(this.TypeAccount_backingField, value, StringComparison.Ordinal)) return;
                this.TypeAccount_backingField = value;
                this.OnPropertyChanged(new PropertyChangedEventArgs(nameof(TypeAccount)));
            }
        }
        [NotMapped]
        public string HasRecon
        {
            get => this.HasRecon_backingField;
            set
            {
                if (string.Equals(this.HasRecon_backingField, value, StringComparison.Ordinal)) return;
                this.HasRecon_backingField = value;
                this.OnPropertyChanged(new PropertyChangedEventArgs(nameof(HasRecon)));
            }
        }

        [System.CodeDom.Compiler.GeneratedCode("PropertyChanged.Fody", "4.1.0.0")]
        [DebuggerNonUserCode]
        protected void OnPropertyChanged(PropertyChangedEventArgs eventArgs)
        {
            var handler = this.PropertyChanged;
            if (handler != null) handler.Invoke(this, eventArgs);
        }
    
    }
}

namespace Selsanex.Database.Db
{
    using System;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    using System.Diagnostics;
    using System.Collections.Generic;
    using System.ComponentModel;
    
    [Table("UserProductTransfer")]
    public class UserProductTransfer : INotifyPropertyChanged
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int transferId_backingField;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Nullable<int> userId_backingField;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Nullable<System.DateTime> dateTransferred_backingField;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string transferStatus_backingField;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string transferredBy_backingField;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string Deleted_backingField;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string TransferType_backingField;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string TransferNote_backingField;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string createdByUser_backingField;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Nullable<int> createdbyUserId_backingField;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private ICollection<ProductTransfer> ProductTransfers_backingField;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private user user_backingField;
    
        public UserProductTransfer()
        {
            this.ProductTransfers = new HashSet<ProductTransfer>();
        }
        
        [System.CodeDom.Compiler.GeneratedCode("PropertyChanged.Fody", "4.1.0.0")]
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        [Key]
        public int transferId
        {
            get => this.transferId_backingField;
            set
            {
                if (this.transferId_backingField == value) return;
                this.transferId_backingField = value;
                this.OnPropertyChanged(new PropertyChangedEventArgs(nameof(transferId)));
            }
        }
        public Nullable<int> userId
        {
            get => this.userId_backingField;
            set
            {
                if (Nullable.Equals(this.userId_backingField, value)) return;
                this.userId_backingField = value;
                this.OnPropertyChanged(new PropertyChangedEventArgs(nameof(userId)));
            }
        }
        public Nullable<System.DateTime> dateTransferred
        {
            get => this.dateTransferred_backingField;
            set
            {
                if (Nullable.Equals(this.dateTransferred_backingField, value)) return;
                this.dateTransferred_backingField = value;
                this.OnPropertyChanged(new PropertyChangedEventArgs(nameof(dateTransferred)));
            }
        }
        [StringLength(50)]
        public string transferStatus
        {
            get => this.transferStatus_backingField;
            set
            {
                if (string.Equals(this.transferStatus_backingField, value, StringComparison.Ordinal)) return;
                this.transferStatus_backingField = value;
                this.OnPropertyChanged(new PropertyChangedEventArgs(nameof(transferStatus)));
            }
        }
        [StringLength(120)]
        public string transferredBy
        {
            get => this.transferredBy_backingField;
            set
            {
                if (string.Equals(this.transferredBy_backingField, value, StringComparison.Ordinal)) return;
                this.transferredBy_backingField = value;
                this.OnPropertyChanged(new PropertyChangedEventArgs(nameof(transferredBy)));
            }
        }
        [StringLength(3)]
        public string Deleted
        {
            get => this.Deleted_backingField;
            set
            {
                if (string.Equals(this.Deleted_backingField, value, StringComparison.Ordinal)) return;
                this.Deleted_backingField = value;
                this.OnPropertyChanged(new PropertyChangedEventArgs(nameof(Deleted)));
            }
        }
        [StringLength(180)]
        public string TransferType
        {
            get => this.TransferType_backingField;
            set
            {
                if (string.Equals(this.TransferType_backingField, value, StringComparison.Ordinal)) return;
                this.TransferType_backingField = value;
                this.OnPropertyChanged(new PropertyChangedEventArgs(nameof(TransferType)));
            }
        }
        [StringLength(250)]
        public string TransferNote
        {
            get => this.TransferNote_backingField;
            set
            {
                if (string.Equals(this.TransferNote_backingField, value, StringComparison.Ordinal)) return;
                this.TransferNote_backingField = value;
                this.OnPropertyChanged(new PropertyChangedEventArgs(nameof(TransferNote)));
            }
        }
        [StringLength(100)]
        public string createdByUser
        {
            get => this.createdByUser_backingField;
            set
            {
                if (string.Equals(this.createdByUser_backingField, value, StringComparison.Ordinal)) return;
                this.createdByUser_backingField = value;
                this.OnPropertyChanged(new PropertyChangedEventArgs(nameof(createdByUser)));
            }
        }
        public Nullable<int> createdbyUserId
        {
            get => this.createdbyUserId_backingField;
            set
            {
                if (Nullable.Equals(this.createdbyUserId_backingField, value)) return;
                this.createdbyUserId_backingField = value;
                this.OnPropertyChanged(new PropertyChangedEventArgs(nameof(createdbyUserId)));
            }
        }
        public virtual ICollection<ProductTransfer> ProductTransfers
        {
            get => this.ProductTransfers_backingField;
            set
            {
                if (object.Equals(this.ProductTransfers_backingField, value)) return;
                this.ProductTransfers_backingField = value;
                this.OnPropertyChanged(new PropertyChangedEventArgs(nameof(ProductTransfers)));
            }
        }
        public virtual user user
        {
            get => this.user_backingField;
            set
            {
                if (object.Equals(this.user_backingField, value)) return;
                this.user_backingField = value;
                this.OnPropertyChanged(new PropertyChangedEventArgs(nameof(user)));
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

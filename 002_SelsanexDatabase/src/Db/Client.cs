namespace Selsanex.Database.Db {
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    using System.CodeDom.Compiler;
    using System.Diagnostics;

    [Table("Client")]
    public class Client : INotifyPropertyChanged
    {
        public Client()
        {
            this.CreditHistories = new HashSet<CreditHistory>();
            this.ClientTransactions = new HashSet<ClientTransaction>();
            this.PaymentLogs = new HashSet<PaymentLog>();
        }

        [GeneratedCode("PropertyChanged.Fody", "4.1.0.0")]
        [field: NonSerialized]
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        [GeneratedCode("PropertyChanged.Fody", "4.1.0.0")]
        [DebuggerNonUserCode]
        protected void OnPropertyChanged(System.ComponentModel.PropertyChangedEventArgs eventArgs) {
            var handler = PropertyChanged;
            if (handler != null) handler(this, eventArgs);
        }

        public int ClientId
        {
            get { return _clientId; }
            set
            {
                if (_clientId == value) return;
                _clientId = value;
                OnPropertyChanged(ClientArgs.ClientId);
            }
        }
        
        [StringLength(250)]
        public string firstname
        {
            get { return _firstname; }
            set
            {
                if (string.Equals(_firstname, value, StringComparison.Ordinal)) return;
                _firstname = value;
                OnPropertyChanged(ClientArgs.firstname);
            }
        }
        
        [StringLength(250)]
        public string lastname
        {
            get { return _lastname; }
            set
            {
                if (string.Equals(_lastname, value, StringComparison.Ordinal)) return;
                _lastname = value;
                OnPropertyChanged(ClientArgs.lastname);
            }
        }
        
        [StringLength(250)]
        public string gender
        {
            get { return _gender; }
            set
            {
                if (string.Equals(_gender, value, StringComparison.Ordinal)) return;
                _gender = value;
                OnPropertyChanged(ClientArgs.gender);
            }
        }
        
        [StringLength(250)]
        public string trn
        {
            get { return _trn; }
            set
            {
                if (string.Equals(_trn, value, StringComparison.Ordinal)) return;
                _trn = value;
                OnPropertyChanged(ClientArgs.trn);
            }
        }
        
        [StringLength(250)]
        public string accountnum
        {
            get { return _accountnum; }
            set
            {
                if (string.Equals(_accountnum, value, StringComparison.Ordinal)) return;
                _accountnum = value;
                OnPropertyChanged(ClientArgs.accountnum);
            }
        }
        
        [StringLength(250)]
        public string company
        {
            get { return _company; }
            set
            {
                if (string.Equals(_company, value, StringComparison.Ordinal)) return;
                _company = value;
                OnPropertyChanged(ClientArgs.company);
            }
        }
        
        [StringLength(250)]
        public string contact1
        {
            get { return _contact1; }
            set
            {
                if (string.Equals(_contact1, value, StringComparison.Ordinal)) return;
                _contact1 = value;
                OnPropertyChanged(ClientArgs.contact1);
            }
        }
        
        [StringLength(250)]
        public string contact2
        {
            get { return _contact2; }
            set
            {
                if (string.Equals(_contact2, value, StringComparison.Ordinal)) return;
                _contact2 = value;
                OnPropertyChanged(ClientArgs.contact2);
            }
        }
        
        [StringLength(250)]
        public string fax
        {
            get { return _fax; }
            set
            {
                if (string.Equals(_fax, value, StringComparison.Ordinal)) return;
                _fax = value;
                OnPropertyChanged(ClientArgs.fax);
            }
        }
        
        [StringLength(250)]
        public string email
        {
            get { return _email; }
            set
            {
                if (string.Equals(_email, value, StringComparison.Ordinal)) return;
                _email = value;
                OnPropertyChanged(ClientArgs.email);
            }
        }
        
        [StringLength(3)]
        public string gctExempt
        {
            get { return _gctExempt; }
            set
            {
                if (string.Equals(_gctExempt, value, StringComparison.Ordinal)) return;
                _gctExempt = value;
                OnPropertyChanged(ClientArgs.gctExempt);
            }
        }
        
        [StringLength(250)]
        public string active
        {
            get { return _active; }
            set
            {
                if (string.Equals(_active, value, StringComparison.Ordinal)) return;
                _active = value;
                OnPropertyChanged(ClientArgs.active);
            }
        }
        
        [StringLength(3)]
        public string checksAccepted
        {
            get { return _checksAccepted; }
            set
            {
                if (string.Equals(_checksAccepted, value, StringComparison.Ordinal)) return;
                _checksAccepted = value;
                OnPropertyChanged(ClientArgs.checksAccepted);
            }
        }
        
        public DateTime? dateRegistered
        {
            get { return _dateRegistered; }
            set
            {
                if (Nullable.Equals(_dateRegistered, value)) return;
                _dateRegistered = value;
                OnPropertyChanged(ClientArgs.dateRegistered);
            }
        }
        
        public decimal? terms
        {
            get { return _terms; }
            set
            {
                if (Nullable.Equals(_terms, value)) return;
                _terms = value;
                OnPropertyChanged(ClientArgs.terms);
            }
        }
        
        [StringLength(250)]
        public string clientCategory
        {
            get { return _clientCategory; }
            set
            {
                if (string.Equals(_clientCategory, value, StringComparison.Ordinal)) return;
                _clientCategory = value;
                OnPropertyChanged(ClientArgs.clientCategory);
            }
        }
        
        [StringLength(250)]
        public string clientNotes
        {
            get { return _clientNotes; }
            set
            {
                if (string.Equals(_clientNotes, value, StringComparison.Ordinal)) return;
                _clientNotes = value;
                OnPropertyChanged(ClientArgs.clientNotes);
            }
        }
        
        public decimal? creditlimit
        {
            get { return _creditlimit; }
            set
            {
                if (Nullable.Equals(_creditlimit, value)) return;
                _creditlimit = value;
                OnPropertyChanged(ClientArgs.creditlimit);
            }
        }
        
        public decimal? outstandingAmt
        {
            get { return _outstandingAmt; }
            set
            {
                if (Nullable.Equals(_outstandingAmt, value)) return;
                _outstandingAmt = value;
                OnPropertyChanged(ClientArgs.outstandingAmt);
            }
        }
        
        public decimal? availableCredit
        {
            get { return _availableCredit; }
            set
            {
                if (Nullable.Equals(_availableCredit, value)) return;
                _availableCredit = value;
                OnPropertyChanged(ClientArgs.availableCredit);
            }
        }
        
        public decimal? consignmentAmount
        {
            get { return _consignmentAmount; }
            set
            {
                if (Nullable.Equals(_consignmentAmount, value)) return;
                _consignmentAmount = value;
                OnPropertyChanged(ClientArgs.consignmentAmount);
            }
        }
        
        public int? imageId
        {
            get { return _imageId; }
            set
            {
                if (Nullable.Equals(_imageId, value)) return;
                _imageId = value;
                OnPropertyChanged(ClientArgs.imageId);
            }
        }
        
        [StringLength(250)]
        public string contactName1
        {
            get { return _contactName1; }
            set
            {
                if (string.Equals(_contactName1, value, StringComparison.Ordinal)) return;
                _contactName1 = value;
                OnPropertyChanged(ClientArgs.contactName1);
            }
        }
        
        [StringLength(250)]
        public string contactNumber1
        {
            get { return _contactNumber1; }
            set
            {
                if (string.Equals(_contactNumber1, value, StringComparison.Ordinal)) return;
                _contactNumber1 = value;
                OnPropertyChanged(ClientArgs.contactNumber1);
            }
        }
        
        [StringLength(250)]
        public string contactName2
        {
            get { return _contactName2; }
            set
            {
                if (string.Equals(_contactName2, value, StringComparison.Ordinal)) return;
                _contactName2 = value;
                OnPropertyChanged(ClientArgs.contactName2);
            }
        }
        
        [StringLength(250)]
        public string contactNumber2
        {
            get { return _contactNumber2; }
            set
            {
                if (string.Equals(_contactNumber2, value, StringComparison.Ordinal)) return;
                _contactNumber2 = value;
                OnPropertyChanged(ClientArgs.contactNumber2);
            }
        }
        
        public decimal? prepaidAmount
        {
            get { return _prepaidAmount; }
            set
            {
                if (Nullable.Equals(_prepaidAmount, value)) return;
                _prepaidAmount = value;
                OnPropertyChanged(ClientArgs.prepaidAmount);
            }
        }
        
        [StringLength(250)]
        public string clientType
        {
            get { return _clientType; }
            set
            {
                if (string.Equals(_clientType, value, StringComparison.Ordinal)) return;
                _clientType = value;
                OnPropertyChanged(ClientArgs.clientType);
            }
        }
        
        [StringLength(3)]
        public string Deleted
        {
            get { return _deleted; }
            set
            {
                if (string.Equals(_deleted, value, StringComparison.Ordinal)) return;
                _deleted = value;
                OnPropertyChanged(ClientArgs.Deleted);
            }
        }
        
        [StringLength(3)]
        public string overrideLimit
        {
            get { return _overrideLimit; }
            set
            {
                if (string.Equals(_overrideLimit, value, StringComparison.Ordinal)) return;
                _overrideLimit = value;
                OnPropertyChanged(ClientArgs.overrideLimit);
            }
        }
        
        [StringLength(3)]
        public string EnforcePO
        {
            get { return _EnforcePO; }
            set
            {
                if (string.Equals(_EnforcePO, value, StringComparison.Ordinal)) return;
                _EnforcePO = value;
                OnPropertyChanged(ClientArgs.EnforcePO);
            }
        }
        
        [StringLength(3)]
        public string isCardEnabled
        {
            get { return _isCardEnabled; }
            set
            {
                if (string.Equals(_isCardEnabled, value, StringComparison.Ordinal)) return;
                _isCardEnabled = value;
                OnPropertyChanged(ClientArgs.isCardEnabled);
            }
        }
        
        public string clientImage
        {
            get { return _clientImage; }
            set
            {
                if (string.Equals(_clientImage, value, StringComparison.Ordinal)) return;
                _clientImage = value;
                OnPropertyChanged(ClientArgs.clientImage);
            }
        }
        
        public int? lastTransactionId
        {
            get { return _lastTransactionId; }
            set
            {
                if (Nullable.Equals(_lastTransactionId, value)) return;
                _lastTransactionId = value;
                OnPropertyChanged(ClientArgs.lastTransactionId);
            }
        }
        
        public DateTime? DateOfBirth
        {
            get { return _dateOfBirth; }
            set
            {
                if (Nullable.Equals(_dateOfBirth, value)) return;
                _dateOfBirth = value;
                OnPropertyChanged(ClientArgs.DateOfBirth);
            }
        }
        
        [StringLength(11)]
        public string AnniversaryDate
        {
            get { return _anniversaryDate; }
            set
            {
                if (string.Equals(_anniversaryDate, value, StringComparison.Ordinal)) return;
                _anniversaryDate = value;
                OnPropertyChanged(ClientArgs.AnniversaryDate);
            }
        }
        
        public decimal? BroughtForward
        {
            get { return _broughtForward; }
            set
            {
                if (Nullable.Equals(_broughtForward, value)) return;
                _broughtForward = value;
                OnPropertyChanged(ClientArgs.BroughtForward);
            }
        }
        
        [StringLength(500)]
        public string addressLine1
        {
            get { return _addressLine1; }
            set
            {
                if (string.Equals(_addressLine1, value, StringComparison.Ordinal)) return;
                _addressLine1 = value;
                OnPropertyChanged(ClientArgs.addressLine1);
            }
        }
        
        [StringLength(500)]
        public string addressLine2
        {
            get { return _addressLine2; }
            set
            {
                if (string.Equals(_addressLine2, value, StringComparison.Ordinal)) return;
                _addressLine2 = value;
                OnPropertyChanged(ClientArgs.addressLine2);
            }
        }
        
        [StringLength(500)]
        public string addressCity
        {
            get { return _addressCity; }
            set
            {
                if (string.Equals(_addressCity, value, StringComparison.Ordinal)) return;
                _addressCity = value;
                OnPropertyChanged(ClientArgs.addressCity);
            }
        }
        
        [StringLength(500)]
        public string addressParishState
        {
            get { return _addressParishState; }
            set
            {
                if (string.Equals(_addressParishState, value, StringComparison.Ordinal)) return;
                _addressParishState = value;
                OnPropertyChanged(ClientArgs.addressParishState);
            }
        }
        
        [StringLength(500)]
        public string addressCountry
        {
            get { return _addressCountry; }
            set
            {
                if (string.Equals(_addressCountry, value, StringComparison.Ordinal)) return;
                _addressCountry = value;
                OnPropertyChanged(ClientArgs.addressCountry);
            }
        }
        
        public decimal? availableLoyalty
        {
            get { return _availableLoyalty; }
            set
            {
                if (Nullable.Equals(_availableLoyalty, value)) return;
                _availableLoyalty = value;
                OnPropertyChanged(ClientArgs.availableLoyalty);
            }
        }
        
        public Guid? CompanyId
        {
            get { return _companyId; }
            set
            {
                if (Nullable.Equals(_companyId, value)) return;
                _companyId = value;
                OnPropertyChanged(ClientArgs.CompanyId);
            }
        }
        
        public DateTime? MembershipExpires
        {
            get { return _membershipExpires; }
            set
            {
                if (Nullable.Equals(_membershipExpires, value)) return;
                _membershipExpires = value;
                OnPropertyChanged(ClientArgs.MembershipExpires);
            }
        }

        public virtual ICollection<CreditHistory> CreditHistories
        {
            get { return _creditHistories; }
            set
            {
                if (Equals(_creditHistories, value)) return;
                _creditHistories = value;
                OnPropertyChanged(ClientArgs.CreditHistories);
            }
        }
        public virtual ICollection<ClientTransaction> ClientTransactions
        {
            get { return _clientTransactions; }
            set
            {
                if (Equals(_clientTransactions, value)) return;
                _clientTransactions = value;
                OnPropertyChanged(ClientArgs.ClientTransactions);
            }
        }
        public virtual ICollection<PaymentLog> PaymentLogs
        {
            get { return _paymentLogs; }
            set
            {
                if (Equals(_paymentLogs, value)) return;
                _paymentLogs = value;
                OnPropertyChanged(ClientArgs.PaymentLogs);
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _clientId;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _firstname;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _lastname;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _gender;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _trn;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _accountnum;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _company;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _contact1;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _contact2;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _fax;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _email;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _gctExempt;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _active;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _checksAccepted;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private DateTime? _dateRegistered;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal? _terms;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _clientCategory;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _clientNotes;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal? _creditlimit;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal? _outstandingAmt;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal? _availableCredit;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal? _consignmentAmount;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int? _imageId;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _contactName1;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _contactNumber1;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _contactName2;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _contactNumber2;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal? _prepaidAmount;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _clientType;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _deleted;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _overrideLimit;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _EnforcePO;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _isCardEnabled;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _clientImage;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int? _lastTransactionId;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private DateTime? _dateOfBirth;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _anniversaryDate;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal? _broughtForward;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _addressLine1;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _addressLine2;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _addressCity;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _addressParishState;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _addressCountry;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal? _availableLoyalty;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Guid? _companyId;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private DateTime? _membershipExpires;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private ICollection<CreditHistory> _creditHistories;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private ICollection<ClientTransaction> _clientTransactions;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private ICollection<PaymentLog> _paymentLogs;
    }

    public static class ClientArgs {
        public static readonly PropertyChangedEventArgs ClientId = new PropertyChangedEventArgs("ClientId");
        public static readonly PropertyChangedEventArgs firstname = new PropertyChangedEventArgs("firstname");
        public static readonly PropertyChangedEventArgs lastname = new PropertyChangedEventArgs("lastname");
        public static readonly PropertyChangedEventArgs gender = new PropertyChangedEventArgs("gender");
        public static readonly PropertyChangedEventArgs trn = new PropertyChangedEventArgs("trn");
        public static readonly PropertyChangedEventArgs accountnum = new PropertyChangedEventArgs("accountnum");
        public static readonly PropertyChangedEventArgs company = new PropertyChangedEventArgs("company");
        public static readonly PropertyChangedEventArgs contact1 = new PropertyChangedEventArgs("contact1");
        public static readonly PropertyChangedEventArgs contact2 = new PropertyChangedEventArgs("contact2");
        public static readonly PropertyChangedEventArgs fax = new PropertyChangedEventArgs("fax");
        public static readonly PropertyChangedEventArgs email = new PropertyChangedEventArgs("email");
        public static readonly PropertyChangedEventArgs gctExempt = new PropertyChangedEventArgs("gctExempt");
        public static readonly PropertyChangedEventArgs active = new PropertyChangedEventArgs("active");
        public static readonly PropertyChangedEventArgs checksAccepted = new PropertyChangedEventArgs("checksAccepted");
        public static readonly PropertyChangedEventArgs dateRegistered = new PropertyChangedEventArgs("dateRegistered");
        public static readonly PropertyChangedEventArgs terms = new PropertyChangedEventArgs("terms");
        public static readonly PropertyChangedEventArgs clientCategory = new PropertyChangedEventArgs("clientCategory");
        public static readonly PropertyChangedEventArgs clientNotes = new PropertyChangedEventArgs("clientNotes");
        public static readonly PropertyChangedEventArgs creditlimit = new PropertyChangedEventArgs("creditlimit");
        public static readonly PropertyChangedEventArgs outstandingAmt = new PropertyChangedEventArgs("outstandingAmt");
        public static readonly PropertyChangedEventArgs availableCredit = new PropertyChangedEventArgs("availableCredit");
        public static readonly PropertyChangedEventArgs consignmentAmount = new PropertyChangedEventArgs("consignmentAmount");
        public static readonly PropertyChangedEventArgs imageId = new PropertyChangedEventArgs("imageId");
        public static readonly PropertyChangedEventArgs contactName1 = new PropertyChangedEventArgs("contactName1");
        public static readonly PropertyChangedEventArgs contactNumber1 = new PropertyChangedEventArgs("contactNumber1");
        public static readonly PropertyChangedEventArgs contactName2 = new PropertyChangedEventArgs("contactName2");
        public static readonly PropertyChangedEventArgs contactNumber2 = new PropertyChangedEventArgs("contactNumber2");
        public static readonly PropertyChangedEventArgs prepaidAmount = new PropertyChangedEventArgs("prepaidAmount");
        public static readonly PropertyChangedEventArgs clientType = new PropertyChangedEventArgs("clientType");
        public static readonly PropertyChangedEventArgs Deleted = new PropertyChangedEventArgs("Deleted");
        public static readonly PropertyChangedEventArgs overrideLimit = new PropertyChangedEventArgs("overrideLimit");
        public static readonly PropertyChangedEventArgs EnforcePO = new PropertyChangedEventArgs("EnforcePO");
        public static readonly PropertyChangedEventArgs isCardEnabled = new PropertyChangedEventArgs("isCardEnabled");
        public static readonly PropertyChangedEventArgs clientImage = new PropertyChangedEventArgs("clientImage");
        public static readonly PropertyChangedEventArgs lastTransactionId = new PropertyChangedEventArgs("lastTransactionId");
        public static readonly PropertyChangedEventArgs DateOfBirth = new PropertyChangedEventArgs("DateOfBirth");
        public static readonly PropertyChangedEventArgs AnniversaryDate = new PropertyChangedEventArgs("AnniversaryDate");
        public static readonly PropertyChangedEventArgs BroughtForward = new PropertyChangedEventArgs("BroughtForward");
        public static readonly PropertyChangedEventArgs addressLine1 = new PropertyChangedEventArgs("addressLine1");
        public static readonly PropertyChangedEventArgs addressLine2 = new PropertyChangedEventArgs("addressLine2");
        public static readonly PropertyChangedEventArgs addressCity = new PropertyChangedEventArgs("addressCity");
        public static readonly PropertyChangedEventArgs addressParishState = new PropertyChangedEventArgs("addressParishState");
        public static readonly PropertyChangedEventArgs addressCountry = new PropertyChangedEventArgs("addressCountry");
        public static readonly PropertyChangedEventArgs availableLoyalty = new PropertyChangedEventArgs("availableLoyalty");
        public static readonly PropertyChangedEventArgs CompanyId = new PropertyChangedEventArgs("CompanyId");
        public static readonly PropertyChangedEventArgs MembershipExpires = new PropertyChangedEventArgs("MembershipExpires");
        public static readonly PropertyChangedEventArgs CreditHistories = new PropertyChangedEventArgs("CreditHistories");
        public static readonly PropertyChangedEventArgs ClientTransactions = new PropertyChangedEventArgs("ClientTransactions");
        public static readonly PropertyChangedEventArgs PaymentLogs = new PropertyChangedEventArgs("PaymentLogs");
    }
}

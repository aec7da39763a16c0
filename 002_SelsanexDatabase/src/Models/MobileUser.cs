/*
 * Holds one user's account, personal, loan and login values as properties that raise
 * PropertyChanged only when an assignment actually changes the stored value, so bound listeners
 * avoid spurious refreshes. Each property pairs a private backing field with a getter that returns
 * it and a setter that compares, stores and then notifies under the property's own name.
 * GetMobileUser builds a separate instance carrying four values from a user record and leaves the
 * rest at their defaults. No setter validates or transforms its input, so any value, including
 * null, is stored exactly as given.
 */
namespace Selsanex.Database.Models
{
    using System;
    using System.ComponentModel;
    using System.Diagnostics;
    public class MobileUser : INotifyPropertyChanged
    {
        #region Fields
        /// <summary>
        /// The backing fields are hidden from debugger variable windows so only the public
        /// properties appear there. Within this class each field is read and written only through
        /// its matching property below.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _userId;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _username;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _firstname;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _lastname;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _trn;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _password;
        /// <summary>
        /// The nullable fields start as null, so their properties read null on a fresh instance
        /// until something is assigned.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Nullable<int> _imageId;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Nullable<System.DateTime> _dateHired;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Nullable<System.DateTime> _lastLoginDate;
        /// <summary>
        /// _Deleted and _isAuthorized are strings rather than booleans. The code gives them no
        /// fixed set of values and compares them ordinally like any other text.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _Deleted;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _isAuthorized;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _swipeID;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _Department;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _trnActual;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _nisNumber;
        /// <summary>
        /// The four decimal loan fields are stored independently. Nothing here computes one from
        /// another, so keeping them consistent is up to whoever assigns them.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Nullable<decimal> _LoanTotal;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Nullable<decimal> _TotalPayment;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Nullable<decimal> _Balance;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Nullable<decimal> _Installment;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Nullable<System.DateTime> _LoanDate;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _loanDescription;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _userImage;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _lastLoggedInPC;
        /// <summary>
        /// _isLoggedIn and _isLocked have three states: null is distinct from false, and moving
        /// between the two counts as a change that raises the event.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Nullable<bool> _isLoggedIn;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Nullable<bool> _isLocked;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _EmailAddress;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Nullable<int> _DepartmentId;
        #endregion
    
        #region Properties
        /// <summary>
        /// The int key uses plain != because a non-nullable int has no null case. Setting 0 on a
        /// new instance raises nothing, since the field already defaults to 0.
        /// </summary>
        public int userId
        {
            get
            {
                return this._userId;
            }
            set
            {
                #pragma warning disable 168
                MobileUser obj = this;
                #pragma warning restore 168
                bool flagChanged = false;
                if (this._userId != value)
                {
                    // The field is assigned before the event is raised, so handlers that read
                    // userId inside the callback already see the new value.
                    this._userId = value;
                    flagChanged = true;
                }
                if (flagChanged)
                {
                    // With no subscribers the change is stored silently. The string passed must
                    // match the property name exactly, or bound listeners will not refresh.
                    if (this.PropertyChanged != null)
                        this.PropertyChanged(this, new PropertyChangedEventArgs("userId"));
                }
            }
        }
        /// <summary>
        /// Ordinal comparison makes letter case count: changing "abc" to "ABC" raises username,
        /// while assigning the same "abc" again does not.
        /// </summary>
        public string username
        {
            get
            {
                return this._username;
            }
            set
            {
                #pragma warning disable 168
                MobileUser obj = this;
                #pragma warning restore 168
                bool flagChanged = false;
                if (!string.Equals(this._username, value, StringComparison.Ordinal))
                {
                    this._username = value;
                    flagChanged = true;
                }
                if (flagChanged)
                {
                    if (this.PropertyChanged != null)
                        this.PropertyChanged(this, new PropertyChangedEventArgs("username"));
                }
            }
        }
        /// <summary>
        /// Null and the empty string differ under string.Equals. Assigning "" to a null firstname
        /// stores it and raises the event, while assigning null over null raises nothing.
        /// </summary>
        public string firstname
        {
            get
            {
                return this._firstname;
            }
            set
            {
                #pragma warning disable 168
                MobileUser obj = this;
                #pragma warning restore 168
                bool flagChanged = false;
                if (!string.Equals(this._firstname, value, StringComparison.Ordinal))
                {
                    this._firstname = value;
                    flagChanged = true;
                }
                if (flagChanged)
                {
                    if (this.PropertyChanged != null)
                        this.PropertyChanged(this, new PropertyChangedEventArgs("firstname"));
                }
            }
        }
        /// <summary>
        /// Values are stored untrimmed, so " x" and "x" count as different and a trailing space
        /// alone triggers a notification.
        /// </summary>
        public string lastname
        {
            get
            {
                return this._lastname;
            }
            set
            {
                #pragma warning disable 168
                MobileUser obj = this;
                #pragma warning restore 168
                bool flagChanged = false;
                if (!string.Equals(this._lastname, value, StringComparison.Ordinal))
                {
                    this._lastname = value;
                    flagChanged = true;
                }
                if (flagChanged)
                {
                    if (this.PropertyChanged != null)
                        this.PropertyChanged(this, new PropertyChangedEventArgs("lastname"));
                }
            }
        }
        /// <summary>
        /// Stored as free text with no format check. trnActual is a separate field, and this class
        /// never keeps the two in step.
        /// </summary>
        public string trn
        {
            get
            {
                return this._trn;
            }
            set
            {
                #pragma warning disable 168
                MobileUser obj = this;
                #pragma warning restore 168
                bool flagChanged = false;
                if (!string.Equals(this._trn, value, StringComparison.Ordinal))
                {
                    this._trn = value;
                    flagChanged = true;
                }
                if (flagChanged)
                {
                    if (this.PropertyChanged != null)
                        this.PropertyChanged(this, new PropertyChangedEventArgs("trn"));
                }
            }
        }
        /// <summary>
        /// The setter stores whatever string it receives and announces the change by name like the
        /// other properties. The event arguments carry only the name, not the value.
        /// </summary>
        public string password
        {
            get
            {
                return this._password;
            }
            set
            {
                #pragma warning disable 168
                MobileUser obj = this;
                #pragma warning restore 168
                bool flagChanged = false;
                if (!string.Equals(this._password, value, StringComparison.Ordinal))
                {
                    this._password = value;
                    flagChanged = true;
                }
                if (flagChanged)
                {
                    if (this.PropertyChanged != null)
                        this.PropertyChanged(this, new PropertyChangedEventArgs("password"));
                }
            }
        }
        /// <summary>
        /// System.Nullable.Equals treats two nulls as equal and null against any number as
        /// different. Clearing a set imageId to null raises the event, and clearing it again raises
        /// nothing.
        /// </summary>
        public Nullable<int> imageId
        {
            get
            {
                return this._imageId;
            }
            set
            {
                #pragma warning disable 168
                MobileUser obj = this;
                #pragma warning restore 168
                bool flagChanged = false;
                if (!System.Nullable.Equals(this._imageId, value))
                {
                    this._imageId = value;
                    flagChanged = true;
                }
                if (flagChanged)
                {
                    if (this.PropertyChanged != null)
                        this.PropertyChanged(this, new PropertyChangedEventArgs("imageId"));
                }
            }
        }
        /// <summary>
        /// Nullable.Equals on DateTime compares ticks only. Reassigning the same instant with a
        /// different DateTimeKind counts as no change, so the old value stays and no event is
        /// raised.
        /// </summary>
        public Nullable<System.DateTime> dateHired
        {
            get
            {
                return this._dateHired;
            }
            set
            {
                #pragma warning disable 168
                MobileUser obj = this;
                #pragma warning restore 168
                bool flagChanged = false;
                if (!System.Nullable.Equals(this._dateHired, value))
                {
                    this._dateHired = value;
                    flagChanged = true;
                }
                if (flagChanged)
                {
                    if (this.PropertyChanged != null)
                        this.PropertyChanged(this, new PropertyChangedEventArgs("dateHired"));
                }
            }
        }
        /// <summary>
        /// Any tick difference counts as a change, so assigning the current time on every call
        /// raises lastLoginDate each time, even when the values are one tick apart.
        /// </summary>
        public Nullable<System.DateTime> lastLoginDate
        {
            get
            {
                return this._lastLoginDate;
            }
            set
            {
                #pragma warning disable 168
                MobileUser obj = this;
                #pragma warning restore 168
                bool flagChanged = false;
                if (!System.Nullable.Equals(this._lastLoginDate, value))
                {
                    this._lastLoginDate = value;
                    flagChanged = true;
                }
                if (flagChanged)
                {
                    if (this.PropertyChanged != null)
                        this.PropertyChanged(this, new PropertyChangedEventArgs("lastLoginDate"));
                }
            }
        }
        /// <summary>
        /// Assigning the same text is a no-op, while any change, including one only in letter case,
        /// raises Deleted.
        /// </summary>
        public string Deleted
        {
            get
            {
                return this._Deleted;
            }
            set
            {
                #pragma warning disable 168
                MobileUser obj = this;
                #pragma warning restore 168
                bool flagChanged = false;
                if (!string.Equals(this._Deleted, value, StringComparison.Ordinal))
                {
                    this._Deleted = value;
                    flagChanged = true;
                }
                if (flagChanged)
                {
                    if (this.PropertyChanged != null)
                        this.PropertyChanged(this, new PropertyChangedEventArgs("Deleted"));
                }
            }
        }
        /// <summary>
        /// Compared ordinally like every string here. Null is a legal value, and moving to or from
        /// null counts as a change.
        /// </summary>
        public string isAuthorized
        {
            get
            {
                return this._isAuthorized;
            }
            set
            {
                #pragma warning disable 168
                MobileUser obj = this;
                #pragma warning restore 168
                bool flagChanged = false;
                if (!string.Equals(this._isAuthorized, value, StringComparison.Ordinal))
                {
                    this._isAuthorized = value;
                    flagChanged = true;
                }
                if (flagChanged)
                {
                    if (this.PropertyChanged != null)
                        this.PropertyChanged(this, new PropertyChangedEventArgs("isAuthorized"));
                }
            }
        }
        /// <summary>
        /// Stored verbatim with leading zeros and spacing kept, so "007" and "7" are different
        /// values and each raises swipeID when assigned over the other.
        /// </summary>
        public string swipeID
        {
            get
            {
                return this._swipeID;
            }
            set
            {
                #pragma warning disable 168
                MobileUser obj = this;
                #pragma warning restore 168
                bool flagChanged = false;
                if (!string.Equals(this._swipeID, value, StringComparison.Ordinal))
                {
                    this._swipeID = value;
                    flagChanged = true;
                }
                if (flagChanged)
                {
                    if (this.PropertyChanged != null)
                        this.PropertyChanged(this, new PropertyChangedEventArgs("swipeID"));
                }
            }
        }
        /// <summary>
        /// Department text and DepartmentId are independent properties; setting one neither updates
        /// nor notifies for the other.
        /// </summary>
        public string Department
        {
            get
            {
                return this._Department;
            }
            set
            {
                #pragma warning disable 168
                MobileUser obj = this;
                #pragma warning restore 168
                bool flagChanged = false;
                if (!string.Equals(this._Department, value, StringComparison.Ordinal))
                {
                    this._Department = value;
                    flagChanged = true;
                }
                if (flagChanged)
                {
                    if (this.PropertyChanged != null)
                        this.PropertyChanged(this, new PropertyChangedEventArgs("Department"));
                }
            }
        }
        /// <summary>
        /// Kept separate from trn with its own backing field and event name, so a listener watching
        /// trn is not told when this one changes.
        /// </summary>
        public string trnActual
        {
            get
            {
                return this._trnActual;
            }
            set
            {
                #pragma warning disable 168
                MobileUser obj = this;
                #pragma warning restore 168
                bool flagChanged = false;
                if (!string.Equals(this._trnActual, value, StringComparison.Ordinal))
                {
                    this._trnActual = value;
                    flagChanged = true;
                }
                if (flagChanged)
                {
                    if (this.PropertyChanged != null)
                        this.PropertyChanged(this, new PropertyChangedEventArgs("trnActual"));
                }
            }
        }
        /// <summary>
        /// Another free-text identifier with the same ordinal, store-then-notify setter and no
        /// format check.
        /// </summary>
        public string nisNumber
        {
            get
            {
                return this._nisNumber;
            }
            set
            {
                #pragma warning disable 168
                MobileUser obj = this;
                #pragma warning restore 168
                bool flagChanged = false;
                if (!string.Equals(this._nisNumber, value, StringComparison.Ordinal))
                {
                    this._nisNumber = value;
                    flagChanged = true;
                }
                if (flagChanged)
                {
                    if (this.PropertyChanged != null)
                        this.PropertyChanged(this, new PropertyChangedEventArgs("nisNumber"));
                }
            }
        }
        /// <summary>
        /// Decimal equality ignores scale. Changing LoanTotal from 1.0 to 1.00 keeps the old value
        /// and raises nothing, while changing 1.0 to 1.01 raises LoanTotal.
        /// </summary>
        public Nullable<decimal> LoanTotal
        {
            get
            {
                return this._LoanTotal;
            }
            set
            {
                #pragma warning disable 168
                MobileUser obj = this;
                #pragma warning restore 168
                bool flagChanged = false;
                if (!System.Nullable.Equals(this._LoanTotal, value))
                {
                    this._LoanTotal = value;
                    flagChanged = true;
                }
                if (flagChanged)
                {
                    if (this.PropertyChanged != null)
                        this.PropertyChanged(this, new PropertyChangedEventArgs("LoanTotal"));
                }
            }
        }
        /// <summary>
        /// Each loan figure raises only its own name and nothing recomputes the others. A listener
        /// that needs a derived value must therefore watch all of them.
        /// </summary>
        public Nullable<decimal> TotalPayment
        {
            get
            {
                return this._TotalPayment;
            }
            set
            {
                #pragma warning disable 168
                MobileUser obj = this;
                #pragma warning restore 168
                bool flagChanged = false;
                if (!System.Nullable.Equals(this._TotalPayment, value))
                {
                    this._TotalPayment = value;
                    flagChanged = true;
                }
                if (flagChanged)
                {
                    if (this.PropertyChanged != null)
                        this.PropertyChanged(this, new PropertyChangedEventArgs("TotalPayment"));
                }
            }
        }
        /// <summary>
        /// Nullable.Equals keeps null distinct from 0, so moving Balance from null to 0 stores the
        /// zero and raises the event.
        /// </summary>
        public Nullable<decimal> Balance
        {
            get
            {
                return this._Balance;
            }
            set
            {
                #pragma warning disable 168
                MobileUser obj = this;
                #pragma warning restore 168
                bool flagChanged = false;
                if (!System.Nullable.Equals(this._Balance, value))
                {
                    this._Balance = value;
                    flagChanged = true;
                }
                if (flagChanged)
                {
                    if (this.PropertyChanged != null)
                        this.PropertyChanged(this, new PropertyChangedEventArgs("Balance"));
                }
            }
        }
        /// <summary>
        /// Stored as given with no sign or range check, so negative or zero amounts are accepted
        /// and notified like any other change.
        /// </summary>
        public Nullable<decimal> Installment
        {
            get
            {
                return this._Installment;
            }
            set
            {
                #pragma warning disable 168
                MobileUser obj = this;
                #pragma warning restore 168
                bool flagChanged = false;
                if (!System.Nullable.Equals(this._Installment, value))
                {
                    this._Installment = value;
                    flagChanged = true;
                }
                if (flagChanged)
                {
                    if (this.PropertyChanged != null)
                        this.PropertyChanged(this, new PropertyChangedEventArgs("Installment"));
                }
            }
        }
        /// <summary>
        /// Compared by ticks through Nullable.Equals like the other dates; going from null to a
        /// date, or from a date to null, raises LoanDate.
        /// </summary>
        public Nullable<System.DateTime> LoanDate
        {
            get
            {
                return this._LoanDate;
            }
            set
            {
                #pragma warning disable 168
                MobileUser obj = this;
                #pragma warning restore 168
                bool flagChanged = false;
                if (!System.Nullable.Equals(this._LoanDate, value))
                {
                    this._LoanDate = value;
                    flagChanged = true;
                }
                if (flagChanged)
                {
                    if (this.PropertyChanged != null)
                        this.PropertyChanged(this, new PropertyChangedEventArgs("LoanDate"));
                }
            }
        }
        /// <summary>
        /// Free text held beside the loan figures; it is compared ordinally and raises
        /// loanDescription alone.
        /// </summary>
        public string loanDescription
        {
            get
            {
                return this._loanDescription;
            }
            set
            {
                #pragma warning disable 168
                MobileUser obj = this;
                #pragma warning restore 168
                bool flagChanged = false;
                if (!string.Equals(this._loanDescription, value, StringComparison.Ordinal))
                {
                    this._loanDescription = value;
                    flagChanged = true;
                }
                if (flagChanged)
                {
                    if (this.PropertyChanged != null)
                        this.PropertyChanged(this, new PropertyChangedEventArgs("loanDescription"));
                }
            }
        }
        /// <summary>
        /// Held as a string with no link enforced to imageId, so the two can hold unrelated values
        /// and each notifies under its own name.
        /// </summary>
        public string userImage
        {
            get
            {
                return this._userImage;
            }
            set
            {
                #pragma warning disable 168
                MobileUser obj = this;
                #pragma warning restore 168
                bool flagChanged = false;
                if (!string.Equals(this._userImage, value, StringComparison.Ordinal))
                {
                    this._userImage = value;
                    flagChanged = true;
                }
                if (flagChanged)
                {
                    if (this.PropertyChanged != null)
                        this.PropertyChanged(this, new PropertyChangedEventArgs("userImage"));
                }
            }
        }
        /// <summary>
        /// Assigning the same text on each login raises nothing, so a listener sees an event only
        /// when the value differs from the last one.
        /// </summary>
        public string lastLoggedInPC
        {
            get
            {
                return this._lastLoggedInPC;
            }
            set
            {
                #pragma warning disable 168
                MobileUser obj = this;
                #pragma warning restore 168
                bool flagChanged = false;
                if (!string.Equals(this._lastLoggedInPC, value, StringComparison.Ordinal))
                {
                    this._lastLoggedInPC = value;
                    flagChanged = true;
                }
                if (flagChanged)
                {
                    if (this.PropertyChanged != null)
                        this.PropertyChanged(this, new PropertyChangedEventArgs("lastLoggedInPC"));
                }
            }
        }
        /// <summary>
        /// Nullable&lt;bool&gt; has three states, so going from null to false raises isLoggedIn
        /// even though neither value is true.
        /// </summary>
        public Nullable<bool> isLoggedIn
        {
            get
            {
                return this._isLoggedIn;
            }
            set
            {
                #pragma warning disable 168
                MobileUser obj = this;
                #pragma warning restore 168
                bool flagChanged = false;
                if (!System.Nullable.Equals(this._isLoggedIn, value))
                {
                    this._isLoggedIn = value;
                    flagChanged = true;
                }
                if (flagChanged)
                {
                    if (this.PropertyChanged != null)
                        this.PropertyChanged(this, new PropertyChangedEventArgs("isLoggedIn"));
                }
            }
        }
        /// <summary>
        /// The flag is only stored and announced. Nothing in this class reads it, and GetMobileUser
        /// does not copy it.
        /// </summary>
        public Nullable<bool> isLocked
        {
            get
            {
                return this._isLocked;
            }
            set
            {
                #pragma warning disable 168
                MobileUser obj = this;
                #pragma warning restore 168
                bool flagChanged = false;
                if (!System.Nullable.Equals(this._isLocked, value))
                {
                    this._isLocked = value;
                    flagChanged = true;
                }
                if (flagChanged)
                {
                    if (this.PropertyChanged != null)
                        this.PropertyChanged(this, new PropertyChangedEventArgs("isLocked"));
                }
            }
        }
        /// <summary>
        /// No format check is made, and under ordinal comparison a difference in letter case alone
        /// counts as a change.
        /// </summary>
        public string EmailAddress
        {
            get
            {
                return this._EmailAddress;
            }
            set
            {
                #pragma warning disable 168
                MobileUser obj = this;
                #pragma warning restore 168
                bool flagChanged = false;
                if (!string.Equals(this._EmailAddress, value, StringComparison.Ordinal))
                {
                    this._EmailAddress = value;
                    flagChanged = true;
                }
                if (flagChanged)
                {
                    if (this.PropertyChanged != null)
                        this.PropertyChanged(this, new PropertyChangedEventArgs("EmailAddress"));
                }
            }
        }
        /// <summary>
        /// Compared with Nullable.Equals, so null and 0 are different ids and moving between them
        /// raises DepartmentId.
        /// </summary>
        public Nullable<int> DepartmentId
        {
            get
            {
                return this._DepartmentId;
            }
            set
            {
                #pragma warning disable 168
                MobileUser obj = this;
                #pragma warning restore 168
                bool flagChanged = false;
                if (!System.Nullable.Equals(this._DepartmentId, value))
                {
                    this._DepartmentId = value;
                    flagChanged = true;
                }
                if (flagChanged)
                {
                    if (this.PropertyChanged != null)
                        this.PropertyChanged(this, new PropertyChangedEventArgs("DepartmentId"));
                }
            }
        }
        #endregion
    
        #region Methods
        /// <summary>
        /// Builds a new instance from the given record rather than filling this one. Only userId,
        /// username, firstname and lastname are copied, and every other property keeps its default.
        /// The initializer runs each setter, but the new object has no subscribers yet, so no event
        /// fires. A null user throws NullReferenceException on the first member read.
        /// </summary>
        public MobileUser GetMobileUser(Db.user user)
        {
            return new MobileUser
            {
                userId = user.userId,
                username = user.username,
                firstname = user.firstname,
                lastname = user.lastname,
            };
        }
        #endregion
    
        #region INotifyPropertyChanged Interface Impl
        /// <summary>
        /// The field: target applies NonSerialized to the compiler-generated delegate field behind
        /// the event, so serializers that honour that attribute skip the subscriber list.
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Copies the delegate into a local before the null test, so the invocation uses one
        /// snapshot even if a handler unsubscribes in between. The property setters above read
        /// PropertyChanged directly instead of calling this helper. DebuggerNonUserCode lets the
        /// debugger step over it when Just My Code is on.
        /// </summary>
        [DebuggerNonUserCode]
        protected void RaisePropertyChanged(PropertyChangedEventArgs eventArgs)
        {
            #pragma warning disable 168
            MobileUser obj = this;
            #pragma warning restore 168
            PropertyChangedEventHandler h = this.PropertyChanged;
            if (h != null)
                h(this, eventArgs);
        }
        #endregion
    }
}

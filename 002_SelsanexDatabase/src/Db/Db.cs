using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity;
using System.Data.Entity.Infrastructure;
using System.Data.Entity.ModelConfiguration.Conventions;
using System.Diagnostics;
namespace Selsanex.Database.Db
{
	[Table("CreditHistory")]
	public class CreditHistory : INotifyPropertyChanged
	{
		private int _creditHistoryId;

		private int? _clientId;

		private DateTime _adjustedDate;

		private string _description;

		private string _ajustedBy;

		private decimal? _adjustedAmount;

		private decimal? _availableCredit;

		private int? _TransactionId;

		private Client _Client;

		public int creditHistoryId
		{
			get
			{
				return _creditHistoryId;
			}
			set
			{
				if (_creditHistoryId != value)
				{
					_creditHistoryId = value;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs(nameof(creditHistoryId)));
				}
			}
		}
		public int? clientId
		{
			get
			{
				return _clientId;
			}
			set
			{
				if (!(_clientId == value))
				{
					_clientId = value;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs(nameof(clientId)));
				}
			}
		}
		public DateTime adjustedDate
		{
			get
			{
				return _adjustedDate;
			}
			set
			{
				if (!(_adjustedDate == value))
				{
					_adjustedDate = value;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs(nameof(adjustedDate)));
				}
			}
		}
		[StringLength(250)]
		public string description
		{
			get
			{
				return _description;
			}
			set
			{
				if (!(_description == value))
				{
					_description = value;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs(nameof(description)));
				}
			}
		}
		[StringLength(150)]
		public string ajustedBy
		{
			get
			{
				return _ajustedBy;
			}
			set
			{
				if (!(_ajustedBy == value))
				{
					_ajustedBy = value;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs(nameof(ajustedBy)));
				}
			}
		}
		public decimal? adjustedAmount
		{
			get
			{
				return _adjustedAmount;
			}
			set
			{
				if (!(_adjustedAmount == value))
				{
					_adjustedAmount = value;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs(nameof(adjustedAmount)));
				}
			}
		}
		public decimal? availableCredit
		{
			get
			{
				return _availableCredit;
			}
			set
			{
				if (!(_availableCredit == value))
				{
					_availableCredit = value;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs(nameof(availableCredit)));
				}
			}
		}
		public int? TransactionId
		{
			get
			{
				return _TransactionId;
			}
			set
			{
				if (!(_TransactionId == value))
				{
					_TransactionId = value;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs(nameof(TransactionId)));
				}
			}
		}
		public virtual Client Client
		{
			get
			{
				return _Client;
			}
			set
			{
				if (!object.Equals(_Client, value))
				{
					_Client = value;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs(nameof(Client)));
				}
			}
		}
		[GeneratedCode("PropertyChanged.Fody", "4.1.0.0")]
		[field: NonSerialized]
		public event PropertyChangedEventHandler PropertyChanged;

		[GeneratedCode("PropertyChanged.Fody", "4.1.0.0")]
		[DebuggerNonUserCode]
		protected void OnPropertyChanged(System.ComponentModel.PropertyChangedEventArgs eventArgs)
		{
			PropertyChangedEventHandler handler = this.PropertyChanged;
			if (handler != null)
			{
				handler(this, eventArgs);
			}
		}
	}
	[Table("Category")]
	[Serializable]
	public class Category : INotifyPropertyChanged
	{
		private int _categoryId;

		private int? _departmentId;

		private string _category;

		private string _Deleted;

		private decimal? _discount;

		private string _onSale;

		private decimal? _discountQty;

		private int _ExpenseAccountId;

		private string _ExpenseAccount;

		private int _IncomeAccountId;

		private string _IncomeAccount;

		private Department _Department;

		private ICollection<Product> _Products;

		public int categoryId
		{
			get
			{
				return _categoryId;
			}
			set
			{
				if (_categoryId != value)
				{
					_categoryId = value;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs(nameof(categoryId)));
				}
			}
		}
		public int? departmentId
		{
			get
			{
				return _departmentId;
			}
			set
			{
				if (!(_departmentId == value))
				{
					_departmentId = value;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs(nameof(departmentId)));
				}
			}
		}
		[Column("category")]
		[StringLength(250)]
		public string category1
		{
			get
			{
				return _category;
			}
			set
			{
				if (!(_category == value))
				{
					_category = value;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs(nameof(category1)));
				}
			}
		}
		[StringLength(3)]
		public string Deleted
		{
			get
			{
				return _Deleted;
			}
			set
			{
				if (!(_Deleted == value))
				{
					_Deleted = value;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs(nameof(Deleted)));
				}
			}
		}
		public decimal? discount
		{
			get
			{
				return _discount;
			}
			set
			{
				if (!(_discount == value))
				{
					_discount = value;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs(nameof(discount)));
				}
			}
		}
		[StringLength(3)]
		public string onSale
		{
			get
			{
				return _onSale;
			}
			set
			{
				if (!(_onSale == value))
				{
					_onSale = value;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs(nameof(onSale)));
				}
			}
		}
		public decimal? discountQty
		{
			get
			{
				return _discountQty;
			}
			set
			{
				if (!(_discountQty == value))
				{
					_discountQty = value;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs(nameof(discountQty)));
				}
			}
		}
		public int ExpenseAccountId
		{
			get
			{
				return _ExpenseAccountId;
			}
			set
			{
				if (_ExpenseAccountId != value)
				{
					_ExpenseAccountId = value;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs(nameof(ExpenseAccountId)));
				}
			}
		}
		public string ExpenseAccount
		{
			get
			{
				return _ExpenseAccount;
			}
			set
			{
				if (!(_ExpenseAccount == value))
				{
					_ExpenseAccount = value;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs(nameof(ExpenseAccount)));
				}
			}
		}
		public int IncomeAccountId
		{
			get
			{
				return _IncomeAccountId;
			}
			set
			{
				if (_IncomeAccountId != value)
				{
					_IncomeAccountId = value;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs(nameof(IncomeAccountId)));
				}
			}
		}
		public string IncomeAccount
		{
			get
			{
				return _IncomeAccount;
			}
			set
			{
				if (!(_IncomeAccount == value))
				{
					_IncomeAccount = value;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs(nameof(IncomeAccount)));
				}
			}
		}
		public virtual Department Department
		{
			get
			{
				return _Department;
			}
			set
			{
				if (!object.Equals(_Department, value))
				{
					_Department = value;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs(nameof(Department)));
				}
			}
		}
		public virtual ICollection<Product> Products
		{
			get
			{
				return _Products;
			}
			set
			{
				if (!object.Equals(_Products, value))
				{
					_Products = value;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs(nameof(Products)));
				}
			}
		}
		public Category()
		{
			Products = new HashSet<Product>();
		}

		[GeneratedCode("PropertyChanged.Fody", "4.1.0.0")]
		[field: NonSerialized]
		public event PropertyChangedEventHandler PropertyChanged;

		[GeneratedCode("PropertyChanged.Fody", "4.1.0.0")]
		[DebuggerNonUserCode]
		protected void OnPropertyChanged(System.ComponentModel.PropertyChangedEventArgs eventArgs)
		{
			PropertyChangedEventHandler handler = this.PropertyChanged;
			if (handler != null)
			{
				handler(this, eventArgs);
			}
		}
	}
}

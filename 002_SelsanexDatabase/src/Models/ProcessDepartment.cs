/*
 * Gathers small data shapes for several features. ProcessDepartment is the only class with logic:
 * its constructors copy six department pay fields from a UserDepartment row, or from a
 * PayrollDepartment row plus a separate exemptions string, and getValues copies the same six back
 * into a new UserDepartment. The remaining classes only carry values for authorization requests,
 * exchange rates, payment orders, online and food orders, cashier queues, stock snapshots and time
 * off. GlobalFoodRequest nests orders, which nest items, which nest options, and OnlineOrder nests
 * a customer and its items. Every collection in these classes starts null, unlike MobileProduct's.
 */
using Selsanex.Database.Db;
using System;
using System.Collections.Generic;

namespace Selsanex.Database.Models
{
    /// <summary>
    /// A class to use when enrolling a user in a department
    /// </summary>
    public class ProcessDepartment
    {
        /// <summary>
        /// Initializes from a UserDepartment object
        /// </summary>
        /// <param name="userDepartment">source row</param>
        public ProcessDepartment(Db.UserDepartment userDepartment)
        {
            // A null userDepartment throws NullReferenceException here, before any field is set.
            DepartmentId = userDepartment.DepartmentId;
            regularhours = userDepartment.regularhours;
            hourlyrate = userDepartment.hourlyrate;
            overtimerate = userDepartment.overtimerate;
            bonusrate = userDepartment.bonusrate;
            Exemptions = userDepartment.Exemptions;
        }

        /// <summary>
        /// Initializes from a PayrollDepartment Db class
        /// </summary>
        /// <param name="userDepartment">source row</param>
        /// <param name="exemptions">This goes in with the User Tbl</param>
        public ProcessDepartment(Db.PayrollDepartment userDepartment, string exemptions)
        {
            // DepartmentId is filled from payrollid, so a ProcessDepartment built from a payroll
            // row carries the payroll id in the DepartmentId slot.
            DepartmentId = userDepartment.payrollid;
            regularhours = userDepartment.regularhours;
            hourlyrate = userDepartment.hourlyrate;
            overtimerate = userDepartment.overtimerate;
            bonusrate = userDepartment.bonusrate;
            // The payroll row supplies no exemptions; the value comes only from the caller, so
            // passing null leaves Exemptions null.
            Exemptions = exemptions;
        }

        /// <summary>
        /// All of these values are nullable, so a missing rate or hours value carries through as
        /// null in both directions of the copy.
        /// </summary>
        public int? DepartmentId { get; set; }
        public int? regularhours { get; set; }
        public decimal? hourlyrate { get; set; }
        public decimal? overtimerate { get; set; }
        public decimal? bonusrate { get; set; }

        public string Exemptions { get; set; }

        /// <summary>
        /// Builds a fresh UserDepartment on each call; later changes to the result do not reach
        /// this object. For example, an instance built from a payroll row with payrollid 7 returns
        /// a UserDepartment whose DepartmentId is 7.
        /// </summary>
        public UserDepartment getValues()
        {
            return new UserDepartment
            {
                DepartmentId = DepartmentId,
                regularhours = regularhours,
                hourlyrate = hourlyrate,
                overtimerate = overtimerate,
                bonusrate = bonusrate,
                Exemptions = Exemptions
            };
        }
    }

    /// <summary>
    /// Carries one authorization request for a transaction with its status and approval;
    /// requestDate and dateApproved are non-nullable DateTime, so an unapproved request holds
    /// DateTime.MinValue unless something sets it, and screenShot holds raw bytes.
    /// </summary>
    public class AuthorizeRequest
    {
        public string requestType { get; set; }
        public string requestedBy { get; set; }
        public int transactionId { get; set; }
        public DateTime requestDate { get; set; }
        public string requestStatus { get; set; }
        public string requestDetails { get; set; }
        public string approvedBy { get; set; }
        public byte[] screenShot { get; set; }
        public DateTime dateApproved { get; set; }
    }

    /// <summary>
    /// One exchange-rate row: a currency with its buy and sell rate on a date; the rates are plain
    /// decimals, so an unset rate reads as 0.
    /// </summary>
    public class JamaicaFX
    {
        public DateTime Date { get; set; }
        public string Currency { get; set; }
        public decimal BuyRate { get; set; }
        public decimal SellRate { get; set; }
    }

    /// <summary>
    /// Carries a payment order with its amount, currency, status and notification URL;
    /// amount_to_pay is a non-nullable decimal, so an unset amount is 0.
    /// </summary>
    public class LynkPaymentOrder
    {
        public int m_order_id { get; set; }
        public DateTime datetime { get; set; }
        public string status { get; set; }
        public string lynk_id { get; set; }
        public string account_id { get; set; }
        public decimal amount_to_pay { get; set; }
        public string currency { get; set; }
        public string description { get; set; }
        public string external_order_id { get; set; }
        public string notification_url { get; set; }
    }

    /// <summary>
    /// TransactionId and DateTime are both strings, so the date is kept as given and never parsed
    /// here, and OrderItems stays null until it is assigned.
    /// </summary>
    public class OnlineOrder
    {
        public string TransactionId { get; set; }
        public string DateTime { get; set; }
        public string PaymentStatus { get; set; }
        public OnlineOrderCustomer Customer { get; set; }
        public ICollection<OnlineOrderItem> OrderItems { get; set; }
    }

    public class OnlineOrderCustomer
    {
        public string CustomerName { get; set; }
        public string EmailAddress { get; set; }
        public string PhoneNumber { get; set; }
    }

    /// <summary>
    /// No line total is stored; one would be UnitPrice times Quantity, for example 2.50 × 4 =
    /// 10.00, and Quantity is a decimal, so it can hold part quantities.
    /// </summary>
    public class OnlineOrderItem
    {
        public string ItemBarcode { get; set; }
        public decimal UnitPrice { get; set; }
        public decimal Quantity { get; set; }
    }

    public class CashierQueue
    {
        public int transactionId { get; set; }
        public bool IsSideA { get; set; }
    }

    /// <summary>
    /// count is stored apart from orders, so nothing here keeps it equal to the number of orders in
    /// the list.
    /// </summary>
    public class GlobalFoodRequest
    {
        public int count { get; set; }
        public List<GlobalFoodOrder> orders { get; set; }
    }

    /// <summary>
    /// The price, tax and discount figures are all stored as received, and none is computed from
    /// the others here. parent_id is typed object, so it can hold any value or null.
    /// </summary>
    public class Item
    {
        public int id { get; set; }
        public string name { get; set; }
        public decimal total_item_price { get; set; }
        public decimal price { get; set; }
        public decimal quantity { get; set; }
        public string instructions { get; set; }
        public string type { get; set; }
        public int type_id { get; set; }
        public decimal tax_rate { get; set; }
        public decimal tax_value { get; set; }
        public object parent_id { get; set; }
        public decimal item_discount { get; set; }
        public decimal cart_discount_rate { get; set; }
        public decimal cart_discount { get; set; }
        public string tax_type { get; set; }
        public List<Options> options { get; set; }
    }

    public class Options
    {
        public int id { get; set; }
        public string name { get; set; }
        public decimal price { get; set; }
        public string group_name { get; set; }
        public decimal quantity { get; set; }
        public string type { get; set; }
        public int type_id { get; set; }
    }

    /// <summary>
    /// One tax line; value and rate are separate fields, and nothing checks one against the other.
    /// </summary>
    public class TaxList
    {
        public string type { get; set; }
        public decimal value { get; set; }
        public decimal rate { get; set; }
    }

    /// <summary>
    /// Several fields are typed object and accept any value, including null; the DateTime fields
    /// are non-nullable and read DateTime.MinValue if never set.
    /// </summary>
    public class GlobalFoodOrder
    {
        public string instructions { get; set; }
        public List<string> coupons { get; set; }
        public List<TaxList> tax_list { get; set; }
        public object missed_reason { get; set; }
        public object billing_details { get; set; }
        public object fulfillment_option { get; set; }
        public object table_number { get; set; }
        public int id { get; set; }
        public decimal total_price { get; set; }
        public decimal sub_total_price { get; set; }
        public decimal tax_value { get; set; }
        public int persons { get; set; }
        public string client_first_name { get; set; }
        public string client_last_name { get; set; }
        public string client_email { get; set; }
        public string client_phone { get; set; }
        public string restaurant_name { get; set; }
        public string currency { get; set; }
        public string type { get; set; }
        public string status { get; set; }
        public string source { get; set; }
        public bool pin_skipped { get; set; }
        public DateTime accepted_at { get; set; }
        public string tax_type { get; set; }
        public string tax_name { get; set; }
        public DateTime fulfill_at { get; set; }
        public string client_language { get; set; }
        public object reference { get; set; }
        public int restaurant_id { get; set; }
        public int client_id { get; set; }
        public DateTime updated_at { get; set; }
        public string restaurant_phone { get; set; }
        public string restaurant_timezone { get; set; }
        public object card_type { get; set; }
        public List<string> used_payment_methods { get; set; }
        public int company_account_id { get; set; }
        public int pos_system_id { get; set; }
        public string restaurant_key { get; set; }
        public string restaurant_country { get; set; }
        public string restaurant_city { get; set; }
        public string restaurant_state { get; set; }
        public string restaurant_zipcode { get; set; }
        public string restaurant_street { get; set; }
        public string restaurant_latitude { get; set; }
        public string restaurant_longitude { get; set; }
        public bool client_marketing_consent { get; set; }
        public string restaurant_token { get; set; }
        public int api_version { get; set; }
        public string payment { get; set; }
        public bool for_later { get; set; }
        public string client_address { get; set; }
        public string client_address_parts { get; set; }
        public List<Item> items { get; set; }
    }

    /// <summary>
    /// Among the stock figures only StartStock is nullable, so an unknown starting stock is null
    /// while unset movements read as 0; no figure is derived from the others here.
    /// </summary>
    public class SnapshotActivity
    {
        public string Detail { get; set; }
        public int DateOf { get; set; }
        public int YearOf { get; set; }
        public DateTime StartingOn { get; set; }
        public DateTime? FirstSnapshot { get; set; }
        public DateTime? LastSnapshot { get; set; }
        public string Item { get; set; }
        public decimal? StartStock { get; set; }
        public decimal AmountSold { get; set; }
        public decimal Purchased { get; set; }
        public decimal TransferredIn { get; set; }
        public decimal EndStock { get; set; }
        public decimal CurrentStock { get; set; }
    }

    /// <summary>
    /// One user's time off for a company and year; TotalDays is a decimal, so part days such as 1.5
    /// fit.
    /// </summary>
    public class TimeOff
    {
        public int CompanyId { get; set; }
        public int YearOff { get; set; }
        public int userId { get; set; }
        public string description { get; set; }
        public decimal TotalDays { get; set; }
        public decimal TotalPaid { get; set; }
    }
}

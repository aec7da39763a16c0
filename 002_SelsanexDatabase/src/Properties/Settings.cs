namespace Selsanex.Database.Properties {
    
    
    // Public, not internal as the designer writes it, since the other parts read and write these settings.
    // Connection strings and ServerName point at the SQL Server stand-in on 127.0.0.1.
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "17.0.0.0")]
    public sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        /// <summary>
        /// One shared instance for the whole process. Synchronized wraps it so indexer reads and
        /// writes from several threads are serialized.
        /// </summary>
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        /// <summary>
        /// Assignments through Default change memory only. They reach the per-user config file when
        /// Save is called and are discarded by Reload.
        /// </summary>
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        /// <summary>
        /// Each indexer key must equal its property name. Values are stored under that name, so
        /// renaming one side throws SettingsPropertyNotFoundException, and renaming both orphans
        /// saved values.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool ActiveEvent {
            get {
                return ((bool)(this["ActiveEvent"]));
            }
            set {
                this["ActiveEvent"] = value;
            }
        }
        
        /// <summary>
        /// A Yes/No switch kept as text, defaulting to "No". String == is ordinal, so "no" or "NO"
        /// does not match "No".
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("No")]
        public string AdminRefund {
            get {
                return ((string)(this["AdminRefund"]));
            }
            set {
                this["AdminRefund"] = value;
            }
        }
        
        /// <summary>
        /// User-scoped, so each Windows account keeps its own value. Setting it under one login
        /// leaves it False for the others.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool AdminSaleSession {
            get {
                return ((bool)(this["AdminSaleSession"]));
            }
            set {
                this["AdminSaleSession"] = value;
            }
        }
        
        /// <summary>
        /// Stored apart from AdminSaleSession. Neither value is derived from or reset by the other.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool AdminSaleTransaction {
            get {
                return ((bool)(this["AdminSaleTransaction"]));
            }
            set {
                this["AdminSaleTransaction"] = value;
            }
        }
        
        /// <summary>
        /// The default XML is an empty string array, so this starts as an empty StringCollection,
        /// not null, and Add works at once.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("<?xml version=\"1.0\" encoding=\"utf-16\"?>\r\n<ArrayOfString xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\" />")]
        public global::System.Collections.Specialized.StringCollection AlertEmail {
            get {
                return ((global::System.Collections.Specialized.StringCollection)(this["AlertEmail"]));
            }
            set {
                this["AlertEmail"] = value;
            }
        }
        
        /// <summary>
        /// Independent of AlertEmail. Switching it on neither fills nor clears that list.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool AlertEmailCustom {
            get {
                return ((bool)(this["AlertEmailCustom"]));
            }
            set {
                this["AlertEmailCustom"] = value;
            }
        }
        
        /// <summary>
        /// Another text switch. Unlike the bool settings, nothing here stops other words from being
        /// stored, so only exact matches count.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("No")]
        public string AllowBranchLogon {
            get {
                return ((string)(this["AllowBranchLogon"]));
            }
            set {
                this["AllowBranchLogon"] = value;
            }
        }
        
        /// <summary>
        /// Stored separately from Offline. The two bools are read and changed independently.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool AllowOfflineMode {
            get {
                return ((bool)(this["AllowOfflineMode"]));
            }
            set {
                this["AllowOfflineMode"] = value;
            }
        }
        
        /// <summary>
        /// Kept apart from AMQPUri and AMQPPort, and built from neither. Nothing here checks that
        /// it parses as an address.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string AMQPIPAddress {
            get {
                return ((string)(this["AMQPIPAddress"]));
            }
            set {
                this["AMQPIPAddress"] = value;
            }
        }
        
        /// <summary>
        /// Off by default. The connection settings around it hold nothing usable until each is set.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool AMQPMessaging {
            get {
                return ((bool)(this["AMQPMessaging"]));
            }
            set {
                this["AMQPMessaging"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string AMQPPassword {
            get {
                return ((string)(this["AMQPPassword"]));
            }
            set {
                this["AMQPPassword"] = value;
            }
        }
        
        /// <summary>
        /// Defaults to 0, which no server listens on. The int type also accepts values above 65535,
        /// which TCP ports cannot take.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int AMQPPort {
            get {
                return ((int)(this["AMQPPort"]));
            }
            set {
                this["AMQPPort"] = value;
            }
        }
        
        /// <summary>
        /// Independent of AMQPIPAddress and AMQPPort. Changing one leaves the others as they were.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string AMQPUri {
            get {
                return ((string)(this["AMQPUri"]));
            }
            set {
                this["AMQPUri"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string AMQPUsername {
            get {
                return ((string)(this["AMQPUsername"]));
            }
            set {
                this["AMQPUsername"] = value;
            }
        }
        
        /// <summary>
        /// Text switch defaulting to "No". Compare with == rather than Equals on the value, because
        /// a null assignment is allowed and Equals would throw.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("No")]
        public string AuthChargeBill {
            get {
                return ((string)(this["AuthChargeBill"]));
            }
            set {
                this["AuthChargeBill"] = value;
            }
        }
        
        /// <summary>
        /// Text switch defaulting to "No". The value stays until it is saved over, since nothing
        /// here resets it.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("No")]
        public string AuthClerkChange {
            get {
                return ((string)(this["AuthClerkChange"]));
            }
            set {
                this["AuthClerkChange"] = value;
            }
        }
        
        /// <summary>
        /// Text switch defaulting to "No". Every Windows account on the machine starts from that
        /// default until it saves its own value.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("No")]
        public string AuthMultiLogin {
            get {
                return ((string)(this["AuthMultiLogin"]));
            }
            set {
                this["AuthMultiLogin"] = value;
            }
        }
        
        /// <summary>
        /// A bool, unlike most Auth... settings, which are Yes/No text. Only True or False can be
        /// stored here.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool AuthNewClient {
            get {
                return ((bool)(this["AuthNewClient"]));
            }
            set {
                this["AuthNewClient"] = value;
            }
        }
        
        /// <summary>
        /// User-scoped and persisted once saved, so whatever is stored here survives restarts until
        /// it is overwritten.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string Authorized {
            get {
                return ((string)(this["Authorized"]));
            }
            set {
                this["Authorized"] = value;
            }
        }
        
        /// <summary>
        /// Stored independently of Authorized. Setting one does not set or clear the other.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string AuthorizedBy {
            get {
                return ((string)(this["AuthorizedBy"]));
            }
            set {
                this["AuthorizedBy"] = value;
            }
        }
        
        /// <summary>
        /// Text switch defaulting to "No". Values differing only in case do not compare equal.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("No")]
        public string AuthorizeSave {
            get {
                return ((string)(this["AuthorizeSave"]));
            }
            set {
                this["AuthorizeSave"] = value;
            }
        }
        
        /// <summary>
        /// Text switch defaulting to "No", held per Windows account.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("No")]
        public string AuthPayOutDrop {
            get {
                return ((string)(this["AuthPayOutDrop"]));
            }
            set {
                this["AuthPayOutDrop"] = value;
            }
        }
        
        /// <summary>
        /// Text switch defaulting to "No". Nothing here limits it to Yes or No.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("No")]
        public string AuthPriceChange {
            get {
                return ((string)(this["AuthPriceChange"]));
            }
            set {
                this["AuthPriceChange"] = value;
            }
        }
        
        /// <summary>
        /// Text switch defaulting to "No". Changes take effect in memory at once but persist only
        /// after Save.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("No")]
        public string AuthPrint {
            get {
                return ((string)(this["AuthPrint"]));
            }
            set {
                this["AuthPrint"] = value;
            }
        }
        
        /// <summary>
        /// Text switch, stored apart from QuickDiscount. The two are not kept in step.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("No")]
        public string AuthQuickDiscount {
            get {
                return ((string)(this["AuthQuickDiscount"]));
            }
            set {
                this["AuthQuickDiscount"] = value;
            }
        }
        
        /// <summary>
        /// Free text persisted per user. This class does no address validation.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string AuthSaleEmail {
            get {
                return ((string)(this["AuthSaleEmail"]));
            }
            set {
                this["AuthSaleEmail"] = value;
            }
        }
        
        /// <summary>
        /// A bool defaulting to False, stored per Windows account.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool AuthSessionReport {
            get {
                return ((bool)(this["AuthSessionReport"]));
            }
            set {
                this["AuthSessionReport"] = value;
            }
        }
        
        /// <summary>
        /// A bool defaulting to False. The getter unboxes the stored value, so the setting type
        /// must stay bool.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool AuthSplitBill {
            get {
                return ((bool)(this["AuthSplitBill"]));
            }
            set {
                this["AuthSplitBill"] = value;
            }
        }
        
        /// <summary>
        /// A bool defaulting to False, separate from WholesaleSide, which is a text switch.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool AuthWholesaleEvent {
            get {
                return ((bool)(this["AuthWholesaleEvent"]));
            }
            set {
                this["AuthWholesaleEvent"] = value;
            }
        }
        
        /// <summary>
        /// A bool here, while SwipeAccess is Yes/No text. The two are independent.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool AuthWithSwipe {
            get {
                return ((bool)(this["AuthWithSwipe"]));
            }
            set {
                this["AuthWithSwipe"] = value;
            }
        }
        
        /// <summary>
        /// Text switch defaulting to "No".
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("No")]
        public string AutoPart {
            get {
                return ((string)(this["AutoPart"]));
            }
            set {
                this["AutoPart"] = value;
            }
        }
        
        /// <summary>
        /// Free text, not a bool. Any test on it must compare the exact stored string.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string AutoSession {
            get {
                return ((string)(this["AutoSession"]));
            }
            set {
                this["AutoSession"] = value;
            }
        }
        
        /// <summary>
        /// Off by default. A new user profile does not inherit another account's value.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool AutoUpdate {
            get {
                return ((bool)(this["AutoUpdate"]));
            }
            set {
                this["AutoUpdate"] = value;
            }
        }
        
        /// <summary>
        /// Text switch defaulting to "No".
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("No")]
        public string BarTab {
            get {
                return ((string)(this["BarTab"]));
            }
            set {
                this["BarTab"] = value;
            }
        }
        
        /// <summary>
        /// Text switch defaulting to "No".
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("No")]
        public string BatchAudit {
            get {
                return ((string)(this["BatchAudit"]));
            }
            set {
                this["BatchAudit"] = value;
            }
        }
        
        /// <summary>
        /// Text switch defaulting to "No". It is unrelated to RefundCancel as far as this class
        /// goes.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("No")]
        public string BillCancellation {
            get {
                return ((string)(this["BillCancellation"]));
            }
            set {
                this["BillCancellation"] = value;
            }
        }
        
        /// <summary>
        /// On/off only. The percentage lives separately in BOGODiscPerc and is not cleared when
        /// this is turned off.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool BOGODiscount {
            get {
                return ((bool)(this["BOGODiscount"]));
            }
            set {
                this["BOGODiscount"] = value;
            }
        }
        
        /// <summary>
        /// A decimal defaulting to 0, so fractional values such as 12.5 are kept exactly.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public decimal BOGODiscPerc {
            get {
                return ((decimal)(this["BOGODiscPerc"]));
            }
            set {
                this["BOGODiscPerc"] = value;
            }
        }
        
        /// <summary>
        /// Stored as text. Nothing here checks that it is a well-formed absolute address.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("https://boj.org.jm/feed/?feed=fxrates")]
        public string BOJFXRatesURL {
            get {
                return ((string)(this["BOJFXRatesURL"]));
            }
            set {
                this["BOJFXRatesURL"] = value;
            }
        }
        
        /// <summary>
        /// Defaults to 0 and is user-scoped, so two accounts on one terminal can hold different
        /// branch ids.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int branchId {
            get {
                return ((int)(this["branchId"]));
            }
            set {
                this["branchId"] = value;
            }
        }
        
        /// <summary>
        /// Free text with no format enforced here. Any reader must parse it itself.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string BusinessHours {
            get {
                return ((string)(this["BusinessHours"]));
            }
            set {
                this["BusinessHours"] = value;
            }
        }
        
        /// <summary>
        /// Text switch defaulting to "No", independent of CashDrawerInstalled.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("No")]
        public string CashDraw {
            get {
                return ((string)(this["CashDraw"]));
            }
            set {
                this["CashDraw"] = value;
            }
        }
        
        /// <summary>
        /// Text switch defaulting to "No". It is not tied to CashDrawerName, which can be set while
        /// this stays "No".
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("No")]
        public string CashDrawerInstalled {
            get {
                return ((string)(this["CashDrawerInstalled"]));
            }
            set {
                this["CashDrawerInstalled"] = value;
            }
        }
        
        /// <summary>
        /// Free text persisted per user.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string CashDrawerName {
            get {
                return ((string)(this["CashDrawerName"]));
            }
            set {
                this["CashDrawerName"] = value;
            }
        }
        
        /// <summary>
        /// Text switch defaulting to "No".
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("No")]
        public string CashierCheckout {
            get {
                return ((string)(this["CashierCheckout"]));
            }
            set {
                this["CashierCheckout"] = value;
            }
        }
        
        /// <summary>
        /// A bool defaulting to False.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool CashierOpenTabs {
            get {
                return ((bool)(this["CashierOpenTabs"]));
            }
            set {
                this["CashierOpenTabs"] = value;
            }
        }
        
        /// <summary>
        /// Independent of CashierSessionStock. Both may be on at once, since nothing here makes
        /// them exclusive.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool CashierSessionProduct {
            get {
                return ((bool)(this["CashierSessionProduct"]));
            }
            set {
                this["CashierSessionProduct"] = value;
            }
        }
        
        /// <summary>
        /// A bool defaulting to False, stored separately from CashierSessionProduct.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool CashierSessionStock {
            get {
                return ((bool)(this["CashierSessionStock"]));
            }
            set {
                this["CashierSessionStock"] = value;
            }
        }
        
        /// <summary>
        /// Text switch defaulting to "No".
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("No")]
        public string CashierWindow {
            get {
                return ((string)(this["CashierWindow"]));
            }
            set {
                this["CashierWindow"] = value;
            }
        }
        
        /// <summary>
        /// Text switch, separate from ProductDiscount and QuickDiscount. None of them overrides
        /// another here.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("No")]
        public string CategoryDiscount {
            get {
                return ((string)(this["CategoryDiscount"]));
            }
            set {
                this["CategoryDiscount"] = value;
            }
        }
        
        /// <summary>
        /// Text switch defaulting to "No".
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("No")]
        public string CategorySearch {
            get {
                return ((string)(this["CategorySearch"]));
            }
            set {
                this["CategorySearch"] = value;
            }
        }
        
        /// <summary>
        /// Text switch, not an address. The database location lives in the connection strings.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("No")]
        public string CentralServer {
            get {
                return ((string)(this["CentralServer"]));
            }
            set {
                this["CentralServer"] = value;
            }
        }
        
        /// <summary>
        /// A bool defaulting to False.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool ChargeCheckout {
            get {
                return ((bool)(this["ChargeCheckout"]));
            }
            set {
                this["ChargeCheckout"] = value;
            }
        }
        
        /// <summary>
        /// Text switch defaulting to "No".
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("No")]
        public string ChargeDefault {
            get {
                return ((string)(this["ChargeDefault"]));
            }
            set {
                this["ChargeDefault"] = value;
            }
        }
        
        /// <summary>
        /// Text switch defaulting to "No".
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("No")]
        public string CheckoutBillPrompt {
            get {
                return ((string)(this["CheckoutBillPrompt"]));
            }
            set {
                this["CheckoutBillPrompt"] = value;
            }
        }
        
        /// <summary>
        /// Free text. A number stored here must be parsed before any arithmetic.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string ChequeTender {
            get {
                return ((string)(this["ChequeTender"]));
            }
            set {
                this["ChequeTender"] = value;
            }
        }
        
        /// <summary>
        /// Text switch defaulting to "No".
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("No")]
        public string ClientCompany {
            get {
                return ((string)(this["ClientCompany"]));
            }
            set {
                this["ClientCompany"] = value;
            }
        }
        
        /// <summary>
        /// Text switch defaulting to "No".
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("No")]
        public string ClockStart {
            get {
                return ((string)(this["ClockStart"]));
            }
            set {
                this["ClockStart"] = value;
            }
        }
        
        /// <summary>
        /// A bool that selects nothing by itself. SelsanexCloudDb and SelsanexDb default to the
        /// same connection string.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool CloudDb {
            get {
                return ((bool)(this["CloudDb"]));
            }
            set {
                this["CloudDb"] = value;
            }
        }
        
        /// <summary>
        /// Free text persisted per user and not validated here.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string CloudLicense {
            get {
                return ((string)(this["CloudLicense"]));
            }
            set {
                this["CloudLicense"] = value;
            }
        }
        
        /// <summary>
        /// Free text persisted per user.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string Company {
            get {
                return ((string)(this["Company"]));
            }
            set {
                this["Company"] = value;
            }
        }
        
        /// <summary>
        /// Text switch defaulting to "No".
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("No")]
        public string Contractor {
            get {
                return ((string)(this["Contractor"]));
            }
            set {
                this["Contractor"] = value;
            }
        }
        
        /// <summary>
        /// A bool defaulting to False.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool CustomerSlip {
            get {
                return ((bool)(this["CustomerSlip"]));
            }
            set {
                this["CustomerSlip"] = value;
            }
        }
        
        /// <summary>
        /// Free text. Any paper size it names must be parsed by the reader.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string CustomPaper {
            get {
                return ((string)(this["CustomPaper"]));
            }
            set {
                this["CustomPaper"] = value;
            }
        }
        
        /// <summary>
        /// Stored as given. A relative path resolves against the process's current directory, not
        /// the program folder.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string CustomReceiptPath {
            get {
                return ((string)(this["CustomReceiptPath"]));
            }
            set {
                this["CustomReceiptPath"] = value;
            }
        }
        
        /// <summary>
        /// A bool defaulting to False.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool DailyInvSnapshot {
            get {
                return ((bool)(this["DailyInvSnapshot"]));
            }
            set {
                this["DailyInvSnapshot"] = value;
            }
        }
        
        /// <summary>
        /// Free text persisted per user.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string DbService {
            get {
                return ((string)(this["DbService"]));
            }
            set {
                this["DbService"] = value;
            }
        }
        
        /// <summary>
        /// An int defaulting to 0, so whole places only. Math.Round(12.345m, 2) gives 12.34, and
        /// rounding to 0 places gives 12.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int DecimalPlace {
            get {
                return ((int)(this["DecimalPlace"]));
            }
            set {
                this["DecimalPlace"] = value;
            }
        }
        
        /// <summary>
        /// A bool defaulting to False.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool DedicatedCashier {
            get {
                return ((bool)(this["DedicatedCashier"]));
            }
            set {
                this["DedicatedCashier"] = value;
            }
        }
        
        /// <summary>
        /// Points at the master catalog, unlike OfflineCon and SelsanexDb. With
        /// MultipleActiveResultSets off, a second command on a connection with an open reader
        /// fails.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Data Source=127.0.0.1;Initial Catalog=master;User ID=sa;Password=selsanex;Encrypt=False;MultipleActiveResultSets=False")]
        public string DefaultCon {
            get {
                return ((string)(this["DefaultCon"]));
            }
            set {
                this["DefaultCon"] = value;
            }
        }
        
        /// <summary>
        /// Free text persisted per user.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string DefaultDineOption {
            get {
                return ((string)(this["DefaultDineOption"]));
            }
            set {
                this["DefaultDineOption"] = value;
            }
        }
        
        /// <summary>
        /// A printer name as text. Nothing here checks that such a printer is installed.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string DefaultPrinter {
            get {
                return ((string)(this["DefaultPrinter"]));
            }
            set {
                this["DefaultPrinter"] = value;
            }
        }
        
        /// <summary>
        /// Free text, stored apart from DefaultSaleCust.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string DefaultSale {
            get {
                return ((string)(this["DefaultSale"]));
            }
            set {
                this["DefaultSale"] = value;
            }
        }
        
        /// <summary>
        /// Free text persisted per user.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string DefaultSaleCust {
            get {
                return ((string)(this["DefaultSaleCust"]));
            }
            set {
                this["DefaultSaleCust"] = value;
            }
        }
        
        /// <summary>
        /// Free text persisted per user.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string DefaultSize {
            get {
                return ((string)(this["DefaultSize"]));
            }
            set {
                this["DefaultSize"] = value;
            }
        }
        
        /// <summary>
        /// Free text persisted per user.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string DefaultString {
            get {
                return ((string)(this["DefaultString"]));
            }
            set {
                this["DefaultString"] = value;
            }
        }
        
        /// <summary>
        /// Text switch defaulting to "No".
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("No")]
        public string DeliveryModule {
            get {
                return ((string)(this["DeliveryModule"]));
            }
            set {
                this["DeliveryModule"] = value;
            }
        }
        
        /// <summary>
        /// A printer name as text, not checked against installed printers here.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string DepartmentPrinter {
            get {
                return ((string)(this["DepartmentPrinter"]));
            }
            set {
                this["DepartmentPrinter"] = value;
            }
        }
        
        /// <summary>
        /// Text switch, separate from DepartmentSearchDb, which holds free text.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("No")]
        public string DepartmentSearch {
            get {
                return ((string)(this["DepartmentSearch"]));
            }
            set {
                this["DepartmentSearch"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string DepartmentSearchDb {
            get {
                return ((string)(this["DepartmentSearchDb"]));
            }
            set {
                this["DepartmentSearchDb"] = value;
            }
        }
        
        /// <summary>
        /// A bool defaulting to False.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool DirectEnterTender {
            get {
                return ((bool)(this["DirectEnterTender"]));
            }
            set {
                this["DirectEnterTender"] = value;
            }
        }
        
        /// <summary>
        /// A bool defaulting to False.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool DirectUnits {
            get {
                return ((bool)(this["DirectUnits"]));
            }
            set {
                this["DirectUnits"] = value;
            }
        }
        
        /// <summary>
        /// A bool defaulting to False.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool EcommerceConnect {
            get {
                return ((bool)(this["EcommerceConnect"]));
            }
            set {
                this["EcommerceConnect"] = value;
            }
        }
        
        /// <summary>
        /// A bool defaulting to False.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool EmailReceiptPrompt {
            get {
                return ((bool)(this["EmailReceiptPrompt"]));
            }
            set {
                this["EmailReceiptPrompt"] = value;
            }
        }
        
        /// <summary>
        /// Text switch defaulting to "No".
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("No")]
        public string EndDay {
            get {
                return ((string)(this["EndDay"]));
            }
            set {
                this["EndDay"] = value;
            }
        }
        
        /// <summary>
        /// Text switch defaulting to "No".
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("No")]
        public string EnforceCost {
            get {
                return ((string)(this["EnforceCost"]));
            }
            set {
                this["EnforceCost"] = value;
            }
        }
        
        /// <summary>
        /// Parsed from the default into a DateTime of Kind Unspecified. The default is already in
        /// the past, so any comparison with the current time finds it elapsed.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("2000-01-01")]
        public global::System.DateTime EvalEnds {
            get {
                return ((global::System.DateTime)(this["EvalEnds"]));
            }
            set {
                this["EvalEnds"] = value;
            }
        }
        
        /// <summary>
        /// Text switch, stored apart from EvalEnds. Setting one does not update the other.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("No")]
        public string Evaluation {
            get {
                return ((string)(this["Evaluation"]));
            }
            set {
                this["Evaluation"] = value;
            }
        }
        
        /// <summary>
        /// A format string with {0} for the file path and {1} for the HDR value. The Jet 4.0
        /// provider has no 64-bit build, so it loads only in 32-bit processes.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Provider=Microsoft.Jet.OLEDB.4.0;Data Source={0};Extended Properties='Excel 8.0;HDR={1}'")]
        public string Excel03ConString {
            get {
                return ((string)(this["Excel03ConString"]));
            }
            set {
                this["Excel03ConString"] = value;
            }
        }
        
        /// <summary>
        /// Same placeholders as Excel03ConString. The ACE provider must be installed with the same
        /// bitness as the process.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Provider=Microsoft.ACE.OLEDB.12.0;Data Source={0};Extended Properties='Excel 8.0;HDR={1}'")]
        public string Excel07ConString {
            get {
                return ((string)(this["Excel07ConString"]));
            }
            set {
                this["Excel07ConString"] = value;
            }
        }
        
        /// <summary>
        /// Text switch defaulting to "No".
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("No")]
        public string ExtendedReceipt {
            get {
                return ((string)(this["ExtendedReceipt"]));
            }
            set {
                this["ExtendedReceipt"] = value;
            }
        }
        
        /// <summary>
        /// Text switch defaulting to "No".
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("No")]
        public string ExtendSale {
            get {
                return ((string)(this["ExtendSale"]));
            }
            set {
                this["ExtendSale"] = value;
            }
        }
        
        /// <summary>
        /// Held as text. Nothing here checks that it parses as an address.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string ExternalIP {
            get {
                return ((string)(this["ExternalIP"]));
            }
            set {
                this["ExternalIP"] = value;
            }
        }
        
        /// <summary>
        /// A bool defaulting to False.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool ExtSessionRep {
            get {
                return ((bool)(this["ExtSessionRep"]));
            }
            set {
                this["ExtSessionRep"] = value;
            }
        }
        
        /// <summary>
        /// Text switch defaulting to "No".
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("No")]
        public string FlexSearch {
            get {
                return ((string)(this["FlexSearch"]));
            }
            set {
                this["FlexSearch"] = value;
            }
        }
        
        /// <summary>
        /// A bool defaulting to False, independent of SingleOTRate.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool FlexyTimeOT {
            get {
                return ((bool)(this["FlexyTimeOT"]));
            }
            set {
                this["FlexyTimeOT"] = value;
            }
        }
        
        /// <summary>
        /// Free text, separate from FXRate. Changing the currency leaves the rate as it was.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string FXCurrency {
            get {
                return ((string)(this["FXCurrency"]));
            }
            set {
                this["FXCurrency"] = value;
            }
        }
        
        /// <summary>
        /// A decimal defaulting to 0. Dividing a decimal by it before it is set throws
        /// DivideByZeroException, not infinity.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public decimal FXRate {
            get {
                return ((decimal)(this["FXRate"]));
            }
            set {
                this["FXRate"] = value;
            }
        }
        
        /// <summary>
        /// A decimal defaulting to 0, so a rate such as 16.5 is held exactly, without binary
        /// rounding.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public decimal gct {
            get {
                return ((decimal)(this["gct"]));
            }
            set {
                this["gct"] = value;
            }
        }
        
        /// <summary>
        /// On/off only. The cashier id, credential and address below are stored separately and are
        /// not cleared when this is off.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool GiftCardLoyalty {
            get {
                return ((bool)(this["GiftCardLoyalty"]));
            }
            set {
                this["GiftCardLoyalty"] = value;
            }
        }
        
        /// <summary>
        /// Text, not an int. Any numeric use has to parse it.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string GiftCardLoyaltyCashierId {
            get {
                return ((string)(this["GiftCardLoyaltyCashierId"]));
            }
            set {
                this["GiftCardLoyaltyCashierId"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string GiftCardLoyaltyCredential {
            get {
                return ((string)(this["GiftCardLoyaltyCredential"]));
            }
            set {
                this["GiftCardLoyaltyCredential"] = value;
            }
        }
        
        /// <summary>
        /// Stored as text. Nothing here checks that it is a well-formed absolute address.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string GiftCardLoyaltyURL {
            get {
                return ((string)(this["GiftCardLoyaltyURL"]));
            }
            set {
                this["GiftCardLoyaltyURL"] = value;
            }
        }
        
        /// <summary>
        /// On/off only. The key and address below are independent settings.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool GloriaFood {
            get {
                return ((bool)(this["GloriaFood"]));
            }
            set {
                this["GloriaFood"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string GloriaFoodKey {
            get {
                return ((string)(this["GloriaFoodKey"]));
            }
            set {
                this["GloriaFoodKey"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string GloriaFoodUrl {
            get {
                return ((string)(this["GloriaFoodUrl"]));
            }
            set {
                this["GloriaFoodUrl"] = value;
            }
        }
        
        /// <summary>
        /// Despite the name, this is a Yes/No text switch defaulting to "No", not a colour value.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("No")]
        public string GridColor {
            get {
                return ((string)(this["GridColor"]));
            }
            set {
                this["GridColor"] = value;
            }
        }
        
        /// <summary>
        /// A bool defaulting to False.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool GuestInfo {
            get {
                return ((bool)(this["GuestInfo"]));
            }
            set {
                this["GuestInfo"] = value;
            }
        }
        
        /// <summary>
        /// A bool defaulting to False.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool HasAuthenticator {
            get {
                return ((bool)(this["HasAuthenticator"]));
            }
            set {
                this["HasAuthenticator"] = value;
            }
        }
        
        /// <summary>
        /// A bool defaulting to False.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool HeartApplied {
            get {
                return ((bool)(this["HeartApplied"]));
            }
            set {
                this["HeartApplied"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string HelpAPIDomain {
            get {
                return ((string)(this["HelpAPIDomain"]));
            }
            set {
                this["HelpAPIDomain"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string HelpAPIKey {
            get {
                return ((string)(this["HelpAPIKey"]));
            }
            set {
                this["HelpAPIKey"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string HelpAPIPath {
            get {
                return ((string)(this["HelpAPIPath"]));
            }
            set {
                this["HelpAPIPath"] = value;
            }
        }
        
        /// <summary>
        /// The default includes the "://" separator as well as the scheme name, so a domain joined
        /// after it must not start with one.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("https://")]
        public string HelpAPIScheme {
            get {
                return ((string)(this["HelpAPIScheme"]));
            }
            set {
                this["HelpAPIScheme"] = value;
            }
        }
        
        /// <summary>
        /// A bool defaulting to False.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool HoldNoPrint {
            get {
                return ((bool)(this["HoldNoPrint"]));
            }
            set {
                this["HoldNoPrint"] = value;
            }
        }
        
        /// <summary>
        /// Stored as given. A relative path resolves against the current directory.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string ImageBackground {
            get {
                return ((string)(this["ImageBackground"]));
            }
            set {
                this["ImageBackground"] = value;
            }
        }
        
        /// <summary>
        /// A bool defaulting to False.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool IncludePackageItemPrice {
            get {
                return ((bool)(this["IncludePackageItemPrice"]));
            }
            set {
                this["IncludePackageItemPrice"] = value;
            }
        }
        
        /// <summary>
        /// A bool defaulting to False.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool IntegratedPayment {
            get {
                return ((bool)(this["IntegratedPayment"]));
            }
            set {
                this["IntegratedPayment"] = value;
            }
        }
        
        /// <summary>
        /// The default endpoint answers with status 204 and an empty body, so success there is 204,
        /// not 200.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("http://clients3.google.com/generate_204")]
        public string InternetCheckURL {
            get {
                return ((string)(this["InternetCheckURL"]));
            }
            set {
                this["InternetCheckURL"] = value;
            }
        }
        
        /// <summary>
        /// Text switch defaulting to "No".
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("No")]
        public string InventoryDelivery {
            get {
                return ((string)(this["InventoryDelivery"]));
            }
            set {
                this["InventoryDelivery"] = value;
            }
        }
        
        /// <summary>
        /// A bool, while InventoryQtyChange beside it is Yes/No text.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool InventoryImport {
            get {
                return ((bool)(this["InventoryImport"]));
            }
            set {
                this["InventoryImport"] = value;
            }
        }
        
        /// <summary>
        /// Text switch defaulting to "No".
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("No")]
        public string InventoryQtyChange {
            get {
                return ((string)(this["InventoryQtyChange"]));
            }
            set {
                this["InventoryQtyChange"] = value;
            }
        }
        
        /// <summary>
        /// An int defaulting to 0. It is stored separately from UseInventorySaleLocation, which
        /// does not reset it.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int InventorySaleLocation {
            get {
                return ((int)(this["InventorySaleLocation"]));
            }
            set {
                this["InventorySaleLocation"] = value;
            }
        }
        
        /// <summary>
        /// Despite the name, this is Yes/No text, not a bool.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("No")]
        public string IsBarcode {
            get {
                return ((string)(this["IsBarcode"]));
            }
            set {
                this["IsBarcode"] = value;
            }
        }
        
        /// <summary>
        /// Persisted like any setting, so once saved as True it stays True across restarts until
        /// code sets and saves False.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool isRunning {
            get {
                return ((bool)(this["isRunning"]));
            }
            set {
                this["isRunning"] = value;
            }
        }
        
        /// <summary>
        /// A bool defaulting to False, independent of ShowSideSwitch.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool isSideA {
            get {
                return ((bool)(this["isSideA"]));
            }
            set {
                this["isSideA"] = value;
            }
        }
        
        /// <summary>
        /// Text switch defaulting to "No".
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("No")]
        public string KeepPendingInSale {
            get {
                return ((string)(this["KeepPendingInSale"]));
            }
            set {
                this["KeepPendingInSale"] = value;
            }
        }
        
        /// <summary>
        /// On/off only. KitchenModuleLevel and the kitchen printers are stored separately.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool KitchenModule {
            get {
                return ((bool)(this["KitchenModule"]));
            }
            set {
                this["KitchenModule"] = value;
            }
        }
        
        /// <summary>
        /// Free text. A level written as a number must be parsed before comparison.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string KitchenModuleLevel {
            get {
                return ((string)(this["KitchenModuleLevel"]));
            }
            set {
                this["KitchenModuleLevel"] = value;
            }
        }
        
        /// <summary>
        /// Starts as an empty StringCollection, not null.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("<?xml version=\"1.0\" encoding=\"utf-16\"?>\r\n<ArrayOfString xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\" />")]
        public global::System.Collections.Specialized.StringCollection KitchenPrinter {
            get {
                return ((global::System.Collections.Specialized.StringCollection)(this["KitchenPrinter"]));
            }
            set {
                this["KitchenPrinter"] = value;
            }
        }
        
        /// <summary>
        /// An int defaulting to 0, not kept in step with KitchenPrinter.Count. Each is set
        /// separately.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int Kitchens {
            get {
                return ((int)(this["Kitchens"]));
            }
            set {
                this["Kitchens"] = value;
            }
        }
        
        /// <summary>
        /// Text switch defaulting to "No".
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("No")]
        public string LessItems {
            get {
                return ((string)(this["LessItems"]));
            }
            set {
                this["LessItems"] = value;
            }
        }
        
        /// <summary>
        /// A bool defaulting to False.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool LimitPayslip {
            get {
                return ((bool)(this["LimitPayslip"]));
            }
            set {
                this["LimitPayslip"] = value;
            }
        }
        
        /// <summary>
        /// Text switch defaulting to "No", separate from KitchenModule.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("No")]
        public string LocalKitchen {
            get {
                return ((string)(this["LocalKitchen"]));
            }
            set {
                this["LocalKitchen"] = value;
            }
        }
        
        /// <summary>
        /// A string, not a number. Any threshold arithmetic must parse it, and text such as "abc"
        /// fails to parse.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string LoyaltyThreshold {
            get {
                return ((string)(this["LoyaltyThreshold"]));
            }
            set {
                this["LoyaltyThreshold"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("https://auth.lynk.us/oauth/token")]
        public string LynkAuthURL {
            get {
                return ((string)(this["LynkAuthURL"]));
            }
            set {
                this["LynkAuthURL"] = value;
            }
        }
        
        /// <summary>
        /// Free text persisted per user, independent of the other payment-order settings.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string LynkClientId {
            get {
                return ((string)(this["LynkClientId"]));
            }
            set {
                this["LynkClientId"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string LynkClientSecret {
            get {
                return ((string)(this["LynkClientSecret"]));
            }
            set {
                this["LynkClientSecret"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string LynkMerchantId {
            get {
                return ((string)(this["LynkMerchantId"]));
            }
            set {
                this["LynkMerchantId"] = value;
            }
        }
        
        /// <summary>
        /// On/off only. The client id, secret, merchant id and token are separate settings and stay
        /// as they are when this is turned off.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool LynkPayments {
            get {
                return ((bool)(this["LynkPayments"]));
            }
            set {
                this["LynkPayments"] = value;
            }
        }
        
        /// <summary>
        /// Persisted once saved, so a stored token survives restarts until it is overwritten.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string LynkToken {
            get {
                return ((string)(this["LynkToken"]));
            }
            set {
                this["LynkToken"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("https://api.lynk.us/online_payments/v1/payment-orders")]
        public string LynkURL {
            get {
                return ((string)(this["LynkURL"]));
            }
            set {
                this["LynkURL"] = value;
            }
        }
        
        /// <summary>
        /// Free text persisted per user.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string MachineType {
            get {
                return ((string)(this["MachineType"]));
            }
            set {
                this["MachineType"] = value;
            }
        }
        
        /// <summary>
        /// Free text, not a bool.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string ManualAdd {
            get {
                return ((string)(this["ManualAdd"]));
            }
            set {
                this["ManualAdd"] = value;
            }
        }
        
        /// <summary>
        /// An int, so only whole numbers can be stored. A value like 12.5 cannot be held here.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int MaxDiscount {
            get {
                return ((int)(this["MaxDiscount"]));
            }
            set {
                this["MaxDiscount"] = value;
            }
        }
        
        /// <summary>
        /// Free text with no format enforced here.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string MessagingConfiguration {
            get {
                return ((string)(this["MessagingConfiguration"]));
            }
            set {
                this["MessagingConfiguration"] = value;
            }
        }
        
        /// <summary>
        /// A bool defaulting to False.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool MinusLunch {
            get {
                return ((bool)(this["MinusLunch"]));
            }
            set {
                this["MinusLunch"] = value;
            }
        }
        
        /// <summary>
        /// A bool, independent of SyncBranches and AllowBranchLogon.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool MultiBranch {
            get {
                return ((bool)(this["MultiBranch"]));
            }
            set {
                this["MultiBranch"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string MultiPrint8 {
            get {
                return ((string)(this["MultiPrint8"]));
            }
            set {
                this["MultiPrint8"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string MultiPrint9 {
            get {
                return ((string)(this["MultiPrint9"]));
            }
            set {
                this["MultiPrint9"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string MultiPrintS {
            get {
                return ((string)(this["MultiPrintS"]));
            }
            set {
                this["MultiPrintS"] = value;
            }
        }
        
        /// <summary>
        /// Text switch, stored separately from NegativeQty.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("No")]
        public string NegativeItem {
            get {
                return ((string)(this["NegativeItem"]));
            }
            set {
                this["NegativeItem"] = value;
            }
        }
        
        /// <summary>
        /// Text switch defaulting to "No".
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("No")]
        public string NegativeQty {
            get {
                return ((string)(this["NegativeQty"]));
            }
            set {
                this["NegativeQty"] = value;
            }
        }
        
        /// <summary>
        /// Text switch defaulting to "No", not a line separator string.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("No")]
        public string NewLine {
            get {
                return ((string)(this["NewLine"]));
            }
            set {
                this["NewLine"] = value;
            }
        }
        
        /// <summary>
        /// Free text, not a bool. Only an exact string match means anything.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string NoAuthentication {
            get {
                return ((string)(this["NoAuthentication"]));
            }
            set {
                this["NoAuthentication"] = value;
            }
        }
        
        /// <summary>
        /// Text switch defaulting to "No".
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("No")]
        public string NoOrderButton {
            get {
                return ((string)(this["NoOrderButton"]));
            }
            set {
                this["NoOrderButton"] = value;
            }
        }
        
        /// <summary>
        /// On/off only. NotifyEmail is stored independently.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool Notify {
            get {
                return ((bool)(this["Notify"]));
            }
            set {
                this["Notify"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string NotifyEmail {
            get {
                return ((string)(this["NotifyEmail"]));
            }
            set {
                this["NotifyEmail"] = value;
            }
        }
        
        /// <summary>
        /// A bool, distinct from AllowOfflineMode. Nothing here ties this flag to OfflineCon.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool Offline {
            get {
                return ((bool)(this["Offline"]));
            }
            set {
                this["Offline"] = value;
            }
        }
        
        /// <summary>
        /// Defaults to the same string as SelsanexDb, though the two are stored and changed
        /// separately.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Data Source=127.0.0.1;Initial Catalog=SelsanexDb;User ID=sa;Password=selsanex;Encrypt=False;MultipleActiveResultSets=False")]
        public string OfflineCon {
            get {
                return ((string)(this["OfflineCon"]));
            }
            set {
                this["OfflineCon"] = value;
            }
        }
        
        /// <summary>
        /// A bool defaulting to False.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool OnlineAttendance {
            get {
                return ((bool)(this["OnlineAttendance"]));
            }
            set {
                this["OnlineAttendance"] = value;
            }
        }
        
        /// <summary>
        /// A bool defaulting to False.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool OnlineTracker {
            get {
                return ((bool)(this["OnlineTracker"]));
            }
            set {
                this["OnlineTracker"] = value;
            }
        }
        
        /// <summary>
        /// Text switch defaulting to "No".
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("No")]
        public string OnscreenKeypad {
            get {
                return ((string)(this["OnscreenKeypad"]));
            }
            set {
                this["OnscreenKeypad"] = value;
            }
        }
        
        /// <summary>
        /// Text switch, unrelated here to ChargeCheckout, which is a bool.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("No")]
        public string OrderCheckout {
            get {
                return ((string)(this["OrderCheckout"]));
            }
            set {
                this["OrderCheckout"] = value;
            }
        }
        
        /// <summary>
        /// Text switch defaulting to "No".
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("No")]
        public string OrderIngredient {
            get {
                return ((string)(this["OrderIngredient"]));
            }
            set {
                this["OrderIngredient"] = value;
            }
        }
        
        /// <summary>
        /// Starts as an empty StringCollection, not null.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("<?xml version=\"1.0\" encoding=\"utf-16\"?>\r\n<ArrayOfString xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\" />")]
        public global::System.Collections.Specialized.StringCollection OrderPrint {
            get {
                return ((global::System.Collections.Specialized.StringCollection)(this["OrderPrint"]));
            }
            set {
                this["OrderPrint"] = value;
            }
        }
        
        /// <summary>
        /// Free text, not a bool.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string OrderReset {
            get {
                return ((string)(this["OrderReset"]));
            }
            set {
                this["OrderReset"] = value;
            }
        }
        
        /// <summary>
        /// Text switch defaulting to "No".
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("No")]
        public string OverwriteQty {
            get {
                return ((string)(this["OverwriteQty"]));
            }
            set {
                this["OverwriteQty"] = value;
            }
        }
        
        /// <summary>
        /// A bool defaulting to False.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool PaymentsOnReceipt {
            get {
                return ((bool)(this["PaymentsOnReceipt"]));
            }
            set {
                this["PaymentsOnReceipt"] = value;
            }
        }
        
        /// <summary>
        /// A string, not a number, so any use as a day count must parse it first.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string PayrollDays {
            get {
                return ((string)(this["PayrollDays"]));
            }
            set {
                this["PayrollDays"] = value;
            }
        }
        
        /// <summary>
        /// Free text. This class places no limit on the allowed period names.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string PayrollPeriod {
            get {
                return ((string)(this["PayrollPeriod"]));
            }
            set {
                this["PayrollPeriod"] = value;
            }
        }
        
        /// <summary>
        /// A file name as text. Characters invalid in file names are not rejected here.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string PayslipAttachName {
            get {
                return ((string)(this["PayslipAttachName"]));
            }
            set {
                this["PayslipAttachName"] = value;
            }
        }
        
        /// <summary>
        /// On/off only. PickupPrinter is stored separately.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool PickupModule {
            get {
                return ((bool)(this["PickupModule"]));
            }
            set {
                this["PickupModule"] = value;
            }
        }
        
        /// <summary>
        /// A bool, not a printer name.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool PickupPrinter {
            get {
                return ((bool)(this["PickupPrinter"]));
            }
            set {
                this["PickupPrinter"] = value;
            }
        }
        
        /// <summary>
        /// Held as text. Nothing here checks that it parses as an address.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string POSIPAddress {
            get {
                return ((string)(this["POSIPAddress"]));
            }
            set {
                this["POSIPAddress"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string POSPassword {
            get {
                return ((string)(this["POSPassword"]));
            }
            set {
                this["POSPassword"] = value;
            }
        }
        
        /// <summary>
        /// Defaults to 0, which no server listens on. The int type also accepts values TCP ports
        /// cannot take.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int POSPort {
            get {
                return ((int)(this["POSPort"]));
            }
            set {
                this["POSPort"] = value;
            }
        }
        
        /// <summary>
        /// Stored apart from POSPassword and POSIPAddress.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string POSUsername {
            get {
                return ((string)(this["POSUsername"]));
            }
            set {
                this["POSUsername"] = value;
            }
        }
        
        /// <summary>
        /// Text switch defaulting to "No".
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("No")]
        public string Preview {
            get {
                return ((string)(this["Preview"]));
            }
            set {
                this["Preview"] = value;
            }
        }
        
        /// <summary>
        /// Text switch defaulting to "No".
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("No")]
        public string PrintDelivery {
            get {
                return ((string)(this["PrintDelivery"]));
            }
            set {
                this["PrintDelivery"] = value;
            }
        }
        
        /// <summary>
        /// Text switch, stored separately from SaleProforma.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("No")]
        public string PrintProforma {
            get {
                return ((string)(this["PrintProforma"]));
            }
            set {
                this["PrintProforma"] = value;
            }
        }
        
        /// <summary>
        /// A bool defaulting to False.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool PrioritizeChange {
            get {
                return ((bool)(this["PrioritizeChange"]));
            }
            set {
                this["PrioritizeChange"] = value;
            }
        }
        
        /// <summary>
        /// Free text. Any pattern in it must be interpreted by the reader.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string ProduceBarcodeFormat {
            get {
                return ((string)(this["ProduceBarcodeFormat"]));
            }
            set {
                this["ProduceBarcodeFormat"] = value;
            }
        }
        
        /// <summary>
        /// Text switch defaulting to "No".
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("No")]
        public string ProductDiscount {
            get {
                return ((string)(this["ProductDiscount"]));
            }
            set {
                this["ProductDiscount"] = value;
            }
        }
        
        /// <summary>
        /// Text switch defaulting to "No".
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("No")]
        public string ProductTime {
            get {
                return ((string)(this["ProductTime"]));
            }
            set {
                this["ProductTime"] = value;
            }
        }
        
        /// <summary>
        /// Text switch, separate from AuthQuickDiscount.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("No")]
        public string QuickDiscount {
            get {
                return ((string)(this["QuickDiscount"]));
            }
            set {
                this["QuickDiscount"] = value;
            }
        }
        
        /// <summary>
        /// Text switch defaulting to "No".
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("No")]
        public string QuickInventory {
            get {
                return ((string)(this["QuickInventory"]));
            }
            set {
                this["QuickInventory"] = value;
            }
        }
        
        /// <summary>
        /// Text switch defaulting to "No".
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("No")]
        public string QuickLogin {
            get {
                return ((string)(this["QuickLogin"]));
            }
            set {
                this["QuickLogin"] = value;
            }
        }
        
        /// <summary>
        /// A Yes/No text switch, while VoidReason is a bool. The two are independent.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("No")]
        public string Reason {
            get {
                return ((string)(this["Reason"]));
            }
            set {
                this["Reason"] = value;
            }
        }
        
        /// <summary>
        /// Text switch defaulting to "No".
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("No")]
        public string RefundCancel {
            get {
                return ((string)(this["RefundCancel"]));
            }
            set {
                this["RefundCancel"] = value;
            }
        }
        
        /// <summary>
        /// Two comma-separated names by default. A single name containing a comma cannot be
        /// represented.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Selsanex,CloudPayroll")]
        public string RegistryNode {
            get {
                return ((string)(this["RegistryNode"]));
            }
            set {
                this["RegistryNode"] = value;
            }
        }
        
        /// <summary>
        /// The first comma part names the hive and the second the subkey. With the default hive,
        /// each Windows account sees its own registry data.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("HKEY_CURRENT_USER,Software")]
        public string RegistryRoot {
            get {
                return ((string)(this["RegistryRoot"]));
            }
            set {
                this["RegistryRoot"] = value;
            }
        }
        
        /// <summary>
        /// A bool defaulting to False.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool RemoveInventoryOnHold {
            get {
                return ((bool)(this["RemoveInventoryOnHold"]));
            }
            set {
                this["RemoveInventoryOnHold"] = value;
            }
        }
        
        /// <summary>
        /// Free text persisted per user.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string RenderEngine {
            get {
                return ((string)(this["RenderEngine"]));
            }
            set {
                this["RenderEngine"] = value;
            }
        }
        
        /// <summary>
        /// Free text. This class does no address validation.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string ReportEmail {
            get {
                return ((string)(this["ReportEmail"]));
            }
            set {
                this["ReportEmail"] = value;
            }
        }
        
        /// <summary>
        /// Text switch defaulting to "No".
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("No")]
        public string RestrictCashier {
            get {
                return ((string)(this["RestrictCashier"]));
            }
            set {
                this["RestrictCashier"] = value;
            }
        }
        
        /// <summary>
        /// Free text, separate from RestrictSaleDepartment.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string RestrictSaleCategory {
            get {
                return ((string)(this["RestrictSaleCategory"]));
            }
            set {
                this["RestrictSaleCategory"] = value;
            }
        }
        
        /// <summary>
        /// Free text persisted per user.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string RestrictSaleDepartment {
            get {
                return ((string)(this["RestrictSaleDepartment"]));
            }
            set {
                this["RestrictSaleDepartment"] = value;
            }
        }
        
        /// <summary>
        /// Starts as an empty StringCollection and is stored per Windows account, so roles saved
        /// here belong to that login.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("<?xml version=\"1.0\" encoding=\"utf-16\"?>\r\n<ArrayOfString xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\" />")]
        public global::System.Collections.Specialized.StringCollection Role {
            get {
                return ((global::System.Collections.Specialized.StringCollection)(this["Role"]));
            }
            set {
                this["Role"] = value;
            }
        }
        
        /// <summary>
        /// Text switch defaulting to "No".
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("No")]
        public string SaleProforma {
            get {
                return ((string)(this["SaleProforma"]));
            }
            set {
                this["SaleProforma"] = value;
            }
        }
        
        /// <summary>
        /// Text switch defaulting to "No".
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("No")]
        public string SaleSavePrice {
            get {
                return ((string)(this["SaleSavePrice"]));
            }
            set {
                this["SaleSavePrice"] = value;
            }
        }
        
        /// <summary>
        /// Free text persisted per user.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string SaleScreen {
            get {
                return ((string)(this["SaleScreen"]));
            }
            set {
                this["SaleScreen"] = value;
            }
        }
        
        /// <summary>
        /// Text switch defaulting to "No".
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("No")]
        public string SaleSummary {
            get {
                return ((string)(this["SaleSummary"]));
            }
            set {
                this["SaleSummary"] = value;
            }
        }
        
        /// <summary>
        /// Text switch defaulting to "No".
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("No")]
        public string SaveAllClients {
            get {
                return ((string)(this["SaveAllClients"]));
            }
            set {
                this["SaveAllClients"] = value;
            }
        }
        
        /// <summary>
        /// Free text persisted per user.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string SaveLabel {
            get {
                return ((string)(this["SaveLabel"]));
            }
            set {
                this["SaveLabel"] = value;
            }
        }
        
        /// <summary>
        /// Free text. Any width and height in it must be parsed.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string ScreenSize {
            get {
                return ((string)(this["ScreenSize"]));
            }
            set {
                this["ScreenSize"] = value;
            }
        }
        
        /// <summary>
        /// Keep a trailing slash on any base with a path. With Uri combination, a/b/ plus c
        /// resolves to a/b/c, but a/b plus c resolves to a/c.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("https://admin.posadmin.example/")]
        public string SelsanexAPIURL {
            get {
                return ((string)(this["SelsanexAPIURL"]));
            }
            set {
                this["SelsanexAPIURL"] = value;
            }
        }
        
        /// <summary>
        /// Defaults to the same string as SelsanexDb. CloudDb does not switch between them by
        /// itself.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Data Source=127.0.0.1;Initial Catalog=SelsanexDb;User ID=sa;Password=selsanex;Encrypt=False;MultipleActiveResultSets=False")]
        public string SelsanexCloudDb {
            get {
                return ((string)(this["SelsanexCloudDb"]));
            }
            set {
                this["SelsanexCloudDb"] = value;
            }
        }
        
        /// <summary>
        /// Defaults to the application catalog, the same value as OfflineCon and SelsanexCloudDb.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Data Source=127.0.0.1;Initial Catalog=SelsanexDb;User ID=sa;Password=selsanex;Encrypt=False;MultipleActiveResultSets=False")]
        public string SelsanexDb {
            get {
                return ((string)(this["SelsanexDb"]));
            }
            set {
                this["SelsanexDb"] = value;
            }
        }
        
        /// <summary>
        /// Defaults to the license catalog, not the application catalog used by SelsanexDb.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Data Source=127.0.0.1;Initial Catalog=SelsanexLicense;User ID=sa;Password=selsanex;Encrypt=False;MultipleActiveResultSets=False")]
        public string SelsanexDbCon {
            get {
                return ((string)(this["SelsanexDbCon"]));
            }
            set {
                this["SelsanexDbCon"] = value;
            }
        }
        
        /// <summary>
        /// Same default as SelsanexDbCon, but stored separately, so changing one leaves the other
        /// on the old value.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Data Source=127.0.0.1;Initial Catalog=SelsanexLicense;User ID=sa;Password=selsanex;Encrypt=False;MultipleActiveResultSets=False")]
        public string SelsanexEntities {
            get {
                return ((string)(this["SelsanexEntities"]));
            }
            set {
                this["SelsanexEntities"] = value;
            }
        }
        
        /// <summary>
        /// Not linked to the connection strings. Changing it leaves their Data Source untouched.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("127.0.0.1")]
        public string ServerName {
            get {
                return ((string)(this["ServerName"]));
            }
            set {
                this["ServerName"] = value;
            }
        }
        
        /// <summary>
        /// Text switch defaulting to "No".
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("No")]
        public string ServerOn {
            get {
                return ((string)(this["ServerOn"]));
            }
            set {
                this["ServerOn"] = value;
            }
        }
        
        /// <summary>
        /// A decimal defaulting to 0, held exactly.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public decimal ServiceCharge {
            get {
                return ((decimal)(this["ServiceCharge"]));
            }
            set {
                this["ServiceCharge"] = value;
            }
        }
        
        /// <summary>
        /// Persisted per user, so a saved session id carries over to the next start. Nothing here
        /// clears it.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int SessionId {
            get {
                return ((int)(this["SessionId"]));
            }
            set {
                this["SessionId"] = value;
            }
        }
        
        /// <summary>
        /// Text switch defaulting to "No".
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("No")]
        public string ShowQty {
            get {
                return ((string)(this["ShowQty"]));
            }
            set {
                this["ShowQty"] = value;
            }
        }
        
        /// <summary>
        /// Text switch defaulting to "No".
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("No")]
        public string ShowRate {
            get {
                return ((string)(this["ShowRate"]));
            }
            set {
                this["ShowRate"] = value;
            }
        }
        
        /// <summary>
        /// Text switch, independent of isSideA.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("No")]
        public string ShowSideSwitch {
            get {
                return ((string)(this["ShowSideSwitch"]));
            }
            set {
                this["ShowSideSwitch"] = value;
            }
        }
        
        /// <summary>
        /// A bool defaulting to False.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool SingleOTRate {
            get {
                return ((bool)(this["SingleOTRate"]));
            }
            set {
                this["SingleOTRate"] = value;
            }
        }
        
        /// <summary>
        /// Text switch defaulting to "No".
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("No")]
        public string SingleSession {
            get {
                return ((string)(this["SingleSession"]));
            }
            set {
                this["SingleSession"] = value;
            }
        }
        
        /// <summary>
        /// Stored as text, not checked as an address here.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string SubscriptionURL {
            get {
                return ((string)(this["SubscriptionURL"]));
            }
            set {
                this["SubscriptionURL"] = value;
            }
        }
        
        /// <summary>
        /// Text switch, separate from AuthWithSwipe.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("No")]
        public string SwipeAccess {
            get {
                return ((string)(this["SwipeAccess"]));
            }
            set {
                this["SwipeAccess"] = value;
            }
        }
        
        /// <summary>
        /// A bool defaulting to False.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool SyncBranches {
            get {
                return ((bool)(this["SyncBranches"]));
            }
            set {
                this["SyncBranches"] = value;
            }
        }
        
        /// <summary>
        /// Free text persisted per user.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string SystemBackup {
            get {
                return ((string)(this["SystemBackup"]));
            }
            set {
                this["SystemBackup"] = value;
            }
        }
        
        /// <summary>
        /// Free text persisted per user.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string SystemType {
            get {
                return ((string)(this["SystemType"]));
            }
            set {
                this["SystemType"] = value;
            }
        }
        
        /// <summary>
        /// Text switch defaulting to "No".
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("No")]
        public string TakeOutNoCharge {
            get {
                return ((string)(this["TakeOutNoCharge"]));
            }
            set {
                this["TakeOutNoCharge"] = value;
            }
        }
        
        /// <summary>
        /// A bool, while TaxOnCharge is Yes/No text. The two are independent.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool TaxAfterSubtotal {
            get {
                return ((bool)(this["TaxAfterSubtotal"]));
            }
            set {
                this["TaxAfterSubtotal"] = value;
            }
        }
        
        /// <summary>
        /// Text switch defaulting to "No".
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("No")]
        public string TaxOnCharge {
            get {
                return ((string)(this["TaxOnCharge"]));
            }
            set {
                this["TaxOnCharge"] = value;
            }
        }
        
        /// <summary>
        /// The default ends with a slash. The same relative-path rule applies as for
        /// SelsanexAPIURL.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("http://www.timeclock.example/")]
        public string TimeClockAPIURL {
            get {
                return ((string)(this["TimeClockAPIURL"]));
            }
            set {
                this["TimeClockAPIURL"] = value;
            }
        }
        
        /// <summary>
        /// Text switch, separate from TimeLogModule, which is free text.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("No")]
        public string TimeLogger {
            get {
                return ((string)(this["TimeLogger"]));
            }
            set {
                this["TimeLogger"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string TimeLogModule {
            get {
                return ((string)(this["TimeLogModule"]));
            }
            set {
                this["TimeLogModule"] = value;
            }
        }
        
        /// <summary>
        /// A string, not a number. Any numeric use has to parse it, and a value like "abc" fails.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string TimeOut {
            get {
                return ((string)(this["TimeOut"]));
            }
            set {
                this["TimeOut"] = value;
            }
        }
        
        /// <summary>
        /// Text switch defaulting to "No".
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("No")]
        public string TwoBill {
            get {
                return ((string)(this["TwoBill"]));
            }
            set {
                this["TwoBill"] = value;
            }
        }
        
        /// <summary>
        /// Independent of UpdateUnitOnQuantityChange. Both may be on at once, since nothing here
        /// makes them exclusive.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool UpdateQuantityOnUnitChange {
            get {
                return ((bool)(this["UpdateQuantityOnUnitChange"]));
            }
            set {
                this["UpdateQuantityOnUnitChange"] = value;
            }
        }
        
        /// <summary>
        /// A bool defaulting to False, stored apart from its mirror setting above.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool UpdateUnitOnQuantityChange {
            get {
                return ((bool)(this["UpdateUnitOnQuantityChange"]));
            }
            set {
                this["UpdateUnitOnQuantityChange"] = value;
            }
        }
        
        /// <summary>
        /// On/off only. The location id lives in InventorySaleLocation and is kept when this is
        /// off.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool UseInventorySaleLocation {
            get {
                return ((bool)(this["UseInventorySaleLocation"]));
            }
            set {
                this["UseInventorySaleLocation"] = value;
            }
        }
        
        /// <summary>
        /// On/off only. ProduceBarcodeFormat is stored separately.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool UseProduceBarcode {
            get {
                return ((bool)(this["UseProduceBarcode"]));
            }
            set {
                this["UseProduceBarcode"] = value;
            }
        }
        
        /// <summary>
        /// Persisted per Windows account and defaults to 0. A saved id remains after restarts until
        /// it is overwritten.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int UserId {
            get {
                return ((int)(this["UserId"]));
            }
            set {
                this["UserId"] = value;
            }
        }
        
        /// <summary>
        /// Stored separately from UserId. Nothing here keeps the name and id consistent.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string username {
            get {
                return ((string)(this["username"]));
            }
            set {
                this["username"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string VerifoneAuthorization {
            get {
                return ((string)(this["VerifoneAuthorization"]));
            }
            set {
                this["VerifoneAuthorization"] = value;
            }
        }
        
        /// <summary>
        /// Stored as text, not checked as an address here.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("https://uscst-pos.gsc.vficloud.net")]
        public string VerifoneCloudURL {
            get {
                return ((string)(this["VerifoneCloudURL"]));
            }
            set {
                this["VerifoneCloudURL"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string VerifoneDevice {
            get {
                return ((string)(this["VerifoneDevice"]));
            }
            set {
                this["VerifoneDevice"] = value;
            }
        }
        
        /// <summary>
        /// A bool defaulting to False.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool VerifoneLineItemSupport {
            get {
                return ((bool)(this["VerifoneLineItemSupport"]));
            }
            set {
                this["VerifoneLineItemSupport"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string VerifoneOrganizationId {
            get {
                return ((string)(this["VerifoneOrganizationId"]));
            }
            set {
                this["VerifoneOrganizationId"] = value;
            }
        }
        
        /// <summary>
        /// On/off only. The device, organization and authorization values are separate settings and
        /// stay set when this is off.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool VerifonePayments {
            get {
                return ((bool)(this["VerifonePayments"]));
            }
            set {
                this["VerifonePayments"] = value;
            }
        }
        
        /// <summary>
        /// A double, so 1.10 and 1.1 are the same value and 1.10 compares below 1.9. Dotted release
        /// numbers do not map onto it.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public double Version {
            get {
                return ((double)(this["Version"]));
            }
            set {
                this["Version"] = value;
            }
        }
        
        /// <summary>
        /// A bool defaulting to False.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool VoidReason {
            get {
                return ((bool)(this["VoidReason"]));
            }
            set {
                this["VoidReason"] = value;
            }
        }
        
        /// <summary>
        /// Text switch defaulting to "No".
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("No")]
        public string WholesaleSide {
            get {
                return ((string)(this["WholesaleSide"]));
            }
            set {
                this["WholesaleSide"] = value;
            }
        }
        
        /// <summary>
        /// A bool defaulting to False.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool WhseQtyOnSale {
            get {
                return ((bool)(this["WhseQtyOnSale"]));
            }
            set {
                this["WhseQtyOnSale"] = value;
            }
        }
        
        /// <summary>
        /// Text switch defaulting to "No".
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("No")]
        public string WorkOrder {
            get {
                return ((string)(this["WorkOrder"]));
            }
            set {
                this["WorkOrder"] = value;
            }
        }
    }
}

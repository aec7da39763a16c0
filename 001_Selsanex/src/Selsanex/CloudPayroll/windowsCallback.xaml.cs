/*
 * Declares every control of the payroll window as an internal field, grouped by the child window
 * or panel it belongs to. Each field's initializer creates its control when the window object is
 * constructed, so all of them already exist when InitializeComponent runs. InitializeComponent
 * calls BuildLayout first, then hooks Window_Loaded, then subscribes handlers section by section.
 * Many controls share one handler, so such handlers must tell callers apart by sender. A few
 * buttons and menu items, such as the six log-report items built in a loop from LogReportHeaders,
 * are created only inside InitializeComponent and placed with a caption through Place. They are
 * stored in no field, so they can be reached only through their container and the handler they
 * raise.
 */
using System.ComponentModel;
using MahApps.Metro.Controls;

namespace Selsanex.CloudPayroll
{
    /// <summary>
    /// CloudPayrollWindow controls and their event wiring
    /// </summary>
    public partial class CloudPayrollWindow : MetroWindow, INotifyPropertyChanged
    {
        /// <summary>
        /// Top-level menu holder. InitializeComponent subscribes no event on it, only on the menu
        /// items that follow.
        /// </summary>
        internal System.Windows.Controls.Menu mMenu = new System.Windows.Controls.Menu();
        /// <summary>
        /// These four menu items each have their Click subscribed to a handler named after the
        /// item, for example mPayrollDepartment_Click and mnProcessPayroll_Click.
        /// </summary>
        internal System.Windows.Controls.MenuItem mPayrollDepartment = new System.Windows.Controls.MenuItem();
        internal System.Windows.Controls.MenuItem mnPayrollSetting = new System.Windows.Controls.MenuItem();
        internal System.Windows.Controls.MenuItem mnAttendanceLogs = new System.Windows.Controls.MenuItem();
        internal System.Windows.Controls.MenuItem mnProcessPayroll = new System.Windows.Controls.MenuItem();
        /// <summary>
        /// The handlers here do not follow the item names: mnEmployees raises BtnUsers_Click and
        /// mnDeduction raises btnDeduction_Click. Search by those handler names when changing what
        /// these menu entries do.
        /// </summary>
        internal System.Windows.Controls.MenuItem mnEmployees = new System.Windows.Controls.MenuItem();
        internal System.Windows.Controls.MenuItem mnDeduction = new System.Windows.Controls.MenuItem();

        #region Summary

        /// <summary>
        /// This is a MahApps SimpleChildWindow ChildWindow, like tbDetail, tbPayrollDepartment,
        /// cwPaymentDeduction and tbPayrollRep. Most other dialogs here are Xceed ChildWindows. The
        /// two types expose different members and events, so any code that opens, closes or listens
        /// to a dialog must use the API of that field's own type.
        /// </summary>
        internal MahApps.Metro.SimpleChildWindow.ChildWindow tbSummary = new MahApps.Metro.SimpleChildWindow.ChildWindow();
        internal System.Windows.Controls.Label lblSummary = new System.Windows.Controls.Label();
        /// <summary>
        /// Shares CbThresholdDep_SelectionChanged with cbPayrollThreshold2, cbThresholdDep and
        /// cbPayrollThreshold. One handler therefore serves the Summary, Detail, Department and
        /// Payroll sections, and any change to it must keep working for all four senders.
        /// </summary>
        internal System.Windows.Controls.ComboBox cbPayrollThreshold1 = new System.Windows.Controls.ComboBox();
        internal System.Windows.Controls.TextBox txtprSearch3 = new System.Windows.Controls.TextBox();
        /// <summary>
        /// Both txtPayStart3 and txtPayEnd3 raise txtPayStart3_SelectedDateChanged. DatePicker
        /// raises SelectedDateChanged when SelectedDate is set in code as well as by the user. So
        /// code that assigns the start and then the end runs the handler twice, and the first run
        /// sees the new start with the old end.
        /// </summary>
        internal System.Windows.Controls.DatePicker txtPayStart3 = new System.Windows.Controls.DatePicker();
        internal System.Windows.Controls.DatePicker txtPayEnd3 = new System.Windows.Controls.DatePicker();
        internal System.Windows.Controls.Label lblprStart3 = new System.Windows.Controls.Label();
        internal System.Windows.Controls.Label lblprEnd3 = new System.Windows.Controls.Label();
        internal System.Windows.Controls.ComboBox cbprDepartment3 = new System.Windows.Controls.ComboBox();
        internal System.Windows.Controls.Button btnSummaryClear = new System.Windows.Controls.Button();
        /// <summary>
        /// Subscribed through Click rather than Checked or Unchecked. WPF raises Click for user
        /// toggles but not when IsChecked is assigned in code, so resetting the box
        /// programmatically does not run cbProcessedMultiple_Click.
        /// </summary>
        internal System.Windows.Controls.CheckBox cbProcessedMultiple = new System.Windows.Controls.CheckBox();
        /// <summary>
        /// Holds the departments picked for the summary. btnRemSelDepartment raises
        /// btnRemSelDepartment_Click and cbprDepartment3 raises cbprDepartment3_SelectionChanged.
        /// This ListBox itself has no handler.
        /// </summary>
        internal System.Windows.Controls.ListBox cbprDepartmentSelected = new System.Windows.Controls.ListBox();
        internal System.Windows.Controls.Button btnRemSelDepartment = new System.Windows.Controls.Button();
        internal System.Windows.Controls.ComboBox cbProcessedPaid = new System.Windows.Controls.ComboBox();
        internal System.Windows.Controls.DataGrid dgUserPayrollSum = new System.Windows.Controls.DataGrid();
        internal System.Windows.Controls.RadioButton cbBankUploadTypeSalary = new System.Windows.Controls.RadioButton();
        internal System.Windows.Controls.RadioButton cbBankUploadTypeDeduction = new System.Windows.Controls.RadioButton();
        internal System.Windows.Controls.ComboBox cbBankUpload = new System.Windows.Controls.ComboBox();
        /// <summary>
        /// InitializeComponent reads btnSumPrint.Parent after BuildLayout and places a "Remove
        /// Selected" button there, wired to btnRemSummary_Click. Moving btnSumPrint to another
        /// container moves that button too. btnSumPrint must already have a parent when
        /// InitializeComponent reaches that step.
        /// </summary>
        internal System.Windows.Controls.Button btnSumPrint = new System.Windows.Controls.Button();
        internal System.Windows.Controls.Button btnSummaryBankUpload = new System.Windows.Controls.Button();
        internal System.Windows.Controls.Label lblprTotalPay = new System.Windows.Controls.Label();
        /// <summary>
        /// txtTotalPay, txtAvgHrs and txtCount are Labels, not TextBoxes. Their values go through
        /// Content rather than Text, and the user cannot edit them.
        /// </summary>
        internal System.Windows.Controls.Label txtTotalPay = new System.Windows.Controls.Label();
        internal System.Windows.Controls.Label lblAvgHrs = new System.Windows.Controls.Label();
        internal System.Windows.Controls.Label txtAvgHrs = new System.Windows.Controls.Label();
        internal System.Windows.Controls.Label lblCount = new System.Windows.Controls.Label();
        internal System.Windows.Controls.Label txtCount = new System.Windows.Controls.Label();

        #endregion Summary

        #region Detail / Attendance logs

        /// <summary>
        /// Second MahApps child window, holding the attendance log grid. cbPayrollThreshold2 below
        /// shares the threshold handler described for cbPayrollThreshold1.
        /// </summary>
        internal MahApps.Metro.SimpleChildWindow.ChildWindow tbDetail = new MahApps.Metro.SimpleChildWindow.ChildWindow();
        internal System.Windows.Controls.ComboBox cbPayrollThreshold2 = new System.Windows.Controls.ComboBox();
        /// <summary>
        /// btnAddWrk, btnAddTaskWrk and btnAbsense are MenuItems, and all three raise
        /// btnAddWrk_Click. That handler receives each of them as sender and must distinguish them
        /// to act differently.
        /// </summary>
        internal System.Windows.Controls.MenuItem btnAddWrk = new System.Windows.Controls.MenuItem();
        internal System.Windows.Controls.MenuItem btnAddTaskWrk = new System.Windows.Controls.MenuItem();
        internal System.Windows.Controls.MenuItem btnAbsense = new System.Windows.Controls.MenuItem();
        /// <summary>
        /// This menu item raises BtnSyncTimeLog_Click. That is a different handler from
        /// BtnSyncTimeLog_Copy_Click, which the buttons inside cwSyncTimeLog raise.
        /// </summary>
        internal System.Windows.Controls.MenuItem btnSyncTimeLog = new System.Windows.Controls.MenuItem();
        /// <summary>
        /// Raises mnAttDevice_Click. InitializeComponent also creates a "Device Logs" item under
        /// mnDevices that raises the same handler, so that handler cannot assume its sender is this
        /// field.
        /// </summary>
        internal System.Windows.Controls.MenuItem mnAttDevice = new System.Windows.Controls.MenuItem();
        internal System.Windows.Controls.CheckBox cbLogAutoFill = new System.Windows.Controls.CheckBox();
        /// <summary>
        /// txtPayStart2 and txtPayEnd2 both raise txtPayEnd2_SelectedDateChanged. The same
        /// double-run on code assignment described for txtPayStart3 applies here.
        /// </summary>
        internal System.Windows.Controls.DatePicker txtPayStart2 = new System.Windows.Controls.DatePicker();
        internal System.Windows.Controls.DatePicker txtPayEnd2 = new System.Windows.Controls.DatePicker();
        internal System.Windows.Controls.Label lblprStart2 = new System.Windows.Controls.Label();
        internal System.Windows.Controls.Label lblprEnd2 = new System.Windows.Controls.Label();
        internal System.Windows.Controls.Button btnClearDepartment = new System.Windows.Controls.Button();
        /// <summary>
        /// Neither department combo in this section has a SelectionChanged handler subscribed here.
        /// Their clearing goes through btnClearDepartment_Click and btnClearTask_Click.
        /// </summary>
        internal System.Windows.Controls.ComboBox cbprDepartment2 = new System.Windows.Controls.ComboBox();
        internal System.Windows.Controls.ComboBox cbprDepartmentTask = new System.Windows.Controls.ComboBox();
        internal System.Windows.Controls.Label lblprDep2Task = new System.Windows.Controls.Label();
        internal System.Windows.Controls.Label lblprDep2 = new System.Windows.Controls.Label();
        internal System.Windows.Controls.TextBox txtprSearch2 = new System.Windows.Controls.TextBox();
        /// <summary>
        /// cbLogMissingClockIO, cbLogExcludeWeekend and cbLogMultiple each hook Click with a
        /// handler of their own. As with cbProcessedMultiple, assigning IsChecked in code does not
        /// run those handlers.
        /// </summary>
        internal System.Windows.Controls.CheckBox cbLogMissingClockIO = new System.Windows.Controls.CheckBox();
        internal System.Windows.Controls.CheckBox cbLogExcludeWeekend = new System.Windows.Controls.CheckBox();
        internal System.Windows.Controls.CheckBox cbLogMultiple = new System.Windows.Controls.CheckBox();
        /// <summary>
        /// btnLogReset raises btnLogRefresh_Click, while btnLogReset_Copy raises btnLogReset_Click.
        /// Its Parent also receives a "REMOVE SELECTED" button created in InitializeComponent and
        /// wired to btnRemWorker_Click.
        /// </summary>
        internal System.Windows.Controls.Button btnLogReset = new System.Windows.Controls.Button();
        internal System.Windows.Controls.Button btnLogReset_Copy = new System.Windows.Controls.Button();
        internal System.Windows.Controls.Button btnClearTask = new System.Windows.Controls.Button();
        /// <summary>
        /// Hooks SelectionChanged and CellEditEnding. The DataGrid raises CellEditEnding before the
        /// edited value is committed to the row item. While DgUserPayrollDet_CellEditEnding runs,
        /// the bound item still holds the old value, and the new one sits in the event's
        /// EditingElement.
        /// </summary>
        internal System.Windows.Controls.DataGrid dgUserPayrollDet = new System.Windows.Controls.DataGrid();

        #endregion Detail / Attendance logs

        #region Absence

        /// <summary>
        /// Xceed child window for absences. txtWrSearch2 shares txtWrSearch_TextChanged with
        /// txtWrSearch in the Work dialog. cbDepartmentAdd1 shares cbDepartmentAdd_SelectionChanged
        /// with cbDepartmentAdd. Each of those two handlers therefore runs for both dialogs.
        /// </summary>
        internal Xceed.Wpf.Toolkit.ChildWindow grpAddAbsense = new Xceed.Wpf.Toolkit.ChildWindow();
        internal System.Windows.Controls.Label lblWrSearch2 = new System.Windows.Controls.Label();
        internal System.Windows.Controls.TextBox txtWrSearch2 = new System.Windows.Controls.TextBox();
        internal System.Windows.Controls.DataGrid dgUserWork2 = new System.Windows.Controls.DataGrid();
        internal System.Windows.Controls.ComboBox cbDepartmentAdd1 = new System.Windows.Controls.ComboBox();
        /// <summary>
        /// Only this button has a handler in the absence dialog. The date pickers and the reason
        /// combo that follow carry no events, so their values matter only when some handler reads
        /// them.
        /// </summary>
        internal System.Windows.Controls.Button btnAddAbsence = new System.Windows.Controls.Button();
        internal System.Windows.Controls.Label lblWrSearch2_Copy = new System.Windows.Controls.Label();
        internal System.Windows.Controls.DatePicker dpAbsenseStart = new System.Windows.Controls.DatePicker();
        internal System.Windows.Controls.DatePicker dpAbsenseEnd = new System.Windows.Controls.DatePicker();
        internal System.Windows.Controls.ComboBox cbAbsenseReason = new System.Windows.Controls.ComboBox();
        /// <summary>
        /// This is a TextBlock, so it has no Click event, and none is subscribed.
        /// </summary>
        internal System.Windows.Controls.TextBlock btnAddAbsence_Copy = new System.Windows.Controls.TextBlock();

        #endregion Absence

        #region Attendance device

        /// <summary>
        /// Xceed child window for attendance devices. InitializeComponent adds two buttons into
        /// btnTestAttConn's parent: CONNECT, raising btnAttConnect_Click, and GET LOGS, raising
        /// btnAttGetLog_Click. They are held in no field.
        /// </summary>
        internal Xceed.Wpf.Toolkit.ChildWindow grpAttDevice = new Xceed.Wpf.Toolkit.ChildWindow();
        internal System.Windows.Controls.Label lblWrSearch3 = new System.Windows.Controls.Label();
        /// <summary>
        /// txtAttDeviceIP has no handler. txtAttDevDescription raises txtTaskSearch_TextChanged,
        /// the same handler txtWrSearch1 in the task dialog uses, so that handler runs for edits in
        /// either box.
        /// </summary>
        internal System.Windows.Controls.TextBox txtAttDeviceIP = new System.Windows.Controls.TextBox();
        internal System.Windows.Controls.TextBox txtAttDevDescription = new System.Windows.Controls.TextBox();
        internal System.Windows.Controls.Label lblWrSearch3_Copy = new System.Windows.Controls.Label();
        /// <summary>
        /// Raises dgAttDevice_SelectionChanged. The log grid dgAttDeviceLog below has no handler
        /// subscribed here.
        /// </summary>
        internal System.Windows.Controls.DataGrid dgAttDevice = new System.Windows.Controls.DataGrid();
        internal System.Windows.Controls.Button btnAddAttDevice = new System.Windows.Controls.Button();
        internal System.Windows.Controls.Button btnTestAttConn = new System.Windows.Controls.Button();
        internal System.Windows.Controls.DataGrid dgAttDeviceLog = new System.Windows.Controls.DataGrid();
        internal System.Windows.Controls.Button btnAddLogUpload = new System.Windows.Controls.Button();
        internal System.Windows.Controls.Button btnAttDevUserUpload = new System.Windows.Controls.Button();

        #endregion Attendance device

        #region Task work

        /// <summary>
        /// Xceed child window for task work. dgUserWork1 raises dgUserWork1_SelectionChanged, and
        /// btnAddTaskLog1 and btnTaskDelete each raise a handler named after them.
        /// </summary>
        internal Xceed.Wpf.Toolkit.ChildWindow grpAddTaskWrk = new Xceed.Wpf.Toolkit.ChildWindow();
        internal System.Windows.Controls.Label lblWrSearch1 = new System.Windows.Controls.Label();
        internal System.Windows.Controls.TextBox txtWrSearch1 = new System.Windows.Controls.TextBox();
        internal System.Windows.Controls.DataGrid dgUserWork1 = new System.Windows.Controls.DataGrid();
        internal System.Windows.Controls.Button btnAddTaskLog1 = new System.Windows.Controls.Button();
        internal System.Windows.Controls.Button btnTaskDelete = new System.Windows.Controls.Button();
        internal System.Windows.Controls.ComboBox cbTaskDepartmentLog = new System.Windows.Controls.ComboBox();
        internal System.Windows.Controls.DatePicker dpTaskDate = new System.Windows.Controls.DatePicker();
        /// <summary>
        /// Hooks InitializingNewItem and RowEditEnding. The DataGrid raises InitializingNewItem
        /// when it creates the item for its blank new row, which is where defaults can be filled
        /// in. It raises RowEditEnding before the row is committed, so the item may not yet reflect
        /// the final edit.
        /// </summary>
        internal System.Windows.Controls.DataGrid dgUserWorkTask = new System.Windows.Controls.DataGrid();
        internal System.Windows.Controls.TextBlock lblWrSearch1_Copy = new System.Windows.Controls.TextBlock();
        internal System.Windows.Controls.ListBox lsTaskTotal = new System.Windows.Controls.ListBox();

        #endregion Task work

        #region Work

        /// <summary>
        /// Xceed child window for adding work. btnAddUserWrk and btnAddTaskLog both raise
        /// btnAddUserWrk_Click, and btnDepartmentClear raises btnDepartmentClear_Click.
        /// </summary>
        internal Xceed.Wpf.Toolkit.ChildWindow grpAddWrk = new Xceed.Wpf.Toolkit.ChildWindow();
        internal System.Windows.Controls.Label lblWrSearch = new System.Windows.Controls.Label();
        internal System.Windows.Controls.TextBox txtWrSearch = new System.Windows.Controls.TextBox();
        internal System.Windows.Controls.Button btnAddUserWrk = new System.Windows.Controls.Button();
        internal System.Windows.Controls.DataGrid dgUserWork = new System.Windows.Controls.DataGrid();
        internal System.Windows.Controls.ComboBox cbDepartmentAdd = new System.Windows.Controls.ComboBox();
        internal System.Windows.Controls.Button btnDepartmentClear = new System.Windows.Controls.Button();
        internal System.Windows.Controls.Button btnAddTaskLog = new System.Windows.Controls.Button();

        #endregion Work

        #region Time log

        /// <summary>
        /// Xceed child window for time-log syncing. btnSyncTimeLog_Copy4, btnSyncTimeLog1 and
        /// btnSyncTimeLog_Copy3 all raise BtnSyncTimeLog_Copy_Click, so that handler gets three
        /// possible senders. cbUpTimeLog hooks Click.
        /// </summary>
        internal Xceed.Wpf.Toolkit.ChildWindow cwSyncTimeLog = new Xceed.Wpf.Toolkit.ChildWindow();
        internal System.Windows.Controls.DatePicker dpSyncTimeLog = new System.Windows.Controls.DatePicker();
        internal System.Windows.Controls.DatePicker dpSyncTimeLogEnd = new System.Windows.Controls.DatePicker();
        internal System.Windows.Controls.TextBox txtUploadTimeLog = new System.Windows.Controls.TextBox();
        internal System.Windows.Controls.Button btnSyncTimeLog_Copy4 = new System.Windows.Controls.Button();
        internal System.Windows.Controls.Button btnSyncTimeLog1 = new System.Windows.Controls.Button();
        internal System.Windows.Controls.CheckBox cbUpTimeLog = new System.Windows.Controls.CheckBox();
        internal System.Windows.Controls.Button btnSyncTimeLog_Copy3 = new System.Windows.Controls.Button();
        internal System.Windows.Controls.ComboBox cbUploadType = new System.Windows.Controls.ComboBox();
        /// <summary>
        /// Xceed child window for a single clock-in or clock-out entry. Its button btnSyncTimeLog2
        /// raises BtnUpdClockInOut_Click, not the sync handler its name suggests.
        /// </summary>
        internal Xceed.Wpf.Toolkit.ChildWindow cwAddTime = new Xceed.Wpf.Toolkit.ChildWindow();
        internal System.Windows.Controls.DatePicker dpInOutDate = new System.Windows.Controls.DatePicker();
        internal System.Windows.Controls.TextBox txtUploadTimeLog1 = new System.Windows.Controls.TextBox();
        internal System.Windows.Controls.Button btnSyncTimeLog2 = new System.Windows.Controls.Button();
        /// <summary>
        /// A TextBox, not a DatePicker. The time arrives as a plain string that whatever reads it
        /// must parse, while the date comes separately from dpInOutDate.
        /// </summary>
        internal System.Windows.Controls.TextBox dpInOutTime = new System.Windows.Controls.TextBox();
        internal System.Windows.Controls.Label dpSyncTimeLog1_Copy1 = new System.Windows.Controls.Label();
        internal System.Windows.Controls.Label dpSyncTimeLog1_Copy2 = new System.Windows.Controls.Label();
        internal System.Windows.Controls.Label dpSyncTimeLog1_Copy3 = new System.Windows.Controls.Label();
        internal System.Windows.Controls.Label txtInOutIndicate = new System.Windows.Controls.Label();
        /// <summary>
        /// A ProgressBar, with no events subscribed here.
        /// </summary>
        internal System.Windows.Controls.ProgressBar cbProgress = new System.Windows.Controls.ProgressBar();

        #endregion Time log

        #region Departments

        /// <summary>
        /// MahApps child window for departments. It hooks ClosingFinished, whereas
        /// cwPaymentDeduction and tbPayroll hook Closing.
        /// </summary>
        internal MahApps.Metro.SimpleChildWindow.ChildWindow tbPayrollDepartment = new MahApps.Metro.SimpleChildWindow.ChildWindow();
        internal System.Windows.Controls.TabItem tbDepartments = new System.Windows.Controls.TabItem();
        internal System.Windows.Controls.DataGrid dgPayroll = new System.Windows.Controls.DataGrid();
        internal System.Windows.Controls.TabItem tbTasks = new System.Windows.Controls.TabItem();
        internal System.Windows.Controls.DataGrid dgPayrollTask = new System.Windows.Controls.DataGrid();
        /// <summary>
        /// btnNewDepartment and btnNewTaskDepartment both raise BtnNewDepartment_Click, so that
        /// handler must use the sender to tell a department from a task department.
        /// </summary>
        internal System.Windows.Controls.Button btnNewDepartment = new System.Windows.Controls.Button();
        internal System.Windows.Controls.Button btnNewTaskDepartment = new System.Windows.Controls.Button();
        internal System.Windows.Controls.Label lblprSearchDep = new System.Windows.Controls.Label();
        /// <summary>
        /// Typing raises TxtprSearchDep_TextChanged, and btnDepSearch raises a separate
        /// BtnDepSearch_Click. A change to search behaviour may need both handlers kept in step.
        /// </summary>
        internal System.Windows.Controls.TextBox txtprSearchDep = new System.Windows.Controls.TextBox();
        internal System.Windows.Controls.Button btnDepSearch = new System.Windows.Controls.Button();
        /// <summary>
        /// Xceed child window listing users of a department. txtUserDepSearch raises
        /// txtUserDepSearch_TextChanged, btnUserDepSearch raises btnUserDepSearch_Click, and
        /// dgUserDepartment hooks RowEditEnding, which fires before the row edit is committed.
        /// </summary>
        internal Xceed.Wpf.Toolkit.ChildWindow grpUserDepartment = new Xceed.Wpf.Toolkit.ChildWindow();
        internal System.Windows.Controls.Label lblprSearchDep_Copy = new System.Windows.Controls.Label();
        internal System.Windows.Controls.TextBox txtUserDepSearch = new System.Windows.Controls.TextBox();
        internal System.Windows.Controls.DataGrid dgUserDepartment = new System.Windows.Controls.DataGrid();
        /// <summary>
        /// btnAddUserDepartment, btnAddToDepartment and btnAddToDepartmentDone all raise
        /// BtnAddUserDepartment_Click. That handler sees three senders, and btnDelUserDepartment
        /// raises its own BtnDelUserDepartment_Click.
        /// </summary>
        internal System.Windows.Controls.Button btnAddUserDepartment = new System.Windows.Controls.Button();
        internal System.Windows.Controls.Button btnDelUserDepartment = new System.Windows.Controls.Button();
        internal Xceed.Wpf.Toolkit.ChildWindow grpAddUserDepartment = new Xceed.Wpf.Toolkit.ChildWindow();
        /// <summary>
        /// AutoCompleteBox whose SelectionChanged raises txtEmployee_SelectionChanged.
        /// </summary>
        internal System.Windows.Controls.AutoCompleteBox txtEmployee = new System.Windows.Controls.AutoCompleteBox();
        internal System.Windows.Controls.Button btnAddToDepartment = new System.Windows.Controls.Button();
        internal System.Windows.Controls.Button btnAddToDepartmentDone = new System.Windows.Controls.Button();
        /// <summary>
        /// Xceed child window for exemptions. btnAddExemption, btnAddExemptionCancel and
        /// btnClearExemption each raise their own handler, and btnUserDepExemptions raises
        /// BtnUserDepExemptions_Click.
        /// </summary>
        internal Xceed.Wpf.Toolkit.ChildWindow grpAddUserDepartmentEx = new Xceed.Wpf.Toolkit.ChildWindow();
        internal System.Windows.Controls.ComboBox cbUDExemptions = new System.Windows.Controls.ComboBox();
        internal System.Windows.Controls.Button btnAddExemption = new System.Windows.Controls.Button();
        internal System.Windows.Controls.Button btnAddExemptionCancel = new System.Windows.Controls.Button();
        internal System.Windows.Controls.Button btnClearExemption = new System.Windows.Controls.Button();
        internal System.Windows.Controls.Button btnUserDepExemptions = new System.Windows.Controls.Button();
        internal System.Windows.Controls.Button btnUserDepSearch = new System.Windows.Controls.Button();
        internal System.Windows.Controls.TextBlock lblprSearchDep_Copy1 = new System.Windows.Controls.TextBlock();
        /// <summary>
        /// Xceed child window for editing one department. cbSetThreshold raises
        /// cbSetThreshold_SelectionChanged, and btnprNewDep, btnSetPRSave and btnSetPRRemove each
        /// raise a handler named after them. The remaining inputs carry no events.
        /// </summary>
        internal Xceed.Wpf.Toolkit.ChildWindow grpPayrollDepartment = new Xceed.Wpf.Toolkit.ChildWindow();
        internal System.Windows.Controls.TextBox txtUserDep = new System.Windows.Controls.TextBox();
        internal System.Windows.Controls.ComboBox cbSetThreshold = new System.Windows.Controls.ComboBox();
        internal System.Windows.Controls.Label lblSetHrlyRate_Copy = new System.Windows.Controls.Label();
        internal System.Windows.Controls.CheckBox cbSetStatDeduc = new System.Windows.Controls.CheckBox();
        internal MaterialDesignThemes.Wpf.Card cdRateBased = new MaterialDesignThemes.Wpf.Card();
        internal System.Windows.Controls.TextBox txtSetRegHours = new System.Windows.Controls.TextBox();
        internal System.Windows.Controls.Label lblSetRegHours = new System.Windows.Controls.Label();
        internal System.Windows.Controls.TextBox txtSetHrlyRate = new System.Windows.Controls.TextBox();
        internal System.Windows.Controls.Label lblSetHrlyRate = new System.Windows.Controls.Label();
        internal System.Windows.Controls.TextBox txtSetORate = new System.Windows.Controls.TextBox();
        internal System.Windows.Controls.Label lblSetORate = new System.Windows.Controls.Label();
        internal System.Windows.Controls.TextBox txtSetBonRate = new System.Windows.Controls.TextBox();
        internal System.Windows.Controls.Label lblSetBonRate = new System.Windows.Controls.Label();
        internal MaterialDesignThemes.Wpf.Card cdSalaryBased = new MaterialDesignThemes.Wpf.Card();
        internal System.Windows.Controls.TextBox txtSetHrlyRate1 = new System.Windows.Controls.TextBox();
        internal System.Windows.Controls.Label lblSetHrlyRate1 = new System.Windows.Controls.Label();
        internal System.Windows.Controls.Button btnprNewDep = new System.Windows.Controls.Button();
        internal System.Windows.Controls.Button btnSetPRSave = new System.Windows.Controls.Button();
        internal System.Windows.Controls.Button btnSetPRRemove = new System.Windows.Controls.Button();
        internal System.Windows.Controls.CheckBox cbSetIsTask = new System.Windows.Controls.CheckBox();
        internal System.Windows.Controls.ComboBox cbSetTaskType = new System.Windows.Controls.ComboBox();
        internal System.Windows.Controls.TextBox txtUserDepCode = new System.Windows.Controls.TextBox();
        internal System.Windows.Controls.CheckBox cbSetExcludeFromBase = new System.Windows.Controls.CheckBox();
        internal System.Windows.Controls.RadioButton cbSetSalaryBased1 = new System.Windows.Controls.RadioButton();
        internal System.Windows.Controls.RadioButton cbSetSalaryBased2 = new System.Windows.Controls.RadioButton();
        /// <summary>
        /// This is the combo the shared CbThresholdDep_SelectionChanged is named after. The handler
        /// also serves cbPayrollThreshold, cbPayrollThreshold1 and cbPayrollThreshold2.
        /// </summary>
        internal System.Windows.Controls.ComboBox cbThresholdDep = new System.Windows.Controls.ComboBox();
        internal System.Windows.Controls.Label lblSetHrlyRate_Copy1 = new System.Windows.Controls.Label();

        #endregion Departments

        #region Payment / Deduction settings

        /// <summary>
        /// MahApps child window for payment, deduction, threshold and company settings. Its Closing
        /// event raises DataContextSwitch_Closing.
        /// </summary>
        internal MahApps.Metro.SimpleChildWindow.ChildWindow cwPaymentDeduction = new MahApps.Metro.SimpleChildWindow.ChildWindow();
        internal System.Windows.Controls.DataGrid dgDeductions = new System.Windows.Controls.DataGrid();
        internal System.Windows.Controls.RadioButton cbDedTypeCon = new System.Windows.Controls.RadioButton();
        internal System.Windows.Controls.RadioButton cbDedTypeDed = new System.Windows.Controls.RadioButton();
        internal System.Windows.Controls.RadioButton cbSetEditPerc = new System.Windows.Controls.RadioButton();
        internal System.Windows.Controls.RadioButton cbSetEditDol = new System.Windows.Controls.RadioButton();
        internal System.Windows.Controls.TextBox txtprNewDed = new System.Windows.Controls.TextBox();
        internal System.Windows.Controls.TextBox txtDedPerc = new System.Windows.Controls.TextBox();
        internal System.Windows.Controls.Button btnSetPRSave2 = new System.Windows.Controls.Button();
        internal System.Windows.Controls.Button btnprNewDed = new System.Windows.Controls.Button();
        internal System.Windows.Controls.Button btnprDelDed = new System.Windows.Controls.Button();
        internal System.Windows.Controls.DataGrid dgPayments = new System.Windows.Controls.DataGrid();
        internal System.Windows.Controls.ComboBox cbPaymentThreshold = new System.Windows.Controls.ComboBox();
        internal System.Windows.Controls.TextBox txtPmntDesc = new System.Windows.Controls.TextBox();
        internal System.Windows.Controls.TextBox txtPmntAmt = new System.Windows.Controls.TextBox();
        /// <summary>
        /// btnSavePmnt raises SavePayment_click and btnprDelPmnt raises DeletePayment_click. Both
        /// handler names end in a lowercase "click".
        /// </summary>
        internal System.Windows.Controls.Button btnSavePmnt = new System.Windows.Controls.Button();
        internal System.Windows.Controls.Button btnprNewPmnt = new System.Windows.Controls.Button();
        internal System.Windows.Controls.Button btnprDelPmnt = new System.Windows.Controls.Button();
        internal System.Windows.Controls.CheckBox cbRateBasedPayrollPayment = new System.Windows.Controls.CheckBox();
        internal System.Windows.Controls.DataGrid dgThreshold = new System.Windows.Controls.DataGrid();
        internal System.Windows.Controls.ComboBox cbThreshDesc = new System.Windows.Controls.ComboBox();
        internal System.Windows.Controls.Label lblDedPerc_Copy = new System.Windows.Controls.Label();
        internal System.Windows.Controls.ComboBox cbPrPaidBy = new System.Windows.Controls.ComboBox();
        internal System.Windows.Controls.Label lblDedPerc_Copy1 = new System.Windows.Controls.Label();
        internal System.Windows.Controls.TextBox txtprDays = new System.Windows.Controls.TextBox();
        internal System.Windows.Controls.TextBox txtThreshAmount = new System.Windows.Controls.TextBox();
        internal System.Windows.Controls.Button btnDelThresh = new System.Windows.Controls.Button();
        internal System.Windows.Controls.Button btnSaveThresh = new System.Windows.Controls.Button();
        internal System.Windows.Controls.Button btnNewThresh = new System.Windows.Controls.Button();
        internal System.Windows.Controls.CheckBox cbPrExcludeWeekends = new System.Windows.Controls.CheckBox();
        /// <summary>
        /// Company bank fields. txtCompAccountType is a CheckBox, so its value is IsChecked rather
        /// than Text.
        /// </summary>
        internal System.Windows.Controls.TextBox txtCompBankCode = new System.Windows.Controls.TextBox();
        internal System.Windows.Controls.TextBox txtCompBranchCode = new System.Windows.Controls.TextBox();
        internal System.Windows.Controls.TextBox txtCompAccount = new System.Windows.Controls.TextBox();
        internal System.Windows.Controls.TextBox txtCompOrigId = new System.Windows.Controls.TextBox();
        internal System.Windows.Controls.CheckBox txtCompAccountType = new System.Windows.Controls.CheckBox();
        internal System.Windows.Controls.TextBox txtCompBranchCode1 = new System.Windows.Controls.TextBox();
        internal System.Windows.Controls.TextBox txtCompAccount1 = new System.Windows.Controls.TextBox();
        internal System.Windows.Controls.Button btnSaveCompanyAccount = new System.Windows.Controls.Button();
        internal System.Windows.Controls.CheckBox cbSetOnlineAttendance = new System.Windows.Controls.CheckBox();
        internal System.Windows.Controls.CheckBox cbSetLimitPayslip = new System.Windows.Controls.CheckBox();
        internal System.Windows.Controls.CheckBox cbSetPayrollOTRate = new System.Windows.Controls.CheckBox();
        internal System.Windows.Controls.TextBox txtCompEmail = new System.Windows.Controls.TextBox();
        /// <summary>
        /// PasswordBox.Password is not a dependency property and cannot be data-bound. A lambda on
        /// PasswordChanged therefore copies the whole current password into
        /// gCompany.CompanyPassword1 after every change. The lambda reads gCompany at each event,
        /// so it writes to whatever object the field holds at that moment.
        /// </summary>
        internal System.Windows.Controls.PasswordBox txtCompPassword = new System.Windows.Controls.PasswordBox();
        internal System.Windows.Controls.TextBox txtCompEmailProvider = new System.Windows.Controls.TextBox();
        internal System.Windows.Controls.TextBox txtCompEmailProvider_Copy = new System.Windows.Controls.TextBox();
        /// <summary>
        /// txtCompSSL is a CheckBox. txtSaveCustomEmail and cbSetPayslipAttachName are Buttons, and
        /// cbSetPayrollOTRate_Copy is a TextBox. Read each through the members its own type offers.
        /// </summary>
        internal System.Windows.Controls.CheckBox txtCompSSL = new System.Windows.Controls.CheckBox();
        internal System.Windows.Controls.Button txtSaveCustomEmail = new System.Windows.Controls.Button();
        internal System.Windows.Controls.TextBox cbSetPayrollOTRate_Copy = new System.Windows.Controls.TextBox();
        internal System.Windows.Controls.Button cbSetPayslipAttachName = new System.Windows.Controls.Button();
        internal System.Windows.Controls.CheckBox cbSetCustomEmail = new System.Windows.Controls.CheckBox();

        #endregion Payment / Deduction settings

        #region Reports

        /// <summary>
        /// MahApps child window for reports. InitializeComponent sets payRollReport.Child to
        /// payrollRep, placing the WinForms ReportViewer inside the WPF WindowsFormsHost.
        /// payRollReport is the host and payrollRep the viewer.
        /// </summary>
        internal MahApps.Metro.SimpleChildWindow.ChildWindow tbPayrollRep = new MahApps.Metro.SimpleChildWindow.ChildWindow();
        internal System.Windows.Forms.Integration.WindowsFormsHost payRollReport = new System.Windows.Forms.Integration.WindowsFormsHost();
        internal Microsoft.Reporting.WinForms.ReportViewer payrollRep = new Microsoft.Reporting.WinForms.ReportViewer();
        internal System.Windows.Controls.Grid grdAllPayroll = new System.Windows.Controls.Grid();
        /// <summary>
        /// dgPayrollSum raises dgPayrollSum_SelectionChanged, while dgPayrollDet has no handler
        /// here.
        /// </summary>
        internal System.Windows.Controls.DataGrid dgPayrollSum = new System.Windows.Controls.DataGrid();
        internal System.Windows.Controls.DataGrid dgPayrollDet = new System.Windows.Controls.DataGrid();
        /// <summary>
        /// btnSumPayroll raises btnSumPayroll_Click. btnSumPayrollRef and btnSumPayrollRef_Copy
        /// both raise btnSumPayrollRef_Click.
        /// </summary>
        internal System.Windows.Controls.Button btnSumPayroll = new System.Windows.Controls.Button();
        internal System.Windows.Controls.Label lblprStart2_Copy = new System.Windows.Controls.Label();
        internal System.Windows.Controls.DatePicker txtPayAllStart = new System.Windows.Controls.DatePicker();
        internal System.Windows.Controls.DatePicker txtPayAllEnd = new System.Windows.Controls.DatePicker();
        internal System.Windows.Controls.Label lblprEnd2_Copy1 = new System.Windows.Controls.Label();
        internal System.Windows.Controls.Button btnSumPayrollRef = new System.Windows.Controls.Button();
        internal System.Windows.Controls.ComboBox cbThresholdProcessed = new System.Windows.Controls.ComboBox();
        internal System.Windows.Controls.Button btnSumPayrollRef_Copy = new System.Windows.Controls.Button();
        internal MaterialDesignThemes.Wpf.Card grpPrReport_Copy = new MaterialDesignThemes.Wpf.Card();
        internal MaterialDesignThemes.Wpf.Card grpPrReport_Copy1 = new MaterialDesignThemes.Wpf.Card();
        /// <summary>
        /// Raises cbReportChanged, and btnSumPayrollRep_Copy raises btnSumPayrollRep_Click. The
        /// AutoCompleteBox cbStaffReport has no handler here.
        /// </summary>
        internal System.Windows.Controls.ComboBox cbReportType = new System.Windows.Controls.ComboBox();
        internal System.Windows.Controls.CheckBox cbStaturyOnly = new System.Windows.Controls.CheckBox();
        internal System.Windows.Controls.Button btnSumPayrollRep_Copy = new System.Windows.Controls.Button();
        internal System.Windows.Controls.AutoCompleteBox cbStaffReport = new System.Windows.Controls.AutoCompleteBox();
        internal System.Windows.Controls.Label lblStaffReport = new System.Windows.Controls.Label();

        #endregion Reports

        #region Payroll

        /// <summary>
        /// Unlike the other tb-prefixed windows, this is an Xceed ChildWindow. Its Closing event
        /// raises tbPayroll_Closing.
        /// </summary>
        internal Xceed.Wpf.Toolkit.ChildWindow tbPayroll = new Xceed.Wpf.Toolkit.ChildWindow();
        internal System.Windows.Controls.ComboBox cbPayrollThreshold = new System.Windows.Controls.ComboBox();
        internal System.Windows.Controls.ProgressBar pbProcessAll = new System.Windows.Controls.ProgressBar();
        /// <summary>
        /// Hooks RowEditEnding, CellEditEnding, KeyDown and SelectionChanged. When a row commits,
        /// the DataGrid ends the cell edit first, so dgUserPayroll_CellEditEnding runs before
        /// DgUserPayroll_RowEditEnding. Keys the DataGrid handles itself may not reach the bubbling
        /// KeyDown.
        /// </summary>
        internal System.Windows.Controls.DataGrid dgUserPayroll = new System.Windows.Controls.DataGrid();
        internal System.Windows.Controls.Border grpUserPayroll = new System.Windows.Controls.Border();
        internal System.Windows.Controls.Label lblRegHours = new System.Windows.Controls.Label();
        /// <summary>
        /// txtRegHours, txtORate, txtHrlyRate and txtBonRate are display Labels. The editable
        /// values are in the TextBoxes with the 2 suffix.
        /// </summary>
        internal System.Windows.Controls.Label txtRegHours = new System.Windows.Controls.Label();
        internal System.Windows.Controls.Label lblORate = new System.Windows.Controls.Label();
        internal System.Windows.Controls.Label txtORate = new System.Windows.Controls.Label();
        internal System.Windows.Controls.Label lblHrlyRate = new System.Windows.Controls.Label();
        internal System.Windows.Controls.Label txtHrlyRate = new System.Windows.Controls.Label();
        internal System.Windows.Controls.Label lblBonRate = new System.Windows.Controls.Label();
        internal System.Windows.Controls.Label txtBonRate = new System.Windows.Controls.Label();
        internal System.Windows.Controls.Label lblRegHours_Copy = new System.Windows.Controls.Label();
        internal System.Windows.Controls.Label txtDepartment = new System.Windows.Controls.Label();
        internal System.Windows.Controls.Label lblProcessed = new System.Windows.Controls.Label();
        internal System.Windows.Controls.TextBox txtRegHours2 = new System.Windows.Controls.TextBox();
        internal System.Windows.Controls.Label lblRegHours2 = new System.Windows.Controls.Label();
        internal System.Windows.Controls.TextBox txtHrlyRate2 = new System.Windows.Controls.TextBox();
        internal System.Windows.Controls.Label lblHrlyRate2 = new System.Windows.Controls.Label();
        internal System.Windows.Controls.TextBox txtORate2 = new System.Windows.Controls.TextBox();
        internal System.Windows.Controls.Label lblORate2 = new System.Windows.Controls.Label();
        internal System.Windows.Controls.TextBox txtBonRate2 = new System.Windows.Controls.TextBox();
        internal System.Windows.Controls.Label lblBonRate2 = new System.Windows.Controls.Label();
        internal System.Windows.Controls.TextBlock lblRegHours2_Copy = new System.Windows.Controls.TextBlock();
        /// <summary>
        /// btnPRAdjAdd, btnPRAdjUpd and btnPRAdjRem each raise their own handler. txtAdjustments
        /// hooks GotMouseCapture, which fires when the box takes mouse capture, as on a click, but
        /// not when focus arrives by keyboard.
        /// </summary>
        internal System.Windows.Controls.Button btnPRAdjAdd = new System.Windows.Controls.Button();
        internal System.Windows.Controls.Button btnPRAdjUpd = new System.Windows.Controls.Button();
        internal System.Windows.Controls.Button btnPRAdjRem = new System.Windows.Controls.Button();
        internal System.Windows.Controls.TextBox txtReason = new System.Windows.Controls.TextBox();
        internal System.Windows.Controls.Label lblReason = new System.Windows.Controls.Label();
        internal System.Windows.Controls.TextBox txtAdjustments = new System.Windows.Controls.TextBox();
        internal System.Windows.Controls.Label lblAdjustments = new System.Windows.Controls.Label();
        internal System.Windows.Controls.Label lblReason_Copy = new System.Windows.Controls.Label();
        internal System.Windows.Controls.DataGrid dgUserDed = new System.Windows.Controls.DataGrid();
        /// <summary>
        /// btnPmtAdd, btnPmtUpd and btnPmtRem each raise their own handler. dgUserPmt and dgUserDed
        /// raise SelectionChanged, and cbTaxablePay has none.
        /// </summary>
        internal System.Windows.Controls.Button btnPmtAdd = new System.Windows.Controls.Button();
        internal System.Windows.Controls.Button btnPmtUpd = new System.Windows.Controls.Button();
        internal System.Windows.Controls.Button btnPmtRem = new System.Windows.Controls.Button();
        internal System.Windows.Controls.TextBox txtPmtReason = new System.Windows.Controls.TextBox();
        internal System.Windows.Controls.Label lblPmtReason = new System.Windows.Controls.Label();
        internal System.Windows.Controls.CheckBox cbTaxablePay = new System.Windows.Controls.CheckBox();
        internal System.Windows.Controls.TextBox txtPmtAmount = new System.Windows.Controls.TextBox();
        internal System.Windows.Controls.Label lblPmtAmount = new System.Windows.Controls.Label();
        internal System.Windows.Controls.DataGrid dgUserPmt = new System.Windows.Controls.DataGrid();
        /// <summary>
        /// These five entries are MenuItems, each with a Click handler of its own. Note the casing:
        /// BtnHoliday_Click and BtnOvertime_Click, but btnSpecialRate_Click, btnProrateSalary_Click
        /// and btnTask_Click.
        /// </summary>
        internal System.Windows.Controls.MenuItem btnHoliday = new System.Windows.Controls.MenuItem();
        internal System.Windows.Controls.MenuItem btnOvertime = new System.Windows.Controls.MenuItem();
        internal System.Windows.Controls.MenuItem btnSpecialRate = new System.Windows.Controls.MenuItem();
        internal System.Windows.Controls.MenuItem btnProrateSalary = new System.Windows.Controls.MenuItem();
        internal System.Windows.Controls.MenuItem btnTask = new System.Windows.Controls.MenuItem();
        internal System.Windows.Controls.Button btnPRPrint = new System.Windows.Controls.Button();
        internal System.Windows.Controls.Button btnPREmail = new System.Windows.Controls.Button();
        internal System.Windows.Controls.Button btnPayrollDel = new System.Windows.Controls.Button();
        /// <summary>
        /// btnPRSave2_Copy and btnPRSave2 both raise btnPRSave2_Click.
        /// </summary>
        internal System.Windows.Controls.Button btnPRSave2_Copy = new System.Windows.Controls.Button();
        internal System.Windows.Controls.Button btnPRSave2 = new System.Windows.Controls.Button();
        /// <summary>
        /// The tax, statutory, gross and net amounts are Labels that show values through Content.
        /// </summary>
        internal System.Windows.Controls.Label txtTaxInc = new System.Windows.Controls.Label();
        internal System.Windows.Controls.Label lblTaxInc = new System.Windows.Controls.Label();
        internal System.Windows.Controls.Label txtStatInc = new System.Windows.Controls.Label();
        internal System.Windows.Controls.Label lblStatInc = new System.Windows.Controls.Label();
        internal System.Windows.Controls.Label txtGross = new System.Windows.Controls.Label();
        internal System.Windows.Controls.Label lblGross = new System.Windows.Controls.Label();
        internal System.Windows.Controls.Label txtNet = new System.Windows.Controls.Label();
        internal System.Windows.Controls.Label lblNet = new System.Windows.Controls.Label();
        internal System.Windows.Controls.Button btnPRPrintAll = new System.Windows.Controls.Button();
        internal System.Windows.Controls.Button btnPRProcessAll = new System.Windows.Controls.Button();
        internal MaterialDesignThemes.Wpf.Card grpEmpPayroll = new MaterialDesignThemes.Wpf.Card();
        /// <summary>
        /// txtprSearch raises TxtprSearch_TextChanged and btnPRSearch raises btnPRSearch_Click.
        /// cbExSelected has no handler.
        /// </summary>
        internal System.Windows.Controls.TextBox txtprSearch = new System.Windows.Controls.TextBox();
        internal System.Windows.Controls.CheckBox cbExSelected = new System.Windows.Controls.CheckBox();
        internal System.Windows.Controls.Button btnPRSearch = new System.Windows.Controls.Button();
        /// <summary>
        /// txtPayStart and txtPayEnd both raise txtPayEnd_SelectedDateChanged. Assigning both dates
        /// in code runs it twice, as for txtPayStart3.
        /// </summary>
        internal System.Windows.Controls.DatePicker txtPayStart = new System.Windows.Controls.DatePicker();
        internal System.Windows.Controls.DatePicker txtPayEnd = new System.Windows.Controls.DatePicker();
        internal System.Windows.Controls.Label lblprStart = new System.Windows.Controls.Label();
        internal System.Windows.Controls.Label lblprEnd = new System.Windows.Controls.Label();
        internal System.Windows.Controls.ComboBox cbprDepartment = new System.Windows.Controls.ComboBox();
        internal System.Windows.Controls.Label lblprDep = new System.Windows.Controls.Label();
        internal System.Windows.Controls.Button btnPReset = new System.Windows.Controls.Button();

        #endregion Payroll

        #region Email / Task / Special rate / Overtime / Prorate / Holiday

        /// <summary>
        /// Xceed child window for email. btnSaleEmailSend raises btnSaleEmailSend_Click.
        /// btnPREmail_Copy raises BtnPREmailAll_Click, while btnPREmail in the payroll section
        /// raises BtnPREmail_Click.
        /// </summary>
        internal Xceed.Wpf.Toolkit.ChildWindow grpEmail = new Xceed.Wpf.Toolkit.ChildWindow();
        internal System.Windows.Controls.TextBox txtSaleEmail = new System.Windows.Controls.TextBox();
        internal System.Windows.Controls.Button btnSaleEmailSend = new System.Windows.Controls.Button();
        internal System.Windows.Controls.Button btnPREmail_Copy = new System.Windows.Controls.Button();
        /// <summary>
        /// Xceed child window for adding a task. Only btnAddTask has a handler, and
        /// cbTaskDepartment and txtTaskAmount carry no events.
        /// </summary>
        internal Xceed.Wpf.Toolkit.ChildWindow grpTaskDepartment = new Xceed.Wpf.Toolkit.ChildWindow();
        internal System.Windows.Controls.ComboBox cbTaskDepartment = new System.Windows.Controls.ComboBox();
        internal System.Windows.Controls.Button btnAddTask = new System.Windows.Controls.Button();
        internal System.Windows.Controls.TextBox txtTaskAmount = new System.Windows.Controls.TextBox();
        /// <summary>
        /// Xceed child window for special rates. btnSpecialRate1, btnSpecialRateDateAdd and
        /// btnSpecialRate1Rem each raise their own handler. txtAllSpecialRateDate is a ListBox.
        /// </summary>
        internal Xceed.Wpf.Toolkit.ChildWindow grpSpecialRate = new Xceed.Wpf.Toolkit.ChildWindow();
        internal System.Windows.Controls.Button btnSpecialRate1 = new System.Windows.Controls.Button();
        internal System.Windows.Controls.DatePicker dpSpecialRateDate = new System.Windows.Controls.DatePicker();
        internal System.Windows.Controls.TextBox txtSpecialRate = new System.Windows.Controls.TextBox();
        internal System.Windows.Controls.TextBox txtSpecialRateDesc = new System.Windows.Controls.TextBox();
        internal System.Windows.Controls.ListBox txtAllSpecialRateDate = new System.Windows.Controls.ListBox();
        internal System.Windows.Controls.Button btnSpecialRateDateAdd = new System.Windows.Controls.Button();
        internal System.Windows.Controls.Label lblSpHours = new System.Windows.Controls.Label();
        internal System.Windows.Controls.Label lblSpRateAmount = new System.Windows.Controls.Label();
        internal System.Windows.Controls.CheckBox cbExcFrBasic = new System.Windows.Controls.CheckBox();
        internal System.Windows.Controls.Button btnSpecialRate1Rem = new System.Windows.Controls.Button();
        /// <summary>
        /// Xceed child window for overtime. rbTimeHalf and rbDoubleTime hook Checked, which fires
        /// whenever IsChecked becomes true, including from code, and not on unchecking.
        /// rbTripleTime has no Checked handler subscribed here.
        /// </summary>
        internal Xceed.Wpf.Toolkit.ChildWindow grpGetOvertime = new Xceed.Wpf.Toolkit.ChildWindow();
        internal System.Windows.Controls.TextBox txtOvertimeHours = new System.Windows.Controls.TextBox();
        internal System.Windows.Controls.Button btnAddOvertime = new System.Windows.Controls.Button();
        internal System.Windows.Controls.Button btnOvertimeClose = new System.Windows.Controls.Button();
        internal System.Windows.Controls.RadioButton rbTimeHalf = new System.Windows.Controls.RadioButton();
        internal System.Windows.Controls.RadioButton rbDoubleTime = new System.Windows.Controls.RadioButton();
        internal System.Windows.Controls.RadioButton rbTripleTime = new System.Windows.Controls.RadioButton();
        internal System.Windows.Controls.TextBox txtOvertimeDesc = new System.Windows.Controls.TextBox();
        /// <summary>
        /// Xceed child window for prorating. btnUpdateProRate and btnProrateClose each raise their
        /// own handler.
        /// </summary>
        internal Xceed.Wpf.Toolkit.ChildWindow grpGetProrated = new Xceed.Wpf.Toolkit.ChildWindow();
        internal System.Windows.Controls.TextBox txtProrateAmount = new System.Windows.Controls.TextBox();
        internal System.Windows.Controls.Button btnUpdateProRate = new System.Windows.Controls.Button();
        internal System.Windows.Controls.Button btnProrateClose = new System.Windows.Controls.Button();
        /// <summary>
        /// Xceed child window for holidays. btnHolidayUpdate, btnAddHoliday and btnDelHoliday each
        /// raise their own handler. lbHolidays, dpSelectedHoliday, txtMultiplier and
        /// cbAllPayrollHoliday carry no events.
        /// </summary>
        internal Xceed.Wpf.Toolkit.ChildWindow grpHoliday = new Xceed.Wpf.Toolkit.ChildWindow();
        internal System.Windows.Controls.ListBox lbHolidays = new System.Windows.Controls.ListBox();
        internal System.Windows.Controls.Button btnHolidayUpdate = new System.Windows.Controls.Button();
        internal System.Windows.Controls.DatePicker dpSelectedHoliday = new System.Windows.Controls.DatePicker();
        internal System.Windows.Controls.Button btnAddHoliday = new System.Windows.Controls.Button();
        internal System.Windows.Controls.TextBox txtMultiplier = new System.Windows.Controls.TextBox();
        internal System.Windows.Controls.CheckBox cbAllPayrollHoliday = new System.Windows.Controls.CheckBox();
        internal System.Windows.Controls.Button btnDelHoliday = new System.Windows.Controls.Button();

        #endregion Email / Task / Special rate / Overtime / Prorate / Holiday

        /// <summary>
        /// Creates the unnamed controls and wires all control events to their handlers
        /// </summary>
        private void InitializeComponent()
        {
            BuildLayout();
            this.Loaded += Window_Loaded;

            this.mPayrollDepartment.Click += mPayrollDepartment_Click;
            this.mnPayrollSetting.Click += mnPayrollSetting_Click;
            this.mnAttendanceLogs.Click += mnAttendanceLogs_Click;
            this.mnProcessPayroll.Click += mnProcessPayroll_Click;
            this.mnEmployees.Click += BtnUsers_Click;
            this.mnDeduction.Click += btnDeduction_Click;

            // Summary
            this.cbPayrollThreshold1.SelectionChanged += CbThresholdDep_SelectionChanged;
            this.txtprSearch3.TextChanged += txtprSearch3_TextChanged;
            this.txtPayStart3.SelectedDateChanged += txtPayStart3_SelectedDateChanged;
            this.txtPayEnd3.SelectedDateChanged += txtPayStart3_SelectedDateChanged;
            this.cbprDepartment3.SelectionChanged += cbprDepartment3_SelectionChanged;
            this.btnSummaryClear.Click += btnSummaryClear_Click;
            this.cbProcessedMultiple.Click += cbProcessedMultiple_Click;
            this.btnRemSelDepartment.Click += btnRemSelDepartment_Click;
            this.cbProcessedPaid.SelectionChanged += cbProcessedPaid_SelectionChanged;
            System.Windows.Controls.Button btnRemSummary = new System.Windows.Controls.Button();
            btnRemSummary.Click += btnRemSummary_Click;
            Place(btnSumPrint.Parent, btnRemSummary, "Remove Selected");
            this.btnSumPrint.Click += btnSumPrint_Click;
            this.btnSummaryBankUpload.Click += btnSummaryBankUpload_Click;

            // Detail / Attendance logs
            this.cbPayrollThreshold2.SelectionChanged += CbThresholdDep_SelectionChanged;
            for (int i = 0; i < 6; i++)
            {
                System.Windows.Controls.MenuItem mnLogTimeReport = new System.Windows.Controls.MenuItem();
                mnLogTimeReport.Click += btnLogTimeReport_Click;
                Place(mnLogReports, mnLogTimeReport, LogReportHeaders[i]);
            }
            this.btnAddWrk.Click += btnAddWrk_Click;
            this.btnAddTaskWrk.Click += btnAddWrk_Click;
            this.btnAbsense.Click += btnAddWrk_Click;
            this.btnSyncTimeLog.Click += BtnSyncTimeLog_Click;
            this.mnAttDevice.Click += mnAttDevice_Click;
            System.Windows.Controls.MenuItem mnAttDevice2 = new System.Windows.Controls.MenuItem();
            mnAttDevice2.Click += mnAttDevice_Click;
            Place(mnDevices, mnAttDevice2, "Device Logs");
            System.Windows.Controls.MenuItem mnAttDevLoad = new System.Windows.Controls.MenuItem();
            mnAttDevLoad.Click += btnAttDevLoad_Click;
            Place(mnDevices, mnAttDevLoad, "Load Device Attendance");
            this.txtPayStart2.SelectedDateChanged += txtPayEnd2_SelectedDateChanged;
            this.txtPayEnd2.SelectedDateChanged += txtPayEnd2_SelectedDateChanged;
            this.btnClearDepartment.Click += btnClearDepartment_Click;
            this.txtprSearch2.TextChanged += txtSearchLog_TextChanged;
            this.cbLogMissingClockIO.Click += cbLogMissingClockIO_Click;
            this.cbLogExcludeWeekend.Click += cbLogExcludeWeekend_Click;
            this.cbLogMultiple.Click += cbLogMultiple_Click;
            this.btnLogReset.Click += btnLogRefresh_Click;
            this.btnLogReset_Copy.Click += btnLogReset_Click;
            this.btnClearTask.Click += btnClearTask_Click;
            System.Windows.Controls.Button btnRemWorker = new System.Windows.Controls.Button();
            btnRemWorker.Click += btnRemWorker_Click;
            Place(btnLogReset.Parent, btnRemWorker, "REMOVE SELECTED");
            this.dgUserPayrollDet.SelectionChanged += dgUserPayrollDet_SelectionChanged;
            this.dgUserPayrollDet.CellEditEnding += DgUserPayrollDet_CellEditEnding;

            // Absence
            this.txtWrSearch2.TextChanged += txtWrSearch_TextChanged;
            this.cbDepartmentAdd1.SelectionChanged += cbDepartmentAdd_SelectionChanged;
            this.btnAddAbsence.Click += btnAddAbsence_Click;

            // Attendance device
            this.txtAttDevDescription.TextChanged += txtTaskSearch_TextChanged;
            this.dgAttDevice.SelectionChanged += dgAttDevice_SelectionChanged;
            this.btnAddAttDevice.Click += btnAddAttDevice_Click;
            this.btnTestAttConn.Click += btnTestAttConn_Click;
            this.btnAddLogUpload.Click += btnAddLogUpload_Click;
            this.btnAttDevUserUpload.Click += btnAttDevUserUpload_Click;
            System.Windows.Controls.Button btnAttConnect = new System.Windows.Controls.Button();
            btnAttConnect.Click += btnAttConnect_Click;
            Place(btnTestAttConn.Parent, btnAttConnect, "CONNECT");
            System.Windows.Controls.Button btnAttGetLog = new System.Windows.Controls.Button();
            btnAttGetLog.Click += btnAttGetLog_Click;
            Place(btnTestAttConn.Parent, btnAttGetLog, "GET LOGS");

            // Task work
            this.txtWrSearch1.TextChanged += txtTaskSearch_TextChanged;
            this.dgUserWork1.SelectionChanged += dgUserWork1_SelectionChanged;
            this.btnAddTaskLog1.Click += btnAddTaskLog1_Click;
            this.btnTaskDelete.Click += btnTaskDelete_Click;
            this.dgUserWorkTask.InitializingNewItem += dgUserWorkTask_InitializingNewItem;
            this.dgUserWorkTask.RowEditEnding += dgUserWorkTask_RowEditEnding;

            // Work
            this.txtWrSearch.TextChanged += txtWrSearch_TextChanged;
            this.btnAddUserWrk.Click += btnAddUserWrk_Click;
            this.cbDepartmentAdd.SelectionChanged += cbDepartmentAdd_SelectionChanged;
            this.btnDepartmentClear.Click += btnDepartmentClear_Click;
            this.btnAddTaskLog.Click += btnAddUserWrk_Click;

            // Time log
            this.btnSyncTimeLog_Copy4.Click += BtnSyncTimeLog_Copy_Click;
            this.btnSyncTimeLog1.Click += BtnSyncTimeLog_Copy_Click;
            this.cbUpTimeLog.Click += cbUpTimeLog_Click;
            this.btnSyncTimeLog_Copy3.Click += BtnSyncTimeLog_Copy_Click;
            this.btnSyncTimeLog2.Click += BtnUpdClockInOut_Click;

            // Departments
            this.tbPayrollDepartment.ClosingFinished += tbPayrollDepartment_ClosingFinished;
            this.btnNewDepartment.Click += BtnNewDepartment_Click;
            this.btnNewTaskDepartment.Click += BtnNewDepartment_Click;
            this.txtprSearchDep.TextChanged += TxtprSearchDep_TextChanged;
            this.btnDepSearch.Click += BtnDepSearch_Click;
            this.txtUserDepSearch.TextChanged += txtUserDepSearch_TextChanged;
            this.dgUserDepartment.RowEditEnding += DgUserDepartment_RowEditEnding;
            this.btnAddUserDepartment.Click += BtnAddUserDepartment_Click;
            this.btnDelUserDepartment.Click += BtnDelUserDepartment_Click;
            this.txtEmployee.SelectionChanged += txtEmployee_SelectionChanged;
            this.btnAddToDepartment.Click += BtnAddUserDepartment_Click;
            this.btnAddToDepartmentDone.Click += BtnAddUserDepartment_Click;
            this.btnAddExemption.Click += BtnAddExemption_Click;
            this.btnAddExemptionCancel.Click += BtnAddExemptionCancel_Click;
            this.btnClearExemption.Click += BtnClearExemption_Click;
            this.btnUserDepExemptions.Click += BtnUserDepExemptions_Click;
            this.btnUserDepSearch.Click += btnUserDepSearch_Click;
            this.cbSetThreshold.SelectionChanged += cbSetThreshold_SelectionChanged;
            this.btnprNewDep.Click += btnprNewDep_Click;
            this.btnSetPRSave.Click += btnSetPRSave_Click;
            this.btnSetPRRemove.Click += btnSetPRRemove_Click;
            this.cbThresholdDep.SelectionChanged += CbThresholdDep_SelectionChanged;

            // Payment / Deduction settings
            this.cwPaymentDeduction.Closing += DataContextSwitch_Closing;
            this.txtCompPassword.PasswordChanged += (s, e) => gCompany.CompanyPassword1 = txtCompPassword.Password;
            this.btnSavePmnt.Click += SavePayment_click;
            this.btnprDelPmnt.Click += DeletePayment_click;

            // Reports
            this.payRollReport.Child = this.payrollRep;
            this.dgPayrollSum.SelectionChanged += dgPayrollSum_SelectionChanged;
            this.btnSumPayroll.Click += btnSumPayroll_Click;
            this.btnSumPayrollRef.Click += btnSumPayrollRef_Click;
            this.btnSumPayrollRef_Copy.Click += btnSumPayrollRef_Click;
            this.cbReportType.SelectionChanged += cbReportChanged;
            this.btnSumPayrollRep_Copy.Click += btnSumPayrollRep_Click;

            // Payroll
            this.tbPayroll.Closing += tbPayroll_Closing;
            this.cbPayrollThreshold.SelectionChanged += CbThresholdDep_SelectionChanged;
            this.dgUserPayroll.RowEditEnding += DgUserPayroll_RowEditEnding;
            this.dgUserPayroll.CellEditEnding += dgUserPayroll_CellEditEnding;
            this.dgUserPayroll.KeyDown += DgUserPayroll_KeyDown;
            this.dgUserPayroll.SelectionChanged += dgUserPayroll_SelectionChanged;
            this.btnPRAdjAdd.Click += btnPRAdjAdd_Click;
            this.btnPRAdjUpd.Click += btnPRAdjUpd_Click;
            this.btnPRAdjRem.Click += btnPRAdjRem_Click;
            this.txtAdjustments.GotMouseCapture += txtAdjustments_GotMouseCapture;
            this.dgUserDed.SelectionChanged += dgUserDed_SelectionChanged;
            this.btnPmtAdd.Click += btnPmtAdd_Click;
            this.btnPmtUpd.Click += btnPmtUpd_Click;
            this.btnPmtRem.Click += btnPmtRem_Click;
            this.dgUserPmt.SelectionChanged += dgUserPmt_SelectionChanged;
            this.btnHoliday.Click += BtnHoliday_Click;
            this.btnOvertime.Click += BtnOvertime_Click;
            this.btnSpecialRate.Click += btnSpecialRate_Click;
            this.btnProrateSalary.Click += btnProrateSalary_Click;
            this.btnTask.Click += btnTask_Click;
            this.btnPRPrint.Click += btnPRPrint_Click;
            this.btnPREmail.Click += BtnPREmail_Click;
            this.btnPayrollDel.Click += btnPayrollDel_Click;
            this.btnPRSave2_Copy.Click += btnPRSave2_Click;
            this.btnPRSave2.Click += btnPRSave2_Click;
            this.btnPRPrintAll.Click += btnPRPrintAll_Click;
            this.btnPRProcessAll.Click += btnPRProcessAll_Click;
            this.txtprSearch.TextChanged += TxtprSearch_TextChanged;
            this.btnPRSearch.Click += btnPRSearch_Click;
            this.txtPayStart.SelectedDateChanged += txtPayEnd_SelectedDateChanged;
            this.txtPayEnd.SelectedDateChanged += txtPayEnd_SelectedDateChanged;
            this.cbprDepartment.SelectionChanged += cbprDepartment_SelectionChanged;
            this.btnPReset.Click += btnPReset_Click;

            // Email / Task / Special rate / Overtime / Prorate / Holiday
            this.btnSaleEmailSend.Click += btnSaleEmailSend_Click;
            this.btnPREmail_Copy.Click += BtnPREmailAll_Click;
            this.btnAddTask.Click += btnAddTask_Click;
            this.btnSpecialRate1.Click += btnSpecialRate1_Click;
            this.btnSpecialRateDateAdd.Click += btnSpecialRateDateAdd_Click;
            this.btnSpecialRate1Rem.Click += btnSpecialRate1Rem_Click;
            this.btnAddOvertime.Click += BtnAddOvertime_Click;
            this.btnOvertimeClose.Click += BtnOvertimeClose_Click;
            this.rbTimeHalf.Checked += rbTimeHalf_Checked;
            this.rbDoubleTime.Checked += rbDoubleTime_Checked;
            this.btnUpdateProRate.Click += btnUpdateProRate_Click;
            this.btnProrateClose.Click += btnProrateClose_Click;
            this.btnHolidayUpdate.Click += BtnHolidayUpdate_Click;
            this.btnAddHoliday.Click += BtnAddHoliday_Click;
            this.btnDelHoliday.Click += btnDelHoliday_Click;
        }
    }
}

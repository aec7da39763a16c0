using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using System.Xml.Linq;
using Selsanex.CloudPayroll;
using Selsanex.Core.Extensions;
using Selsanex.Database.Db;
using Selsanex.Database.Properties;
using Selsanex.Logic;
using Selsanex.Shared;
using Xunit;
using logic = Selsanex.CloudPayroll.logic;

namespace Selsanex.Tests
{
    /// <summary>
    /// Payroll reports: the data each report is given, computed from a payroll
    /// processed through the payroll window's logic, and the report definitions declaring it.
    /// </summary>
    [Collection("Database")]
    public class ReportsTests
    {
        /// <summary>
        /// Requesting the fixture makes xUnit supply the shared "Database" collection fixture. The
        /// constructor does not keep the instance, because these tests reach the database only
        /// through the logic classes.
        /// </summary>
        public ReportsTests(DatabaseFixture fixture)
        {
        }

        [Fact]
        public void PayAdvicePrintsTheProcessedSlip()
        {
            var company = AddCompany("Advice Co");
            var slip = Process(company, new DateTime(2019, 1, 1), new DateTime(2019, 1, 31), 50000);
            // This is a second period for the same employee, so the February year to date covers
            // both months.
            Process(company, new DateTime(2019, 2, 1), new DateTime(2019, 2, 28), 40000, slip.userid);

            // loadReport
            var advice = logic.getUserPayrollSummary(slip.dateStart, slip.dateEnd, slip.userid, company.CompanyId);
            // Process sets net pay to 90% of gross: 50000 × 0.9 = 45000.
            Assert.Equal(45000m, advice.netPay);
            // Both NIS rows belong to the summary, so the deduction is picked out by its type.
            Assert.Equal("NIS", Assert.Single(advice.userDeductions, d => d.dedType == "Deduction").deductionDesc);
            // Process records one payment, for the full gross.
            Assert.Equal(50000m, Assert.Single(advice.userPayrollPayments).Amount);
            var february = logic.getUserPayrollSummary(new DateTime(2019, 2, 1), new DateTime(2019, 2, 28), slip.userid, company.CompanyId);
            // The year to date through February adds gross 50000 + 40000 = 90000 and the NIS
            // deduction 5000 + 4000 = 9000. The assertion expects exactly these two rows, so the
            // contribution adds none. The rows are sorted because the order they come back in is
            // not checked.
            Assert.Equal(new[] { "Gross 90000.00", "NIS 9000.00" }, february.userPayrollYTDs.Select(y => y.description + " " + y.amountYTD).OrderBy(s => s));
            // This definition is read from the Reports folder beside the test binaries. Every
            // other definition comes from resources embedded in the CloudPayroll assembly.
            AssertBinds(XDocument.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Reports", "Pay Advice Slip.rdlc")), ("DataSetPayAdvice", typeof(userPayrollSummary)),
                ("DataSetCompany", typeof(Company)), ("DataSetDeductions", typeof(userDeduction)), ("DSPayrollPayment", typeof(userPayrollPayment)), ("DataSetYTD", typeof(userPayrollYTD)));

            // printAllAdvice
            Assert.Equal(slip.id, Assert.Single(logic.getUserPayrollSummary(slip.dateStart, slip.dateEnd, company.CompanyId)).id);
            // The period view has one row per deduction type. The contribution row carries NIS of
            // 10% × 50000 = 5000.
            var contribution = Assert.Single(logic.getPayrollView(slip.dateStart, slip.dateEnd, company, false), p => p.dedType == "Contribution");
            Assert.Equal(5000m, contribution.NIS);
            // These are January's deduction and contribution. February's rows fall outside the
            // period.
            Assert.Equal(2, logic.getUserPayrollDeductions(slip.dateStart, slip.dateEnd, company).Count);
            AssertBinds(Embedded("Pay Advice All"), ("DataSet1", typeof(userPayrollSummary)), ("DataSetPayroll", typeof(payrollview)),
                ("DataSetDeductions", typeof(PayrollDeductionsView)), ("DataSetDeductions1", typeof(PayrollDeductionsView)), ("DataSetCompany", typeof(Company)));
            // The subreport is filtered by exactly these three parameters, and in this order.
            Assert.Equal(new[] { "userid", "dateStart", "dateEnd" }, Embedded("Pay Advice All").Descendants(Rdl + "Subreport").Descendants(Rdl + "Parameter").Select(p => (string)p.Attribute("Name")));
        }

        [Fact]
        public void PayAdviceIsEmailedThroughTheCompanySmtpServer()
        {
            // A new company is added only when none exists yet, so an existing first row is
            // reused.
            var company = PayrollLogic.getCompanyInfo() ?? AddCompany("Mail Co");
            var slip = Process(company, new DateTime(2019, 3, 1), new DateTime(2019, 3, 31), 30000);
            // Port 0 lets the system pick a free port, which is read back from LocalEndpoint
            // below.
            var server = new TcpListener(IPAddress.Loopback, 0);
            server.Start();
            // The session runs on a worker thread so that sendMail can run on this one. Its text
            // is read only after sending.
            var received = ReceiveOneMail(server);
            // getCustomEmail reads the first company row, and on the stand-in an updated row moves to the end: every company gets the server
            foreach (var each in PayrollLogic.getCompany())
            {
                each.CompanyEmail = "payroll@example.com";
                each.CompanySmpt = "127.0.0.1";
                each.CompanyServerPort = ((IPEndPoint)server.LocalEndpoint).Port.ToString();
                each.CompanyPassword2 = "No";
                logic.createUpdateCompanyInfo(each).Wait();
            }
            // Settings.Default is shared by every test in the process, so this is set only around
            // the send and cleared straight after it.
            Settings.Default.AlertEmailCustom = true;

            // emailPayadvise, with the slip the viewer rendered
            var advice = logic.getUserPayrollSummary(slip.dateStart, slip.dateEnd, slip.userid, company.CompanyId);
            EmailService.InitEmailService(company);
            // The attachment name comes from generatedDate, which Process sets to the period end:
            // 31 March 2019 gives "Payslip20190331.pdf".
            bool sent = EmailService.sendMail("payee@example.com", new byte[] { 37, 80, 68, 70 }, "E-Payslip", "Payslip" + advice.generatedDate.Value.ToString("yyyyMMdd") + ".pdf", "Please see attached Payslip").Result;
            Settings.Default.AlertEmailCustom = false;
            // Stopping the listener only refuses new connections. The session already accepted
            // keeps running until QUIT.
            server.Stop();

            Assert.True(sent);
            // Result blocks until the client sends QUIT or closes the connection.
            string mail = received.Result;
            // These are the envelope, the header, the attachment name and the encoded attachment
            // body, each looked up anywhere in the recorded session.
            foreach (var part in new[] { "MAIL FROM:<payroll@example.com>", "RCPT TO:<payee@example.com>", "Subject: E-Payslip", "filename=Payslip20190331.pdf", "JVBERg==" })
                Assert.Contains(part, mail);
        }

        /// <summary>
        /// A plain SMTP server that keeps the commands and message of one session (netDumbster
        /// drops the connection on a message with an attachment under Mono).
        /// </summary>
        private static Task<string> ReceiveOneMail(TcpListener server)
        {
            return Task.Run(() =>
            {
                using (var client = server.AcceptTcpClient())
                using (var reader = new StreamReader(client.GetStream()))
                using (var writer = new StreamWriter(client.GetStream()) { AutoFlush = true, NewLine = "\r\n" })
                {
                    var mail = new StringBuilder();
                    bool data = false;
                    // An SMTP client waits for the 220 greeting before sending its first command.
                    writer.WriteLine("220 ready");
                    // Outside DATA every command, EHLO included, gets 250, and DATA itself gets
                    // 354. Inside DATA no line is answered until the lone "." that ends the
                    // message. Every line read is kept, the message body included, except QUIT.
                    // Dot-stuffed lines are kept as sent.
                    for (string line; (line = reader.ReadLine()) != null && !line.StartsWith("QUIT"); mail.AppendLine(line))
                        if (data && line == ".") { data = false; writer.WriteLine("250 OK"); }
                        else if (!data) { data = line.StartsWith("DATA"); writer.WriteLine(data ? "354 Go on" : "250 OK"); }
                    // This reply is also written when the client closes without sending QUIT.
                    writer.WriteLine("221 Bye");
                    return mail.ToString();
                }
            });
        }

        [Fact]
        public void PayrollReportsReadTheProcessedPayroll()
        {
            var company = AddCompany("Report Co");
            var january = Process(company, new DateTime(2020, 1, 1), new DateTime(2020, 1, 31), 50000);
            Process(company, new DateTime(2020, 2, 1), new DateTime(2020, 2, 29), 40000, january.userid);

            // January alone returns one row per deduction type.
            var period = logic.getPayrollView(january.dateStart, january.dateEnd, company, false);
            Assert.Equal(new[] { "Contribution", "Deduction" }, period.Select(p => p.dedType).OrderBy(t => t));
            // Total gross on the contribution row is January's 50000.
            Assert.Equal(50000m, period.Single(p => p.dedType == "Contribution").totalGross);
            // Over the whole year there are 2 months × 2 deduction types = 4 rows.
            Assert.Equal(4, logic.getPayrollView(new DateTime(2020, 1, 1), new DateTime(2020, 12, 31), company, true).Count);
            // The overload without dates reads all of the company's rows, which here are the same
            // 4.
            Assert.Equal(4, logic.getPayrollView(company).Count);
            var rows = logic.getPayrollReport(new DateTime(2020, 1, 1), new DateTime(2020, 12, 31), company, true);
            // Net pay is 90% of gross: 45000 for January and 36000 for February. The order is not
            // sorted, so January must come back first.
            Assert.Equal(new[] { 45000m, 36000m }, rows.Select(r => r.netpay.Value));
            Assert.Equal("NIS", rows.First().deductionDesc);
            // The January row found by period is the same row found company-wide by its end date
            // code, 20200131.
            Assert.Equal(Assert.Single(logic.getPayrollReport(january.dateStart, january.dateEnd, company, false)).id, Assert.Single(logic.getPayrollReport(company), r => r.payrollEnd == 20200131).id);

            // AssertBinds compares data set names in order, so each list follows the order
            // declared in the report.
            AssertBinds(Embedded("Payroll Report"), ("DataSetPayroll", typeof(payrollview)), ("DataSetCompany", typeof(Company)),
                ("DataSetDeduction", typeof(PayrollDeductionsView)), ("DataSetDeduction1", typeof(PayrollDeductionsView)));
            foreach (var name in new[] { "Payroll Report Monthly", "S01_Schedule_Template", "Payroll Report Yearly", "S02_Schedule_Template", "Payroll Report P24" })
                AssertBinds(Embedded(name), ("DataSetPayroll", typeof(payrollview)), ("DataSetCompany", typeof(Company)));
            foreach (var name in new[] { "Payroll Deductions", "Payroll by Salary", "Payroll by Department" })
                AssertBinds(Embedded(name), ("DataSetPayroll", typeof(PayrollReportView)), ("DataSetCompany", typeof(Company)));
        }

        [Fact]
        public void TimeReportsReadTheAttendance()
        {
            var company = AddCompany("Time Co");
            // The threshold is saved first so its ID can be given to the office department and
            // used as a filter at 156.
            var threshold = new payrollThreshold { CompanyId = company.CompanyId, Year = 2021 };
            logic.createUpdateThreshold(threshold, company);
            var office = AddDepartment(company, "Office", "OFF", false, threshold.ID);
            // Location and service are task departments. The shift names them by code below.
            var location = AddDepartment(company, "Kingston", "OFF-KGN", true, null);
            var service = AddDepartment(company, "Cleaning", "CLN", true, null);
            var user = AddUser(company, "Timer", office);
            var day = new DateTime(2021, 6, 7);
            // The department and task codes match Kingston and Cleaning, and attendance resolves
            // them to those names at 162.
            var shift = new userPayroll { userid = user.userId, dateid = day, clockintime = day.AddHours(7), clockouttime = day.AddHours(17), TotalHours = 10, DepartmentCode = "OFF-KGN", TaskCode = "CLN" };
            Assert.True(logic.createUpdateUserPayroll(shift));
            // The task is linked to the shift through userpayrollid, which the save at 153
            // assigns.
            logic.createUpdateUserTask(new UserPayrollTask { TaskAmount = 10, TaskDate = day, TaskDepartmentId = service.payrollid, TaskDepartment = service.Department, UserId = user.userId, UserPayrollId = shift.userpayrollid });

            var all = logic.getUserPayrollView(day, day, company.CompanyId, threshold.ID).ToList();
            Assert.Equal(shift.userpayrollid, Assert.Single(all).userpayrollid);
            var extended = Assert.Single(SelsanexSharedServices.getExtendedPayrollView(all, new List<string>()));
            // The 10 hours from 07:00 to 17:00 split into 8 regular and 2 overtime.
            Assert.Equal(new decimal?[] { 8, 2 }, new[] { extended.hoursworked, extended.overtimeworked });
            Assert.Equal(10m, Assert.Single(logic.getTaskPayrollView(all.Select(t => t.userpayrollid).Distinct())).TaskWorked);
            var attendance = Assert.Single(logic.getDepartmentAttendance(all.Select(t => t.userpayrollid).Distinct().ToList()));
            Assert.Equal(new[] { "Kingston", "Cleaning" }, new[] { attendance.LocationDescription, attendance.Task });
            // AddDepartment gives every department an hourly rate of 500.
            Assert.Equal(location.hourlyrate, attendance.LocationRate);
            // The task payout is 10 units × 500 = 5000.
            Assert.Equal(10 * service.hourlyrate, attendance.TaskGrossPayout);

            foreach (var name in new[] { "Employee Time Sheet", "Employee Hours Breakdown", "Employee Hours Breakdown Summary" })
                AssertBinds(Embedded(name), ("DSUserPayroll", typeof(UserPayrollView)));
            AssertBinds(Embedded("Employee Task Breakdown"), ("DSUserPayroll", typeof(UserPayrollTaskView)));
            AssertBinds(Embedded("ETime Attendance by Location"), ("DataSet1", typeof(DepartmentTaskAttendanceView)));
            AssertBinds(Embedded("ETime Attendance by Service"), ("DataSet1", typeof(DepartmentTaskAttendanceView)));
        }

        /// <summary>
        /// Element lookups are namespace-qualified. A definition using another namespace matches
        /// nothing, and its data sets would count as undeclared.
        /// </summary>
        private static readonly XNamespace Rdl = "http://schemas.microsoft.com/sqlserver/reporting/2008/01/reportdefinition";

        private static XDocument Embedded(string name)
        {
            // The resource name keeps the spaces of the file name, for example
            // "Selsanex.CloudPayroll.Reports.Payroll Report.rdlc". An unknown name returns a null
            // stream, and the load throws.
            using (var stream = typeof(logic).Assembly.GetManifestResourceStream("Selsanex.CloudPayroll.Reports." + name + ".rdlc"))
                return XDocument.Load(stream);
        }

        /// <summary>The report declares exactly these data sets, each field a property of the type bound to it.</summary>
        private static void AssertBinds(XDocument report, params (string Name, Type Type)[] sets)
        {
            var declared = report.Descendants(Rdl + "DataSet").ToList();
            // The names and their order must match exactly, so a report with an extra or reordered
            // data set fails.
            Assert.Equal(sets.Select(s => s.Name), declared.Select(d => (string)d.Attribute("Name")));
            foreach (var set in sets)
                foreach (var field in declared.Single(d => (string)d.Attribute("Name") == set.Name).Descendants(Rdl + "DataField"))
                    Assert.True(set.Type.GetProperty(field.Value) != null, set.Name + "." + field.Value);
        }

        private static Company AddCompany(string name)
        {
            var company = new Company { CompanyName = name };
            // Waiting for the save means CompanyId is set before the caller uses it.
            logic.createUpdateCompanyInfo(company).Wait();
            return company;
        }

        private static PayrollDepartment AddDepartment(Company company, string name, string code, bool task, int? thresholdId)
        {
            // All departments share an hourly rate of 500, which the attendance figures depend on.
            var department = new PayrollDepartment { CompanyId = company.CompanyId, Department = name, DepartmentCode = code, IsTaskDepartment = task, ThresholdId = thresholdId, hourlyrate = 500 };
            logic.createUpdatePayrollDepartment(department);
            return department;
        }

        private static user AddUser(Company company, string name, PayrollDepartment department)
        {
            // The CompanyId suffix keeps the same name distinct across companies, for example
            // "Paid12".
            var user = new user { username = name + company.CompanyId, firstname = name, lastname = "Payee", CompanyId = company.CompanyId };
            logic.createUpdateUser(user);
            logic.createUpdateUserDepartment(new UserDepartment { UserId = user.userId, DepartmentId = department.payrollid, SalaryOption = "Bank" });
            return user;
        }

        /// <summary>
        /// Processes one employee's payroll as savePayroll does: company payroll, summary, payment,
        /// an NIS deduction and contribution of 10% each, then the year to date.
        /// </summary>
        private static userPayrollSummary Process(Company company, DateTime start, DateTime end, decimal gross, int? userid = null)
        {
            // The NIS deduction and contribution types are added once and then shared by every
            // company and every later call.
            foreach (var type in new[] { "Deduction", "Contribution" })
                if (!logic.getPayrollDeduction().Any(d => d.description == "NIS" && d.dedType == type))
                    logic.createUpdatePayrollDeduction(new payrollDeduction { description = "NIS", dedType = type, percentage = 10 });
            // Without a userid, each call makes a new employee in a new "Staff" department.
            userid = userid ?? AddUser(company, "Paid", AddDepartment(company, "Staff", "STF", false, null)).userId;
            int st = start.FormatDateCode(), nd = end.FormatDateCode();
            // Total paid is net pay: 50000 × 0.9 = 45000.
            var payroll = new companyPayroll { CompanyId = company.CompanyId, payrollStart = st, payrollEnd = nd, totalPaid = gross * 0.9m };
            Assert.True(logic.createUpdateCompanyPayroll(payroll));
            // payroll.ID is set by the save at 225. summary.id, set at 228, then keys the payment
            // and deduction rows.
            var summary = new userPayrollSummary { userid = userid, companyPayrollId = payroll.ID, firstname = "Paid", lastname = "Payee", payrollStart = st, payrollEnd = nd, dateStart = start, dateEnd = end,
                grossPay = gross, netPay = gross * 0.9m, generatedDate = end };
            Assert.True(logic.createupdatePayrollSummary(summary));
            logic.createUpdateUserPayment(new List<userPayrollPayment> { new userPayrollPayment { Description = "Salary", userId = userid, periodStart = st, periodEnd = nd, HoursDays = 1, Rate = gross, Amount = gross } }, summary.id);
            logic.createUpdateUserDeduction(new List<userDeduction> {
                new userDeduction { userid = userid, periodStart = st, periodEnd = nd, deductionDesc = "NIS", dedType = "Deduction", amount = gross * 0.1m },
                new userDeduction { userid = userid, periodStart = st, periodEnd = nd, deductionDesc = "NIS", dedType = "Contribution", amount = gross * 0.1m } }, summary.id);
            // This step comes after the payment and deductions are saved, matching the order given
            // in the summary above.
            Assert.True(logic.createUpdateUserPayrollYTD(summary));
            return summary;
        }
    }
}

/*
 * Builds the Entity Framework connection string for the cloud database and reads per-day employee
 * time totals from it. getConnection takes the SelsanexEntities setting, replaces the password
 * inside its embedded SQL Server connection string, and returns the rebuilt string. getTimeLog
 * opens a SelsanexEntities context with that string, runs a raw parameterised SQL query and maps
 * each row by column position into a TimeLogView.
 */
using Selsanex.Database.Db;
using Selsanex.Database.Properties;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data.Entity.Core.EntityClient;
using System.Data.SqlClient;
using System.Linq;

namespace Selsanex.Logic
{
    public static class CloudLogic
    {
        /// <summary>
        /// Falls back to the unmodified setting if parsing fails, or to an empty string if the
        /// setting itself cannot be read.
        /// </summary>
        public static string getConnection()
        {
            string svrConnection = string.Empty;

            try
            {
                svrConnection = Settings.Default.SelsanexEntities;

                // The EF string wraps a provider string, and only that inner SQL Server part
                // carries the password. It is therefore parsed separately, changed and written
                // back before the outer string is rendered.
                EntityConnectionStringBuilder entityBuilder = new EntityConnectionStringBuilder(svrConnection);
                SqlConnectionStringBuilder sqlBuilder = new SqlConnectionStringBuilder();
                sqlBuilder = new SqlConnectionStringBuilder(entityBuilder.ProviderConnectionString);
                sqlBuilder.Password = "YOUR_DB_PASSWORD";
                entityBuilder.ProviderConnectionString = sqlBuilder.ToString();

                // Wrapping the result in ConnectionStringSettings returns the same text unchanged.
                ConnectionStringSettings connSettings = new ConnectionStringSettings("connection", entityBuilder.ConnectionString);
                return connSettings.ConnectionString;
            }
            catch (Exception)
            {
                return svrConnection;
            }
        }
        public static bool UserHasEmailAddress(user user)
        {
            // Returns false for null, empty or whitespace-only addresses.
            return !string.IsNullOrWhiteSpace(user.EmailAddress);
        }
        /// <summary>
        /// Returns an empty list when nothing matches. Rows are filtered by the company's
        /// LicenseKey as text and by the earliest clock-in of each grouped day.
        /// </summary>
        public static List<TimeLogView> getTimeLog(Company company, DateTime startDate, DateTime? endDate)
        {
            var db = new SelsanexEntities(getConnection());
            // Turns the end into an exclusive bound one day later, so the whole end day is
            // included. For example, starting on day 3 and ending on day 5 gives a bound of day 6
            // at midnight. With no end date, only startDate's own day is read.
            if(endDate.HasValue) endDate=endDate.Value.AddDays(1); else endDate = startDate.AddDays(1);
            List<TimeLogView> logs = new List<TimeLogView>();
            using (db)
            using (var command = db.Database.Connection.CreateCommand())
            {
                // Rows are grouped per employee per calendar day (style 105 gives dd-mm-yyyy), so
                // DateId is a string, not a sortable date. For the listed company keys, an hour is
                // subtracted from worked and total hours (not overtime) when the day reaches 5 hours,
                // the employee has MinusLunchHr set, and the entry is not Vacation or Sick Leave;
                // e.g. 8.5 hours becomes 7.5. ModifiedBy is part of the grouping, so one day can
                // yield several rows if entries carry different ModifiedBy values.
                var sqlQuery="select Id, CompanyKey, Employee_ID, EmailAddress, DateId, ClockedIn, ClockedOut, "+
                    "case when companyKey IN('B17F016C-2F97-491B-96D7-14084A7FCA7A', '37BD1A28-301E-4A60-80BE-C3BBB0F9A8AA', '44891ac7-774a-4236-ab65-5509e5b1a7ea') "+
                    "then case when Hoursworked >= 5 and MinusLunchHr = 1 and coalesce(ModifiedBy,'') not in ('Vacation', 'Sick Leave') "+
                    "then Hoursworked-1 else Hoursworked end else Hoursworked end Hoursworked, "+
                    "case when companyKey IN('B17F016C-2F97-491B-96D7-14084A7FCA7A', '37BD1A28-301E-4A60-80BE-C3BBB0F9A8AA', '44891ac7-774a-4236-ab65-5509e5b1a7ea') "+
                    "then case when Hoursworked >= 5 and MinusLunchHr = 1 and coalesce(ModifiedBy,'') not in ('Vacation', 'Sick Leave') "+
                    "then Overtimeworked else Overtimeworked end else Overtimeworked end Overtimeworked, "+
                    "case when companyKey IN('B17F016C-2F97-491B-96D7-14084A7FCA7A', '37BD1A28-301E-4A60-80BE-C3BBB0F9A8AA', '44891ac7-774a-4236-ab65-5509e5b1a7ea') "+
                    "then case when Hoursworked >= 5 and MinusLunchHr = 1 and coalesce(ModifiedBy,'') not in ('Vacation', 'Sick Leave') "+
                    "then Totalworked-1 else Totalworked end else Totalworked end Totalworked, ModifiedBy "+
                    "from( select Min(t.Id)Id, pd.companyId CompanyKey, e.EmployeeId Employee_ID, EmailAddress, CONVERT(VARCHAR(10), clockedin, 105) DateId, "+
                    "e.MinusLunchHr, Min(t.ClockedIn) ClockedIn, Max(ClockedOut) ClockedOut, SUM(Hoursworked)Hoursworked, Sum(Overtimeworked) Overtimeworked, "+
                    "Sum(Totalworked)Totalworked, t.ModifiedBy from Employee e, payrolldepartment pd, EmployeeTimeLog t where t.EmployeeId = e.Id and e.departmentid = pd.id "+
                    "group by companyId, e.EmployeeId, e.MinusLunchHr, EmailAddress, ModifiedBy, "+
                    "CONVERT(VARCHAR(10), clockedin, 105))fl where CompanyKey = @companyKey and ClockedIn >= @startDate and "+
                    "ClockedIn < @endDate";
                command.CommandText = sqlQuery;
                var keyParam = command.CreateParameter();
                keyParam.ParameterName = "@companyKey";
                keyParam.Value = company.LicenseKey.ToString();
                command.Parameters.Add(keyParam);
                var startParam = command.CreateParameter();
                startParam.ParameterName = "@startDate";
                // Both bounds are truncated to midnight, so any time of day on startDate or
                // endDate is ignored.
                startParam.Value = startDate.Date;
                command.Parameters.Add(startParam);
                var endParam = command.CreateParameter();
                endParam.ParameterName = "@endDate";
                endParam.Value = endDate.Value.Date;
                command.Parameters.Add(endParam);
                // The connection is opened manually here and is released when the context is
                // disposed at the end of this method.
                db.Database.Connection.Open();
                // Ordinals follow the select list, from 0 for Id to 10 for ModifiedBy. Column 6,
                // ClockedOut, is NULL when no entry that day has a clock-out, so it is set only
                // when present. A NULL ModifiedBy becomes an empty string.
                using (var reader = command.ExecuteReader())
                while(reader.Read())
                {
                    var list = new TimeLogView()
                    {
                        Id = (int)reader[0],
                        CompanyKey = (Guid)reader[1],
                        Employee_ID = (string)reader[2],
                        EmailAddress = (string)reader[3],
                        dateId = (string)reader[4],
                        ClockedIn = Convert.ToDateTime(reader[5]),
                        Hoursworked = Convert.ToDecimal(reader[7]),
                        Overtimeworked = Convert.ToDecimal(reader[8]),
                        Totalworked = Convert.ToDecimal(reader[9]),
                        ModifiedBy= reader.IsDBNull(10)?string.Empty:(string)reader[10]
                    };
                    if(!reader.IsDBNull(6)) list.ClockedOut=Convert.ToDateTime(reader[6]);
                    logs.Add(list); 
                }
                return logs;
            }
        }

    }
}

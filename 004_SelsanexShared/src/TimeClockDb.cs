/*
 * Pulls one day of clock punches from the att2000.mdb Access file through the Jet OLE DB provider
 * and hands each punch to PayrollLogic.AddTimeLog. The query joins CHECKINOUT with USERINFO, and
 * each row becomes a TimeClock before any is passed on. The database folder is local on a machine
 * configured as SERVER and is otherwise a share on the configured server name. Any failure is
 * logged and swallowed, so callers get no error signal.
 */
using System;
using System.Collections.Generic;
using System.Data.OleDb;
using Selsanex.Core;
using Selsanex.Database.Properties;
using Selsanex.Logic;
using Newtonsoft.Json;

namespace Selsanex.Shared
{
    public static class TimeClockDb
    {
        /// <summary>
        /// With no syncDate, the day is the database engine's current date; otherwise only the date
        /// part of syncDate is used.
        /// </summary>
        public static void getTimeClockLogs(DateTime? syncDate = null)
        {

            try
            {
                string DbPath = string.Empty;
                // ToUpper makes the SERVER check case-insensitive.
                if (Settings.Default.MachineType.ToUpper() == "SERVER")
                {
                    DbPath = @"C:\SelsanexPOS\";
                }
                else
                {
                    DbPath = string.Format(@"\\{0}\SelsaNexPOS\", Settings.Default.ServerName);
                }

                using (OleDbConnection con = new OleDbConnection(string.Format(@"Provider=Microsoft.Jet.OLEDB.4.0;Data Source={0}att2000.mdb", DbPath)))
                {
                OleDbCommand cmd = con.CreateCommand();
                con.Open();
                // OleDb binds "?" placeholders by position, not by name. The day is sent in two
                // text forms so that CHECKDAY matches both padded and unpadded forms: a
                // single-digit day and month appear zero-padded in the first form and bare in the
                // second.
                if (syncDate != null)
                {
                    cmd.CommandText = "SELECT * FROM(SELECT USERINFO.badgenumber, checktime, checktype, datevalue(checktime) as checkday FROM CHECKINOUT, USERINFO WHERE USERINFO.userid = CHECKINOUT.userid) USERINFO WHERE (CHECKDAY = ? OR CHECKDAY = ?)";
                    cmd.Parameters.AddWithValue("@checkday1", syncDate.Value.Date.ToString("dd/MM/yyyy"));
                    cmd.Parameters.AddWithValue("@checkday2", syncDate.Value.Date.ToString("d/M/yyyy"));
                }
                else
                {
                    // DATE() is evaluated by the Jet engine, so "today" is the clock of the
                    // process opening the file.
                    cmd.CommandText = "SELECT * FROM(SELECT USERINFO.badgenumber, checktime, checktype, datevalue(checktime) as checkday FROM CHECKINOUT, USERINFO WHERE USERINFO.userid = CHECKINOUT.userid) USERINFO WHERE CHECKDAY = DATE()";
                }
                logging.writeLog("gettimelogs query " + cmd.CommandText);
                using (OleDbDataReader reader = cmd.ExecuteReader())
                {
                var userLogs = new List<TimeClock>();
                string rowfound = reader.HasRows == true ? "True" : "False";
                logging.writeLog("gettimelogs rows found " + rowfound);
                // Every row is read into the list before any is passed on, so a row whose badge
                // number or times fail to convert ends the whole call in the catch with nothing
                // added.
                while (reader.Read())
                {

                    // reader[0] is USERINFO.badgenumber, so userid carries the badge number, not
                    // the USERINFO userid column.
                    var sLog = new TimeClock
                    {
                        userid = Convert.ToInt32(reader[0].ToString()),
                        checktime = Convert.ToDateTime(reader[1].ToString()),
                        checktype = reader[2].ToString(),
                        checkday = Convert.ToDateTime(reader[3].ToString())
                    };
                    userLogs.Add(sLog);
                }

                logging.writeLog("gettimelogs rows to add " + userLogs.Count.ToString());
                // A checktype of "I" becomes "In"; every other value, including empty, becomes
                // "Out".
                userLogs.ForEach(s => {
                    PayrollLogic.AddTimeLog(s.userid, s.checktime, s.checktype == "I" ? "In" : "Out");
                });
                }
                }

            }
            catch (Exception ex)
            {
                logging.writeLog("getTimeClockLogs", ex);
            }



        }


    }


    public class SelsanexAttendanceExport
    {
        /// <summary>
        /// Employee Name
        /// </summary>
        public string Username { get; set; }

        ///
        /// Clock IN Date
        ///
        public DateTime ClockInTime { get; set; }


        ///
        /// Clock OUT Date
        ///
        public DateTime ClockOutTime { get; set; }


        ///
        /// Clock Hours
        ///
        public decimal Hours { get; set; }
    }


    /// <summary>
    /// One punch row as read by getTimeClockLogs, whose userid holds the badge number and whose
    /// checkday is the punch time's date part.
    /// </summary>
    public class TimeClock
    {
        public int userid { get; set; }
        public DateTime checktime { get; set; }
        public string checktype { get; set; }

        public DateTime checkday { get; set; }

    }

        
    }

using System.Data;
using System.Data.OleDb;
using Microsoft.VisualBasic.FileIO;

namespace Selsanex.Core
{
    public static class CoreLogic
    {
        /// <summary>
        /// Reads the first sheet of a spreadsheet into a table. conStr is the OLE DB connection
        /// string for the file's kind, with {0} for the file path and {1} for isHDR ("Yes" when the
        /// first row holds the column names). A ".csv" file is read as text and needs no conStr.
        /// </summary>
        public static DataTable Imported_Excel_To_DataTable(string FilePath, string Extension, string isHDR, string conStr)
        {
            DataTable dt = new DataTable();
            if (Extension == ".csv")
            {
                using (TextFieldParser parser = new TextFieldParser(FilePath))
                {
                    parser.SetDelimiters(",");
                    bool header = isHDR == "Yes";
                    while (!parser.EndOfData)
                    {
                        string[] fields = parser.ReadFields();
                        // Columns are named by the header row, or F1, F2... as OLE DB names them.
                        while (dt.Columns.Count < fields.Length)
                            dt.Columns.Add(header ? fields[dt.Columns.Count] : "F" + (dt.Columns.Count + 1));
                        if (header)
                            header = false;
                        else
                            dt.Rows.Add(fields);
                    }
                }
                return dt;
            }

            using (OleDbConnection connExcel = new OleDbConnection(string.Format(conStr, FilePath, isHDR)))
            {
                connExcel.Open();
                DataTable sheets = connExcel.GetOleDbSchemaTable(OleDbSchemaGuid.Tables, null);
                string sheetName = sheets.Rows[0]["TABLE_NAME"].ToString();
                using (OleDbDataAdapter adapter = new OleDbDataAdapter("SELECT * FROM [" + sheetName + "]", connExcel))
                {
                    adapter.Fill(dt);
                }
            }
            return dt;
        }
    }
}

/*
 * Pairs a printer name with a label as plain strings.
 */
using System.ComponentModel.DataAnnotations.Schema;


namespace Selsanex.Database.Db
{
    public class Printers
    {
        public string Printer { get; set; }
        public string PrinterLabel { get; set; }
    }
}

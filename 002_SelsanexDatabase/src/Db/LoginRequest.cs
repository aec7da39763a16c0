/*
 * Carries a passcode and a machine name as two plain string properties.
 */
using System.ComponentModel.DataAnnotations.Schema;

namespace Selsanex.Database.Db
{
    public class LoginRequest
    {
        public string passcode { get; set; }
        public string MachineName { get; set; }
    }
}

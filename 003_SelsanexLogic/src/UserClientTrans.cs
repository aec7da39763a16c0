/*
 * Groups a nullable transaction id with the user, clerk and client names linked to it.
 */
namespace Selsanex.Logic
{
    public class UserClientTrans
    {
        public int? transactionId { get; set; }
        public string username { get; set; }
        public string clerkName { get; set; }
        public string clientName { get; set; }
    }
}

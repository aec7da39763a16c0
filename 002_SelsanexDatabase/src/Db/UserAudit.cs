/*
 * Maps one row of the UserAudit table for Entity Framework, holding a user id, username, action
 * text and logged time.
 */
namespace Selsanex.Database.Db
{
    using System;
    using System.Data.Entity.Spatial;
    
    [System.ComponentModel.DataAnnotations.Schema.Table("UserAudit")]
    public class UserAudit
    {
        public int id { get; set; }
    
        public Nullable<int> userId { get; set; }
    
        [System.ComponentModel.DataAnnotations.StringLength(250)]
        public string username { get; set; }
    
        /// <summary>
        /// Unlike username, action carries no StringLength, so its length is not checked here.
        /// </summary>
        public string action { get; set; }
    
        public Nullable<System.DateTime> datelogged { get; set; }
    }
}

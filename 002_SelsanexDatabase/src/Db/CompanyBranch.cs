/*
 * Pairs a branch name with a server string; NotMapped keeps both properties out of Entity
 * Framework mapping.
 */
namespace Selsanex.Database.Db
{
    public class CompanyBranch
    {
        [System.ComponentModel.DataAnnotations.Schema.NotMapped]
        public string BranchName { get; set; }
        [System.ComponentModel.DataAnnotations.Schema.NotMapped]
        public string BranchServer { get; set; }
    }
}

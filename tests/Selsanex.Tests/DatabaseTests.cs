using System.Linq;
using Selsanex.Database.Db;
using Xunit;

namespace Selsanex.Tests
{
    [Collection("Database")]
    public class DatabaseTests
    {
        private readonly DatabaseFixture fixture;

        public DatabaseTests(DatabaseFixture fixture)
        {
            this.fixture = fixture;
        }

        [Fact]
        public void ModelDatabaseIsCreatedAndKeepsCompanyUserAndRole()
        {
            int companyId;
            // Reading back through a second context makes the checks come from the database, not
            // from entities still tracked by the first.
            using (var db = fixture.Open())
            {
                var company = new Company { CompanyName = "Blue Mountain Traders" };
                var staff = new user { username = "jbrown", firstname = "Jane", lastname = "Brown", Deleted = "No" };
                staff.UserRoles.Add(new UserRole { role = "Admin", Deleted = "No" });
                company.users.Add(staff);
                db.Companies.Add(company);
                db.SaveChanges();
                companyId = company.CompanyId;
            }

            using (var db = fixture.Open())
            {
                // The Include path loads the users and their roles in the same query.
                var company = db.Companies.Include("users.UserRoles").Single(c => c.CompanyId == companyId);
                var staff = Assert.Single(company.users);
                Assert.Equal("jbrown", staff.username);
                Assert.Equal("Admin", Assert.Single(staff.UserRoles).role);
            }
        }
    }
}

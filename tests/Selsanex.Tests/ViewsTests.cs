using System.Linq;
using Xunit;

namespace Selsanex.Tests
{
    [Collection("Database")]
    public class ViewsTests
    {
        private readonly DatabaseFixture fixture;

        public ViewsTests(DatabaseFixture fixture)
        {
            this.fixture = fixture;
        }

        [Fact]
        public void FreshDatabaseHasTheViews()
        {
            using (var db = fixture.Open())
            {
                var views = db.Database.SqlQuery<string>("SELECT TABLE_NAME FROM INFORMATION_SCHEMA.VIEWS").ToList();
                Assert.Equal(35, views.Count);
                Assert.Contains("ProductSaleView", views);
            }
        }
    }
}

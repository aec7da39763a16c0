using System;
using Selsanex.Database.Scripts;
using Xunit;

namespace Selsanex.Tests
{
    public class ScriptHelperTests
    {
        [Fact]
        public void ScriptListsHoldTheNamesDeclaredAboveThem()
        {
            // CreateScripts must hold exactly these three names, in this order.
            Assert.Equal(new[] { ScriptHelper.DatabaseScript.CreateUser, ScriptHelper.DatabaseScript.CreateDatabases, ScriptHelper.DatabaseScript.CreateTables },
                ScriptHelper.DatabaseScript.CreateScripts);
            Assert.Contains(ScriptHelper.DatabaseScript.AddViews, ScriptHelper.DatabaseScript.OtherScripts);
            // No entry of OtherScripts may be null.
            Assert.DoesNotContain(null, ScriptHelper.DatabaseScript.OtherScripts);
        }

        [Fact]
        public void UnknownScriptNameThrows()
        {
            // An unknown resource name surfaces as ArgumentNullException.
            Assert.Throws<ArgumentNullException>(() => ScriptHelper.getEmbeddedScript("Selsanex.Database.Scripts.none.sql"));
        }
    }
}

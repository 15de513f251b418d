/*
 * Checks that each chart click argument, given one key and value, prints through ToString as a
 * JSON object holding just that pair.
 */
using Kingdee.BOS.XPF.K3.Component.Ctrl.CRM;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Kingdee.BOS.XPF.K3.Component.Tests
{
    public class ChartClickTests
    {
        [Fact]
        public void FunnelClickGivesTheServerTheClickedKey()
        {
            var click = new FunnelEvenrArg();
            click.Add("FKey", "lead");

            // Comparing parsed tokens rather than text ignores spacing and key order in what
            // ToString prints.
            Assert.True(JToken.DeepEquals(new JObject { ["FKey"] = "lead" }, JObject.Parse(click.ToString())));
        }

        [Fact]
        public void PyramidClickGivesTheServerTheClickedLevel()
        {
            var click = new PyramidEvenrArg();
            click.Add("FLevel", "A");

            Assert.True(JToken.DeepEquals(new JObject { ["FLevel"] = "A" }, JObject.Parse(click.ToString())));
        }
    }
}

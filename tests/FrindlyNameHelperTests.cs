/*
 * Checks that GetFriendlyName returns " (Kur)" only for the exact key "ExRates_v2_". Different
 * casing and unknown keys both give "".
 */
using NetOpenX.Rest.Service.HelpPage;
using Xunit;

namespace Tests
{
    public class FrindlyNameHelperTests
    {
        [Fact]
        public void KnownKeyGivesItsNameInParenthesesAndOtherKeysNothing()
        {
            Assert.Equal(" (Kur)", FrindlyNameHelper.GetFriendlyName("ExRates_v2_"));
            Assert.Equal("", FrindlyNameHelper.GetFriendlyName("exrates_v2_"));
            Assert.Equal("", FrindlyNameHelper.GetFriendlyName("Nothing_v2_"));
        }
    }
}

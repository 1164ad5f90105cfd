/*
 * Calls getPacksByBasketIdAsync directly, without any screen, and checks basket 2's packs as the
 * seeded server returns them.
 */
using System.Linq;
using System.Threading.Tasks;
using flash.bll;
using flash.yadservice;
using Xunit;

namespace flash.Tests
{
    [Collection("app")]
    public class ServerTests
    {
        [Fact]
        public async Task getPacksByBasketIdAsync_returns_the_baskets_packs()
        {
            var packs = await asyncWebService.getPacksByBasketIdAsync(new WebService(), "REQUEST_TOKEN", 2);

            // The packs arrive in id order 1, 2, 5, and the other lists follow that order.
            Assert.Equal(new[] { 1, 2, 5 }, packs.Select(p => p.id));
            Assert.Equal(new[] { "واژه های ضروری", "لغات تافل", "فرمول های شیمی" }, packs.Select(p => p.Title));
            Assert.Equal(new[] { 0, 3000, 2000 }, packs.Select(p => p.price));
            Assert.Equal(edition.dovom, packs[0].edition);
            Assert.Equal(4.5, packs[0].rate);
            Assert.Equal(3, packs[0].totalCards);
        }
    }
}

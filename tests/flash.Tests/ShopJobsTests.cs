/*
 * Exercises the shop screens against the shared server's seed: home rows, the category tree,
 * search, baskets, owned packs, buying from pack detail, icon caching and a forced update. Most
 * tests sign in the seeded user through ScreenTest.SignIn. The purchase test registers a new
 * number so its balance starts at zero. Assertions read both the screen print and local rows
 * through PackCrud and cacheCrud. The forced-update test starts a second server, which repoints
 * the app, so it points the app back afterwards.
 */
using System;
using System.Collections.Specialized;
using System.Linq;
using System.Net;
using flash.Model.Crud;
using flash.Model.Table;
using flash.yadservice;
using Xunit;

namespace flash.Tests
{
    /// <summary>
    /// The shop from the home drawer against the replacement server, then the rules they rest on.
    /// </summary>
    public class ShopJobsTests : ScreenTest
    {
        public ShopJobsTests(ServerFixture server) : base(server) { }

        string Shop(string phone = "09121234567")
        {
            SignIn(phone);
            return Do("nav nav_menu_shop");
        }

        /// <summary>A new number registered through intro (balance 0), then the shop.</summary>
        string NewUserShop(string phone)
        {
            // SignIn with an unknown number ends on the registration form rather than
            // MainActivity.
            Assert.Contains("register_Name", SignIn(phone));
            Do("type register_Name کاربر");
            Do("type Register_email user@example.com");
            Do("tap end_registring_btn");
            Do("button positive");
            return Do("nav nav_menu_shop");
        }

        /// <summary>
        /// The library pack received from the shop pack with this global id, or null if none is
        /// stored.
        /// </summary>
        static Pack Library(int globalId) => new PackCrud().Where(p => p.globalId == globalId).FirstOrDefault();

        [Fact]
        public void Shop_home_shows_the_banner_and_rows_of_packs()
        {
            var s = Shop();
            Assert.Contains("ImageView [ImageView] image", s);
            Assert.Contains("«پرفروش ها»", s);
            Assert.Contains("[1] «لغات تافل» | «3000 تومان»", s);
            Assert.Contains("[1] «گرامر پایه» | «رایگان»", s);
            Assert.DoesNotContain("-- dialog", s);
            Assert.Contains("== packdetail «لغات تافل»", Do("item RecyclerView 1"));
        }

        [Fact]
        public void Categories_go_down_the_group_tree_to_a_groups_packs()
        {
            Shop();
            // Each first item goes one level down the group tree until the list of the group's
            // packs.
            Assert.Contains("[1] «کنکور»", Do("tap shophome_cat"));
            Assert.Contains("[1] «گرامر»", Do("item shopList 0"));
            var s = Do("item shopList 0");
            Assert.Contains("[0] «واژه های ضروری» | rating 4.5 | «نشر الف» | «رایگان»", s);
            Assert.Contains("== packdetail «واژه های ضروری»", Do("item selectPack_recyclerView1 0"));
        }

        [Fact]
        public void Search_finds_a_pack_and_opens_it()
        {
            Shop();
            Do("tap shophome_search");
            Assert.Contains("[0] «لغات تافل» | rating 4 | «نشر ب» | «3000 تومان»", Do("search searchView تافل"));
            Assert.Contains("== packdetail «لغات تافل»", Do("item catPackList 0"));
        }

        [Fact]
        public void Basket_packs_with_prices_and_cached_icons()
        {
            Shop();
            var s = Do("tap shopHomeHeader_moreBTN");
            Assert.Contains("== showBasketPacks «پرفروش ها»", s);
            Assert.Contains("[2] «فرمول های شیمی» | «2000 تومان»", s);
            // Opening the basket page stores an icon for pack 2 in the local cache.
            Assert.NotNull(new cacheCrud().Where(c => c.type_id == 2).FirstOrDefault());
            Assert.Contains("== packdetail «فرمول های شیمی»", Do("item showBasketPacks_GridViewPack 2"));
        }

        [Fact]
        public void My_packs_lists_the_owned_packs()
        {
            Shop();
            var s = Do("tap shophome_myyaad");
            Assert.Contains("[0] «لغات تافل» | rating 0 | «نشر ب» | «دریافت»", s);
            Assert.Contains("== packdetail «لغات تافل»", Do("item myyaadpacklist 0"));
        }

        [Fact]
        public void Pack_detail_buys_with_the_balance_and_downloads_into_the_library()
        {
            // A new user has balance 0, so the first purchase attempt below is refused for lack of
            // credit.
            NewUserShop("09127500001");
            Do("tap shophome_search");
            Do("search searchView زیست");
            var s = Do("item catPackList 0");
            // Carriage returns are removed so the multi-line check holds with either line ending.
            Assert.Contains("packdetail_samples [RecyclerView]\n    [0] \n    [1] ", s.Replace("\r", ""));
            Assert.Contains("[0] «مینا» | rating 5 | «برای کنکور عالی است»", s);
            Assert.Contains("-- dialog: «اعتبار شما کافی نیست»", Do("tap packdetail_button"));
            Do("button positive");
            Do("back");
            // Tops up the balance through the account screen with an accepted promotion code, then
            // goes back to the search results.
            Do("nav nav_userinfo");
            Do("tap inputPromotion");
            Do("type editText 2222222222");
            Do("tap register");
            Do("button positive");
            Do("back");
            Do("item catPackList 0");
            s = Do("tap packdetail_button");
            Assert.Contains("packdetail_button [Button] «دریافت شده» (disabled)", s);
            Assert.Contains("toast: «بسته به کتابخانه اضافه شد»", s);
            // The bought pack, global id 4, now sits in the library with its 3 cards.
            Assert.Equal(3, Library(4).cardsCount);
        }

        [Fact]
        public void Icon_cache_keeps_an_icon_three_days_and_fetches_it_again_on_the_fourth()
        {
            SignIn();
            // Fetches a real icon from the server so the cached photos are icons, not empty bytes.
            var icon = new WebClient().UploadValues(Server.Url + "/service/getpackpic/", new NameValueCollection { { "pkgid", "1" } });
            var cc = new cacheCrud();
            cc.Add(new cache { type_id = 1, CacheType = cacheType.packIcon, photo = icon, dateOfCache = DateTime.Now.AddDays(-3) }, true);
            cc.Add(new cache { type_id = 2, CacheType = cacheType.packIcon, photo = icon, dateOfCache = DateTime.Now.AddDays(-4) }, true);
            Do("nav nav_menu_shop");
            // The icon cached three days ago keeps its date, while the one cached four days ago is
            // fetched again and stamped today.
            Assert.Equal(DateTime.Now.Date.AddDays(-3), cc.Where(c => c.type_id == 1).Single().dateOfCache.Date);
            Assert.Equal(DateTime.Now.Date, cc.Where(c => c.type_id == 2).Single().dateOfCache.Date);
        }

        [Fact]
        public void A_pack_in_the_library_reads_received_in_its_detail_and_in_my_packs()
        {
            Shop();
            Do("tap shophome_myyaad");
            Assert.Contains("packdetail_button [Button] «دریافت»", Do("item myyaadpacklist 0"));
            // Receiving an owned pack disables its button and stores the pack in the library under
            // its shop name.
            Assert.Contains("«دریافت شده» (disabled)", Do("tap packdetail_button"));
            Assert.Equal("لغات تافل", Library(2).name);
            Do("back");
            Do("tap shophometab");
            Assert.Contains("«نشر ب» | «دریافت شده»", Do("tap shophome_myyaad"));
        }

        [Fact]
        public void Search_answers_a_hit_no_result_or_refuses_an_empty_query()
        {
            Shop();
            Do("tap shophome_search");
            Assert.Contains("[0] «گرامر پایه»", Do("search searchView گرامر"));
            Assert.Contains("-- dialog: «جستجو نتیجه ای نداشت»", Do("search searchView zzz"));
            Do("button positive");
            // A blank query is refused with its own dialog before any search is made.
            Assert.Contains("-- dialog: «عبارت جستجو خالی است»", Do("search searchView  "));
        }

        [Fact]
        public void A_forced_update_offers_only_updating_or_closing_the_shop()
        {
            SignIn();
            try
            {
                // Building this fixture sets FLASH_SERVER_URL and WebService.BaseUrl to the new
                // server. Its seed is edited so versionCode and minVersionCode are both 2.
                using (new ServerFixture(seed => seed.Replace("\"versionCode\": 1, \"minVersionCode\": 1", "\"versionCode\": 2, \"minVersionCode\": 2")))
                {
                    var s = Do("nav nav_menu_shop");
                    Assert.Contains("-- dialog: «نسخه جدید برنامه آماده است» (not cancelable)", s);
                    Assert.Contains("buttons: negative «بستن فروشگاه»  positive «بروز رسانی»", s);
                    Assert.Contains("== MainActivity", Do("button negative"));
                }
            }
            finally
            {
                // Disposing the inner server does not undo its address change, so both are pointed
                // back at the shared server here.
                Environment.SetEnvironmentVariable("FLASH_SERVER_URL", Server.Url);
                WebService.BaseUrl = Server.Url;
            }
        }
    }
}

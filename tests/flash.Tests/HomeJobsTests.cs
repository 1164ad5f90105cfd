/*
 * Drives sign-in, home and drawer, account, help, contact, reminder and gallery flows by sending
 * text actions to Device and checking the screen print each action returns. Every test starts from
 * an emptied home folder, either through Home.Reset directly or through EnterCode, Register or
 * OpenAccount, which chain in that order. So no database row or preference carries between tests;
 * only the shared ServerFixture does, and the codes it prints feed the confirmation step. AddPack
 * and StudyMaker write straight to the database to give the screens library content to show.
 */
using System.Collections.Generic;
using Android.Host;
using flash.bll;
using flash.Model;
using flash.Model.Crud;
using flash.Model.Table;
using Xunit;

namespace flash.Tests
{
    /// <summary>
    /// Sign-in (intro), home and drawer, account, help, contact, reminders and the gallery,
    /// run through the launcher's actions against the replacement server.
    /// </summary>
    [Collection("app")]
    public class HomeJobsTests
    {
        /// <summary>
        /// The fixture of the "app" collection; xUnit hands the same running server to every test
        /// class in that collection.
        /// </summary>
        readonly ServerFixture server;
        public HomeJobsTests(ServerFixture server) { this.server = server; }

        /// <summary>
        /// Each action returns the screen print after it runs, and the tests search that text
        /// rather than any view object.
        /// </summary>
        static string Do(string action) => Device.Do(action);

        /// <summary>Starts the app as the launcher does and waits past entry's two seconds.</summary>
        static string Start()
        {
            Device.Start();
            // Reading the screen only after this wait means entry has already switched to intro or
            // MainActivity.
            Device.Wait(10);
            return Device.Screen();
        }

        /// <summary>From an empty app on the given device, through intro to the code check; returns that screen.</summary>
        string EnterCode(string phone, string device)
        {
            // With no stored sign-in, the start below lands on intro and not on MainActivity.
            Home.Reset();
            // Set before Start so the app runs with this device id.
            // A_fourth_device_gets_the_device_limit shows that another id can be refused for the
            // same number.
            Device.AndroidId = device;
            Start();
            Do("tap welcome_next_btn");
            Do("type send_sms_cell_number " + phone);
            Do("tap send_sms_btn");
            // The code is read from the server output only after send_sms_btn was tapped. SmsCode
            // trims leading '0' and '+', so 09351112233 becomes 9351112233 and matches a printed
            // line such as "SMS to +989351112233: 123456".
            Do("type confirm_sms_cell_number " + server.SmsCode(phone));
            // Returns the registration form for an unknown number, or MainActivity for a number
            // the server already knows.
            return Do("tap confirm_cell_next_btn");
        }

        /// <summary>A new number registered through intro, ending on MainActivity.</summary>
        string Register(string phone, string name = "سینا")
        {
            // The device id is built from the phone, so registrations of different numbers don't
            // share an id.
            Assert.Contains("register_Name", EnterCode(phone, "dev-" + phone));
            Do("type register_Name " + name);
            Do("type Register_email sina@example.com");
            // The success dialog has to be on screen before its positive button is pressed. The
            // returned print after dismissing it is the screen callers expect to be MainActivity.
            Assert.Contains("ثبت نام با موفقیت انجام شد", Do("tap end_registring_btn"));
            return Do("button positive");
        }

        [Fact]
        public void New_number_registers_and_the_next_start_skips_intro()
        {
            var s = Register("09127000001", "سینا");
            Assert.Contains("(stack: MainActivity)", s);
            Assert.Contains("نام : سینا", Do("nav nav_menu_account"));
            // Starting again without Reset keeps the stored sign-in, so entry goes straight to
            // MainActivity with nothing below it on the stack.
            Assert.Contains("(stack: MainActivity)", Start());
        }

        [Fact]
        public void Sign_in_input_checks()
        {
            Home.Reset();
            Start();
            Do("tap welcome_next_btn");
            // Five digits fails the phone check and brings up a dialog, which must be dismissed
            // before the next input.
            Do("type send_sms_cell_number 12345");
            Assert.Contains("شماره ی همراه خود را به درستی", Do("tap send_sms_btn"));
            Do("button positive");
            Do("type send_sms_cell_number 09127000002");
            var s = Do("tap send_sms_btn");
            Assert.Contains("confirm_sms_cell_number", s);
            // Looking the code up by the "+98" form while the app was given the local form works
            // because SmsCode trims both to the same digits.
            Assert.NotNull(server.SmsCode("+989127000002"));
            // A five-digit code and a six-character code with a letter both fail the same
            // six-digit check.
            foreach (var code in new[] { "12345", "12a456" })
            {
                Do("type confirm_sms_cell_number " + code);
                Assert.Contains("کد تایید 6 رقمی", Do("tap confirm_cell_next_btn"));
                Do("button positive");
            }
            // While offline the resend fails with a dialog. After it is dismissed, nothing on the
            // screen may be left disabled.
            Do("offline");
            Do("tap resend_sms_btn");
            Assert.DoesNotContain("(disabled)", Do("button positive"));
            Do("online");
            Do("tap resend_sms_btn");
            // SmsCode returns the last printed code, which after the online resend is the newest
            // one.
            Do("type confirm_sms_cell_number " + server.SmsCode("09127000002"));
            Assert.Contains("register_Name", Do("tap confirm_cell_next_btn"));
            Assert.Contains("نام خود را به درستی وارد کنید", Do("tap end_registring_btn"));
            Do("button positive");
            Do("type register_Name سینا");
            Do("type Register_email not-an-email");
            Assert.Contains("ایمیل خود را به درستی وارد کنید", Do("tap end_registring_btn"));
            Do("button positive");
            // Grade 2 hides the field picker and grade 1 shows it.
            Assert.DoesNotContain("register_field", Do("pick register_grade 2"));
            Assert.Contains("register_field", Do("pick register_grade 1"));
        }

        [Fact]
        public void Wrong_code_is_reported()
        {
            Home.Reset();
            Start();
            Do("tap welcome_next_btn");
            Do("type send_sms_cell_number 09127000003");
            Do("tap send_sms_btn");
            var code = int.Parse(server.SmsCode("09127000003"));
            // Adding one gives a different six-digit code. 999999 + 1 would be 1000000, seven
            // digits, and would hit the length check instead, so 100000 is used for that case.
            Do("type confirm_sms_cell_number " + (code == 999999 ? 100000 : code + 1));
            var s = Do("tap confirm_cell_next_btn");
            Assert.Contains("کد وارد شده اشتباه است", s);
            // A wrong code keeps the app on intro.
            Assert.Contains("== intro", s);
        }

        [Fact]
        public void Known_number_signs_straight_in_with_its_name()
        {
            // This number is seeded with a name on the server, so confirming the code signs in
            // without the registration form.
            var s = EnterCode("09351112233", "device-1");
            Assert.Contains("== MainActivity", s);
            Assert.Contains("وارد شدید", s);
            Assert.Contains("(stack: MainActivity)", s);
            Assert.Contains("نام : مریم", Do("nav nav_menu_account"));
        }

        [Fact]
        public void A_fourth_device_gets_the_device_limit()
        {
            Home.Reset();
            Device.AndroidId = "device-4";
            Start();
            Do("tap welcome_next_btn");
            Do("type send_sms_cell_number 09351112233");
            // The refusal comes at send_sms_btn, before any code is asked for. Dismissing it
            // leaves no activity open.
            Assert.Contains("تعداد دستگاه های شما از 3 عدد بیشتر شده است", Do("tap send_sms_btn"));
            Assert.Contains("== (no activity)", Do("button positive"));
        }

        /// <summary>
        /// Saves the pack first and reads pack.Id for each card, so the pack's id must be set by
        /// Add. cardsCount is written directly and is not counted from the cards; every card gets
        /// the one tag "t".
        /// </summary>
        static Pack AddPack(string name, int cards)
        {
            var pack = new Pack { name = name, cardsCount = cards };
            new PackCrud().Add(pack);
            var cc = new CardCrud();
            for (int i = 0; i < cards; i++)
                cc.Add(new Card { Pack_Id = pack.Id, soal = "q" + i, javab = "a" + i }, new List<string> { "t" });
            return pack;
        }

        [Fact]
        public void Home_lists_the_library_and_the_drawer_opens_each_screen()
        {
            Register("09127000004");
            AddPack("لغات", 3);
            AddPack("گرامر", 2);
            // Started again so the home list is built with the two packs added after registration;
            // row 0 is the first added.
            var s = Start();
            Assert.Contains("== MainActivity", s);
            Assert.Contains("[0] «لغات» | «3 کارت»", s);
            Assert.Contains("[1] «گرامر» | «2 کارت»", s);
            Assert.Contains("== librarydetail", Do("item mainPackList 1"));
            var screens = new Dictionary<string, string>
            {
                ["nav_menu_account"] = "AccountInfo", ["nav_menu_study"] = "StudyList", ["nav_menu_bank"] = "library",
                ["nav_menu_shop"] = "shopHome", ["nav_menu_help"] = "Raahnamaa", ["nav_menu_support"] = "ContactUs"
            };
            foreach (var item in screens)
            {
                // Each drawer item is tried from a fresh MainActivity, so one screen's state
                // cannot affect the next.
                Do("start MainActivity");
                Assert.Contains("== " + item.Value, Do("nav " + item.Key));
            }
        }

        [Fact]
        public void Closing_the_drawer_without_a_choice_stays_on_each_screen()
        {
            Register("09127000012");
            var pack = AddPack("لغات", 3);
            new StudyMaker().makeStudy(pack.Id, new studySettings { newCard = 5, reviewCard = 5, learningType = learningModel.superWelvivik }, "مطالعه", false);
            // Each tuple holds the action that opens a screen, the screen name expected in the
            // print, and a drawer item pressed there. The empty action leaves MainActivity in
            // place.
            var screens = new[]
            {
                ("", "MainActivity", "nav_menu_help"), ("nav nav_menu_account", "AccountInfo", "guide"),
                ("nav nav_menu_study", "StudyList", "help"), ("nav nav_menu_bank", "library", "how_to_work_app"),
                ("nav nav_menu_shop", "shopHome", "navigationMenu_help"), ("nav nav_menu_help", "Raahnamaa", "nav_menu_support"),
                ("nav nav_menu_support", "ContactUs", "nav_menu_help"), ("tap shophome_cat", "shop", "nav_6"),
                ("tap shophome_search", "search", "nav_help"), ("tap shophome_myyaad", "myYaadPacks", "nav_help")
            };
            foreach (var (open, screen, other) in screens)
            {
                Do("start MainActivity");
                // The last three screens open from taps inside shopHome, so the shop is opened
                // before them.
                if (open.StartsWith("tap")) Do("nav nav_menu_shop");
                Do(open);
                Do("nav " + other);
                // After the drawer press, both back and a drawer toggle must leave the same screen
                // first in the print.
                Assert.StartsWith("== " + screen, Do("back"));
                Assert.StartsWith("== " + screen, Do("drawer"));
            }
        }

        [Fact]
        public void Help_and_contact()
        {
            Register("09127000005");
            var s = Do("nav nav_menu_help");
            Assert.Contains("== Raahnamaa", s);
            // Checks only that the help text view is shown with some text.
            Assert.Contains("texxt [TextView] «", s);
            Assert.Contains("== ContactUs", Do("nav nav_menu_support"));
            // The contact taps hand a link to the device, which reports it as opened rather than
            // leaving the app.
            Assert.Matches("opened: .*https://telegram.me/cardstudyhelp", Do("tap telegram"));
            Assert.Matches("opened: .*mailto:support@cardstudy.example", Do("tap email"));
        }

        [Fact]
        public void Gallery_shows_its_pager_dialog()
        {
            Home.Reset();
            Start();
            // Activity1 is started directly by name and shows its pager dialog at once.
            var s = Do("start Activity1");
            Assert.Contains("== Activity1", s);
            Assert.Contains("-- dialog", s);
            Assert.Contains("viewPager", s);
        }

        [Fact]
        public void Reminders_post_the_slot_text_when_cards_are_due()
        {
            Register("09127000006", "سینا");
            var pack = AddPack("لغات", 3);
            new StudyMaker().makeStudy(pack.Id, new studySettings { newCard = 5, reviewCard = 5, learningType = learningModel.superWelvivik }, "مطالعه", false);
            var s = Start();
            // With a study present, starting the app sets six alarms, ids 0 to 5.
            Assert.Contains("alarms: 0 1 2 3 4 5", s);
            // Alarms 0 and 1 repeat every day at their fixed times, while alarm 5 is set thirty
            // days after today.
            Assert.Contains(Device.Alarms, a => a.StartsWith("0 at") && a.EndsWith("08:00 every 1.00:00:00"));
            Assert.Contains(Device.Alarms, a => a.StartsWith("1 at") && a.EndsWith("18:00 every 1.00:00:00"));
            Assert.Contains(Device.Alarms, a => a.StartsWith("5 at " + System.DateTime.Today.AddDays(30).ToString("yyyy-MM-dd")));
            // Firing an alarm posts its slot's text. Slot 1 includes the registered name, which is
            // why Register is given one here.
            Assert.Contains("صبحتون بخیر", Do("alarm 0"));
            Assert.Contains("سینا عزیز، هنوز کارت های امروز", Do("alarm 1"));
            Assert.Contains("توی این یک هفته", Do("alarm 3"));
        }

        [Fact]
        public void Reminders_nudge_to_the_shop_then_to_a_study_and_boot_posts_nothing()
        {
            Register("09127000007");
            Start();
            // With no packs, boot and slots 0 and 3 post nothing, and slot 2 points to the shop.
            Assert.DoesNotContain("notification", Do("boot"));
            Assert.DoesNotContain("notification", Do("alarm 0"));
            Assert.DoesNotContain("notification", Do("alarm 3"));
            Assert.Contains("به فروشگاه یادیز بروید", Do("alarm 2"));
            AddPack("لغات", 3);
            // Started again after adding a pack without a study: slot 1 now posts nothing and slot
            // 4 asks for a study instead.
            Start();
            Assert.DoesNotContain("notification", Do("alarm 1"));
            Assert.Contains("برای بسته های خود مطالعه ای بسازید", Do("alarm 4"));
        }

        string OpenAccount(string phone)
        {
            Register(phone);
            var s = Do("nav nav_menu_account");
            Assert.Contains("== AccountInfo", s);
            return s;
        }

        [Fact]
        public void Balance_shown_and_a_promotion_code_raises_it()
        {
            Assert.Contains("میزان اعتبار : 0 تومان", OpenAccount("09127000008"));
            Do("tap inputPromotion");
            // A ten-digit code the server does not accept.
            Do("type editText 9999999999");
            Assert.Contains("کد هدیه معتبر نیست", Do("tap register"));
            Do("button positive");
            Do("type editText 1111111111");
            var s = Do("tap register");
            // Counting regex matches checks the success message is shown exactly once.
            Assert.Single(System.Text.RegularExpressions.Regex.Matches(s, "مبلغ هدیه با موفقیت به حساب شما اضافه شد"));
            // After dismissing the dialog the balance reads 2000, up from 0.
            Assert.Contains("میزان اعتبار : 2000 تومان", Do("button positive"));
        }

        [Fact]
        public void Promotion_code_of_the_wrong_length_is_refused()
        {
            OpenAccount("09127000009");
            Do("tap inputPromotion");
            // Three digits fails the ten-digit length check.
            Do("type editText 123");
            Assert.Contains("کد هدیه 10 رقمی را به درستی وارد کنید", Do("tap register"));
        }

        [Fact]
        public void Charge_ends_in_the_payment_error_as_billing_answers_unpaid()
        {
            OpenAccount("09127000010");
            Do("tap charge");
            // Choosing the first charge amount starts payment; billing answers unpaid, so the
            // payment error follows.
            Assert.Contains("خطا در هنگام پرداخت", Do("item listView 0"));
        }

        [Fact]
        public void Payment_return_link_ok_cancel_and_other()
        {
            OpenAccount("09127000011");
            // Each return status, OK, CANCEL or any other, shows its own dialog. Each dialog is
            // dismissed before the next link is opened.
            Assert.Contains("با موفقیت به مبلغ", Do("open welvivik.balance.in://pay/OK"));
            Do("button positive");
            Assert.Contains("تراکنش نا موفق بود", Do("open welvivik.balance.in://pay/CANCEL"));
            Do("button positive");
            Assert.Contains("خطا در تراکنش", Do("open welvivik.balance.in://pay/FAIL"));
        }
    }
}

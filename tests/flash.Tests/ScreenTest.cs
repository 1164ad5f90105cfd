using Android.Host;
using Xunit;

namespace flash.Tests
{
    /// <summary>
    /// Base of the screen tests: the app runs on the Android stand-in against the replacement server and is
    /// driven only through Device's actions; tests read the screen print and the database.
    /// </summary>
    [Collection("app")]
    public abstract class ScreenTest
    {
        protected readonly ServerFixture Server;

        protected ScreenTest(ServerFixture server)
        {
            Server = server;
        }

        /// <summary>
        /// Starts the app as the launcher does, from an empty home (no database, no preferences) unless keepHome.
        /// </summary>
        protected static string Start(bool keepHome = false)
        {
            if (!keepHome)
                Home.Reset();
            Device.Start(typeof(entry).Assembly);
            return Device.Screen();
        }

        protected static string Do(string action) => Device.Do(action);

        /// <summary>
        /// Signs a seeded user in through intro with the code the server prints; ends on the home screen.
        /// </summary>
        protected string SignIn(string phone = "09121234567")
        {
            Start();
            Do("wait");
            Do("tap welcome_next_btn");
            Do("type send_sms_cell_number " + phone);
            Do("tap send_sms_btn");
            Do("type confirm_sms_cell_number " + Server.SmsCode(phone));
            return Do("tap confirm_cell_next_btn");
        }
    }
}

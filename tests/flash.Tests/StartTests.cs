using System.IO;
using flash.bll;
using flash.Model;
using flash.Model.Crud;
using Xunit;

namespace flash.Tests
{
    /// <summary>
    /// The launcher starts entry, which makes the database and after two seconds opens intro for a new
    /// user, or sets the reminders and opens the home screen for a signed-in one.
    /// </summary>
    public class StartTests : ScreenTest
    {
        public StartTests(ServerFixture server) : base(server) { }

        [Fact]
        public void NewUserGoesToIntro()
        {
            Assert.StartsWith("== entry", Start());
            Assert.True(File.Exists(Path.Combine(Home.Folder, "database.db3")));
            Assert.StartsWith("== intro", Do("wait"));
        }

        [Fact]
        public void SignedInUserGoesHomeWithRemindersSet()
        {
            Assert.StartsWith("== MainActivity", SignIn());
            int pack = DataLayerTests.ImportPack(1, new string[0], new string[0]);
            var study = new StudyMaker().makeStudy(pack, new studySettings { learningType = learningModel.superWelvivik, newCard = 1, reviewCard = 1 }, "s", false);
            var entry = Start(keepHome: true);
            Assert.Single(utility.convertStringToIntArray(new StudyCrud().Find(study.Id).todayModels));
            Assert.StartsWith("== entry", entry);
            Assert.Contains("alarms: 0 1 2 3 4 5", entry);
            Assert.StartsWith("== MainActivity", Do("wait"));
        }
    }
}

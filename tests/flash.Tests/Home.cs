using System;
using System.IO;
using flash.bll;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace flash.Tests
{
    /// <summary>
    /// The test run's home folder, where the app keeps database.db3 and its preferences.
    /// </summary>
    public static class Home
    {
        public static string Folder => Environment.GetFolderPath(Environment.SpecialFolder.Personal);

        /// <summary>
        /// Starts from an empty app: no database rows and no preferences.
        /// </summary>
        public static void Reset()
        {
            // Guards a run without test.runsettings from emptying a real home folder.
            Assert.EndsWith("flash-tests-home", Folder);
            Directory.CreateDirectory(Folder);
            foreach (var f in Directory.GetFiles(Folder))
                File.Delete(f);
            dbmaker.make();
        }
    }
}

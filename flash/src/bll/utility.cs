using System;
using System.Linq;

namespace flash.bll
{
    public static partial class utility
    {
        public const string apiKey = "YOUR_API_KEY";
        public const string requestToken = "YOUR_REQUEST_TOKEN";

        /// <summary>
        /// Set when a shop shortcut opens another shop screen, so that switch shows no animation.
        /// </summary>
        public static bool mainContext;

        public static class IntentExtrasKeys
        {
            public const string basketTitle = "basketTitle";
            public const string basketId = "basketId";
        }

        public static class SharedPreferences
        {
            public const string username = "com.telronia.welvivik.username";
        }

        /// <summary>
        /// Stores an id list as comma-separated text, the form todayModels keeps.
        /// </summary>
        public static string convertIntArrayToString(int[] array)
        {
            return string.Join(",", array);
        }

        /// <summary>
        /// Reads a list written by convertIntArrayToString; null or empty text is an empty list.
        /// </summary>
        public static int[] convertStringToIntArray(string text)
        {
            if (string.IsNullOrEmpty(text))
                return new int[0];
            return text.Split(',').Select(int.Parse).ToArray();
        }
    }
}

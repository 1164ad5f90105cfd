using System;
using System.Linq;

namespace flash.bll
{
    public static class utility
    {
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

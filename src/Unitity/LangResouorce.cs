using System.Windows;

namespace LoraDebugTool.Unitity
{
    public static class LangResouorce
    {
        /// <summary>
        /// The text for key in the language dictionary, the last of the application's merged
        /// dictionaries (the language switchers replace that one); empty when the key is missing.
        /// </summary>
        public static string GetText(string key)
        {
            var dictionaries = Application.Current.Resources.MergedDictionaries;
            return dictionaries[dictionaries.Count - 1][key] as string ?? string.Empty;
        }
    }
}

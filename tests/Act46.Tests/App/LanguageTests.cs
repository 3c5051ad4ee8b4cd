using System.Globalization;
using Act46ApplicationLib;
using Xunit;

namespace Act46.Tests.App
{
    public class LanguageTests
    {
        [Theory]
        [InlineData("de", 0)]
        [InlineData("de-DE", -1)]
        public void LanguagesList_FindsTheStoredLanguage(string stored, int index)
        {
            var languages = new LanguagesList();
            // SettingsManager selects the language whose Culture prints as the stored name
            Assert.Equal(index, languages.FindIndex(language_ => language_.Culture.ToString() == stored));
            // an unknown stored name starts with the current culture
            Assert.Equal(index < 0 ? CultureInfo.CurrentCulture : languages[index].Culture, languages.GetCulture(stored));
        }
    }
}

/*
 * Holds a fixed list of eight languages in the order added, so every index returned here is a
 * position in that order, for example "it" is 2. StartUp resolves a stored name to a culture,
 * remembers it and makes it the current thread's UI culture. UpdateThreadCulture reapplies the
 * remembered culture to whichever thread calls it, and does nothing until StartUp has run.
 */
using MultiLang;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;

namespace Act46ApplicationLib {

    public class LanguagesList : List <Language> {

        /// <summary>
        /// Stays null until StartUp; only set there.
        /// </summary>
        CultureInfo currCulture = null;

        public LanguagesList() {
            Add(new Language("de"));
            Add(new Language("en"));
            Add(new Language("it"));
            Add(new Language("fr"));
            Add(new Language("cs"));
            Add(new Language("tr"));
            Add(new Language("pl"));
            Add(new Language("ru"));
        }

        public void StartUp(string storedLanguage) {
            currCulture = GetCulture(storedLanguage);
            if (currCulture != null) {
                Thread.CurrentThread.CurrentUICulture = currCulture;
            }
        }

        public void UpdateThreadCulture() {
            if (currCulture != null) {
                Thread.CurrentThread.CurrentUICulture = currCulture;
            }
        }

        public int GetDefaultCultureIndex() {
            // This local hides the field and reads the formatting culture, not the UI culture.
            CultureInfo currCulture = CultureInfo.CurrentCulture;

            return GetCultureIndex(currCulture);
        }

        public CultureInfo GetCulture(string name) {
            // An unknown stored name falls back to the current culture, so StartUp always gets a
            // culture back.
            CultureInfo newCulture = CultureInfo.CurrentCulture;

            int index = GetCultureIndex(name);
            if (index >= 0) {
                newCulture = this[index].Culture;
            }

            return newCulture;
        }

        public int GetCultureIndex(CultureInfo culture) {
            int languageIndex = -1;

            if (culture != null) {
                // Example: "de-DE" has no exact entry, so the two-letter name "de" is tried and
                // gives index 0.
                languageIndex = GetCultureIndex(culture.Name);
                if (languageIndex < 0) {
                    languageIndex = GetCultureIndex(culture.TwoLetterISOLanguageName);
                }
            }
            return languageIndex;
        }

        public int GetCultureIndex(string name) {
            int languageIndex = -1;

            int currentIndex = 0;
            foreach (Language lang in this) {
                // Uses an exact, case-sensitive comparison, so "DE" or an unlisted name returns
                // -1.
                if (name == lang.Name) {
                    languageIndex = currentIndex;
                    break;
                }
                currentIndex++;
            }
            return languageIndex;
        }

    }
}

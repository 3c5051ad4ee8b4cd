using System.Globalization;

namespace Act46ApplicationLib {

    public class Language {

        public Language(string name) {
            Name = name;
            Culture = new CultureInfo(name);
        }

        public string Name { get; private set; }

        public CultureInfo Culture { get; private set; }
    }
}

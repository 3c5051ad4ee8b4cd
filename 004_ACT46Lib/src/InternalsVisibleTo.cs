[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Act46.Tests")]

using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("iAnalityk.Tests")]

// Lets the tests (tests/Tests.csproj) read the game's internal classes (VSWorldData, VSConst, ...).
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Tests")]

using System.Runtime.CompilerServices;

// The tests call the program's internal members.
[assembly: InternalsVisibleTo("Lohn24.Tests")]

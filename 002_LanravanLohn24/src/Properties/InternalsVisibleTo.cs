using System.Runtime.CompilerServices;

// The tests reach the program's internal classes (Lohn24 and the others the program keeps to
// itself) the way its own code does.
[assembly: InternalsVisibleTo("Lohn24.Tests")]

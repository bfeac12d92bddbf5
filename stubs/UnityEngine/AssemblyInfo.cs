// Plain stand-in for the Unity engine: the example and the tests read what is on the screen.
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("Host")]
[assembly: InternalsVisibleTo("Game.Tests")]

// The player (stubs/Player) drives the stand-in engine and reads its objects.
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Player")]

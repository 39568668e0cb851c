// Part of the Unity stand-in: the player (stubs/Player), which stands in for the Unity player,
// drives the engine's frame loop and reads its objects.
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Player")]

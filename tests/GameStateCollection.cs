using Xunit;

/// <summary>Tests that call the game's classes in this process share its static state: one at a time.</summary>
[CollectionDefinition("game state", DisableParallelization = true)]
public class GameStateCollection
{
}

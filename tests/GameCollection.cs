using Xunit;

/// <summary>
/// The engine stand-in is one process-wide world, so every test runs in this one collection, one at a time.
/// </summary>
[CollectionDefinition("Game", DisableParallelization = true)]
public class GameCollection
{
}

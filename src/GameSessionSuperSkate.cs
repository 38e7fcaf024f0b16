using System;

/// <summary>
/// The letters of the super skate word collected in one run. LetterIndex is how many are
/// collected.
/// </summary>
public class GameSessionSuperSkate
{
    public event Action<GameSessionSuperSkate> LetterIndexChanged;

    public int LetterIndex { get; private set; }
}

using System;

/// <summary>
/// The letters of the super skate word collected in one run. LetterIndex is how many are
/// collected; the word starts over once it is complete.
/// </summary>
public class GameSessionSuperSkate
{
    public const int LetterCount = 10;

    public event Action<GameSessionSuperSkate> LetterIndexChanged;

    public int LetterIndex { get; private set; }

    /// <summary>
    /// Collects the next letter. Returns true when it completes the word.
    /// </summary>
    public bool CollectLetter()
    {
        LetterIndex++;

        var completed = LetterIndex >= LetterCount;
        if (completed)
            LetterIndex = 0;

        var handler = LetterIndexChanged;
        if (handler != null)
            handler(this);

        return completed;
    }
}

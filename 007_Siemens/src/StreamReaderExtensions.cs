/*
 * Yields a reader's lines lazily, one per iteration, until its stream ends.
 */
using System.Collections.Generic;
using System.IO;

public static class StreamReaderExtensions
{
    public static IEnumerable<string> ReadLines(this StreamReader reader)
    {
        // An empty stream yields no lines.
        while (!reader.EndOfStream)
            yield return reader.ReadLine();
    }
}

/*
 * Checks the exception text helpers and the SecureString round trip. Thrown builds a three-level
 * chain: an ApiException wrapping an AggregateException that holds two exceptions. Its output
 * therefore shows both nesting and siblings.
 */
using System;
using System.Linq;
using Siemens.Collaboration.Net.CoreExtensions;
using Siemens.Collaboration.Net.Extensions.Core;
using Xunit;

public class ExceptionTests
{
    static Exception Thrown()
    {
        try { throw new AggregateException("agg", new InvalidOperationException("a"), new ArgumentException("b\nsecond line")); }
        catch (Exception inner) { return new ApiException("outer", inner); }
    }

    [Fact]
    public void Exceptions_GiveFullMessagesAndStacktraces()
    {
        // Each level is marked with one dash per depth before ">", then its type and its index
        // among its siblings. A second message line continues indented.
        var exception = Thrown();
        // (Mono's AggregateException message repeats the inner ones, which are cut out leaving spaces.)
        Assert.Equal(new[] { "> ApiException [0]: outer", "-> AggregateException [0]: agg", "--> InvalidOperationException [0]: a",
                "--> ArgumentException [1]: b", "    second line" },
            exception.FullMessage().Split('\n').Select(l => l.TrimEnd()));
        // The stack text includes the method that threw.
        Assert.Contains(nameof(Thrown), exception.FullStacktrace());
        // There is one message per exception, outermost first, then the inner ones in sibling
        // order.
        Assert.Equal(new[] { "outer", "agg", "a", "b\nsecond line" }, exception.Messages().Select(m => m.Replace(" (a) (b\nsecond line)", "")));

        // Deepest first, the root left out.
        Assert.Equal(new[] { "a", "b", "agg" }, exception.Hierarchy(false, true).Select(x => x.Exception.Message.Substring(0, x.Level == 2 ? 1 : 3)));
        // Hierarchy(false) leaves out the root, so a lone exception gives nothing.
        Assert.Empty(new Exception("single").Hierarchy(false));
        Assert.Equal("> Exception [0]: single", new Exception("single").FullMessage());
    }

    [Theory]
    [InlineData("pässwörd 1")]
    [InlineData("")]
    public void StringEncryption_RoundTripsThroughSecureString(string text)
    {
        // The empty string must also survive the round trip. The result is read-only and has the
        // same length as the text.
        var secure = StringEncryption.ToSecureString(text);
        Assert.True(secure.IsReadOnly());
        Assert.Equal(text.Length, secure.Length);
        Assert.Equal(text, StringEncryption.ToInsecureString(secure));
    }
}

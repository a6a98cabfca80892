/*
 * Checks that Write appends, GetText returns all text written after a Delete, and GetText gives
 * null once Delete runs.
 */
using Xunit;

namespace ManagedServiceIntegrator.Framework.Tests
{
    public class LogTests
    {
        [Fact]
        public void WriteAppendsGetTextReadsDeleteRemoves()
        {
            Log.Delete();
            Log.Write("first\n");
            Log.Write("second\n");

            Assert.Equal("first\nsecond\n", Log.GetText());
            Log.Delete();
            Assert.Null(Log.GetText());
        }
    }
}

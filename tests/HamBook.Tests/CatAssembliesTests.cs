/*
 * Checks how CatAssemblies finds handlers by radio name, command and method, and how it reports
 * failures. It uses the radio process that the "Radio" collection fixture shares. One test covers
 * each kind of error through both the sync and async calls, and another shows that a cancelled
 * call does not keep the next one from being answered.
 */
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using HamBook.Radios;
using RJCP.IO.Ports;
using Xunit;

namespace HamBook.Tests
{
    [Collection("Radio")]
    public class CatAssembliesTests : RadioTest
    {
        public CatAssembliesTests(RadioFixture radio) : base(radio) { }

        [Fact]
        public void LoadsTheHandlersOfTheNamedRadioOnly()
        {
            // Building CatAssemblies over a path that does not exist succeeds, so loading handlers
            // does not touch the device.
            var port = new SerialPortStream("/nonexistent/port");
            using (var ft891 = new CatAssemblies(port, "Yaesu FT-891"))
            using (var other = new CatAssemblies(port, "yaesu ft-891"))
            {
                Assert.Equal(28, ft891.Count);
                // The lower-cased name matches no radio, so names are compared case-sensitively
                // and nothing loads.
                Assert.Equal(0, other.Count);
            }
        }

        [Fact]
        public async Task ReportsUnknownCommandsMissingMethodsAndUnmatchedAnswers()
        {
            var unknown = Assert.Throws<CatCommandException>(() => Cat.CatRead<int>("ZZ", None));
            Assert.Equal("ZZ", unknown.Command);
            // An unknown command leaves Method null. A known command that lacks the asked method
            // (SV has no Read, FA no Parse) names that method instead.
            Assert.Null(unknown.Method);
            await Assert.ThrowsAsync<CatCommandException>(() => Cat.CatReadAsync<int>("ZZ", None, CancellationToken.None));

            var missing = Assert.Throws<CatCommandException>(() => Cat.CatRead<int>("SV", None));
            Assert.Equal("SV", missing.Command);
            Assert.Equal("Read", missing.Method);
            Assert.Equal("Parse", Assert.Throws<CatCommandException>(() => Cat.CatParse("FA", new object[] { "FA;" }, out int _)).Method);
            Assert.Equal(0, Cat.CatGetDefault<int>("FA", None));

            // Menu 9999 does not exist, so the radio answers "?;".
            var wrapped = Assert.Throws<TargetInvocationException>(() => Cat.CatRead<int>("EX", new object[] { 9999 }));
            // The sync call surfaces the handler's exception wrapped in TargetInvocationException,
            // while the async call below throws UnmatchedRadioResponseException directly.
            var unmatched = Assert.IsType<UnmatchedRadioResponseException>(wrapped.InnerException);
            Assert.Equal("EX", unmatched.Name);
            Assert.StartsWith("?;", unmatched.Answer);
            await Assert.ThrowsAsync<UnmatchedRadioResponseException>(() => Cat.CatReadAsync<int>("EX", new object[] { 9999 }, CancellationToken.None));
        }

        [Fact]
        public async Task AnswersTheNextCallAfterACancelledOne()
        {
            // An own instance, so that a call left hanging does not hold the fixture's.
            using (var cat = new CatAssemblies(new SerialPortStream(Radio.Path), "Yaesu FT-891"))
            using (var cancellation = new CancellationTokenSource(200))
            {
                // The EX answer is shorter than 12 bytes, so the read waits the port's 1 s timeout
                // and the cancel lands inside the call.
                await Record.ExceptionAsync(() => cat.CatReadAsync<int>("EX", new object[] { 401 }, cancellation.Token));
                var read = Task.Run(() => cat.CatRead<int>("FA", None));
                // Waiting at most 5 s means a cancelled call that left the instance unable to
                // serve makes this Wait return false instead of hanging the test.
                Assert.True(read.Wait(5000));
            }
        }
    }
}

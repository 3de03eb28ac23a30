using System.IO;
using System.Threading;
using Xunit;

namespace DocPrint.Tests
{
    // Mono crashes when two threads lay out a window's text at once.
    [Collection("Window")]
    public class PaymentJobTests
    {
        [Fact]
        public void PaymentJobAsksTheTerminalForTheAmount()
        {
            ZvtTerminal.ZvtTerminal terminal = StartTerminal();
            string jobFile = Path.GetTempFileName();

            Job.Run(jobFile, new { FunctionName = "ECPayment", IpAddress = "127.0.0.1", IpPort = terminal.Port, Cents = 1234 });

            Assert.Equal(1234, terminal.LastAuthorisedCents);
            Assert.False(File.Exists(jobFile));
        }

        [Fact]
        public void DeclinedPaymentStopsTheJobAndKeepsTheJobFile()
        {
            ZvtTerminal.ZvtTerminal terminal = StartTerminal();
            string jobFile = Path.GetTempFileName();

            string message = Job.Fail(jobFile,
                new { FunctionName = "ECPayment", IpAddress = "127.0.0.1", IpPort = terminal.Port, Cents = 0 },
                new { FunctionName = "ECPayment", IpAddress = "127.0.0.1", IpPort = terminal.Port, Cents = 1234 });

            Assert.Contains("declined", message);
            // Zero also shows that the 1234-cent payment after the abort never reached the
            // terminal, since only an approval sets this value.
            Assert.Equal(0, terminal.LastAuthorisedCents);
            Assert.True(File.Exists(jobFile));
        }

        private static ZvtTerminal.ZvtTerminal StartTerminal()
        {
            // Port 0 lets the system choose a free port, and the job reads it back through Port.
            var terminal = new ZvtTerminal.ZvtTerminal(0);
            new Thread(terminal.Serve) { IsBackground = true }.Start();
            return terminal;
        }
    }
}

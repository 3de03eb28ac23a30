/*
 * Checks that the message lands in the window's only label and that the title stays as the
 * designer set it.
 */
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace DocPrint.Tests
{
    [Collection("Window")]
    public class WindowTests
    {
        [Fact]
        public void WindowShowsTheMessage()
        {
            using (var window = new VelrovioTools("Connection refused"))
            {
                Assert.Equal("Velrovio Tools", window.Text);
                Assert.Equal("Connection refused", window.Controls.OfType<Label>().Single().Text);
            }
        }
    }
}

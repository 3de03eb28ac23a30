using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Newtonsoft.Json;
using Xunit;

namespace DocPrint.Tests
{
    /// <summary>
    /// Runs the program on a job file. A failed job opens the window, which waits for a person: the
    /// run fails when it does not end in time.
    /// </summary>
    internal static class Job
    {
        public static void Run(string jobFile, params object[] documents)
        {
            Assert.True(Start(jobFile, documents).Join(TimeSpan.FromSeconds(60)), "The job failed and opened the window.");
        }

        /// <summary>
        /// Runs a job that fails and returns the message of the window it opens, then closes it.
        /// </summary>
        public static string Fail(string jobFile, params object[] documents)
        {
            Thread program = Start(jobFile, documents);
            VelrovioTools window = null;
            for (int i = 0; i < 600 && window == null && !program.Join(100); i++)
            {
                window = Application.OpenForms.OfType<VelrovioTools>().FirstOrDefault(form => form.Visible);
            }
            Assert.True(window != null, "The job did not open the window.");
            string message = window.Controls.OfType<Label>().Single().Text;
            window.Invoke(new Action(window.Close));
            return message;
        }

        private static Thread Start(string jobFile, object[] documents)
        {
            File.WriteAllText(jobFile, JsonConvert.SerializeObject(documents));
            var program = new Thread(() => typeof(Document).Assembly.EntryPoint.Invoke(null, new object[] { new[] { jobFile } })) { IsBackground = true };
            program.Start();
            return program;
        }
    }
}

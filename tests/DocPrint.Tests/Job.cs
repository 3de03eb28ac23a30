using System;
using System.IO;
using System.Threading;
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
            File.WriteAllText(jobFile, JsonConvert.SerializeObject(documents));
            var program = new Thread(() => typeof(Document).Assembly.EntryPoint.Invoke(null, new object[] { new[] { jobFile } })) { IsBackground = true };
            program.Start();
            Assert.True(program.Join(TimeSpan.FromSeconds(60)), "The job failed and opened the window.");
        }
    }
}

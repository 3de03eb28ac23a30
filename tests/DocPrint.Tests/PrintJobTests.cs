using System;
using System.IO;
using System.Linq;
using PdfSharp.Pdf;
using PdfSharp.Pdf.IO;
using Xunit;

namespace DocPrint.Tests
{
    // Each test saves under c:\Temp\ in a working directory of its own, and prints to its spool.
    public class PrintJobTests : IDisposable
    {
        private readonly string previousDirectory = Environment.CurrentDirectory;
        private readonly string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

        public PrintJobTests()
        {
            Directory.CreateDirectory(folder);
            Environment.CurrentDirectory = folder;
            Environment.SetEnvironmentVariable("PRINTER_SPOOL", Path.Combine(folder, "spool"));
        }

        public void Dispose()
        {
            Environment.CurrentDirectory = previousDirectory;
            Environment.SetEnvironmentVariable("PRINTER_SPOOL", null);
            Directory.Delete(folder, true);
        }

        [Fact]
        public void PrintJobSavesRotatesTurnsAndPrintsInBatchesOfTen()
        {
            string jobFile = Path.Combine(folder, "job.json");
            Job.Run(jobFile,
                new { FunctionName = "PrintDocument", Base64 = Convert.ToBase64String(Pdf(3)), DocumentName = "three", PrinterName = "A", Scaling = "fit", Rotation = 90 },
                new { FunctionName = "PrintDocument", Base64 = Convert.ToBase64String(Pdf(23)), DocumentName = "many", PrinterName = "B", Scaling = "noscale", Orientation = "Landscape" });

            Assert.False(File.Exists(jobFile));
            Assert.True(File.Exists(Path.Combine(@"c:\Temp\", "A", "three.pdf")) && File.Exists(Path.Combine(@"c:\Temp\", "B", "many.pdf")));
            // Four files means one job for the 3 pages on A, plus jobs of 10, 10 and 3 for the 23
            // pages on B.
            Assert.Equal(4, Directory.GetFiles("spool", "*", SearchOption.AllDirectories).Length);
            Assert.All(Pages("A", "1-FitSize", 3), page => Assert.Equal(90, page.Rotate));
            // Landscape is checked as every page's media box being wider than it is high.
            Assert.All(Pages("B", "1-ActualSize", 10).Concat(Pages("B", "2-ActualSize", 10)).Concat(Pages("B", "3-ActualSize", 3)),
                page => Assert.True(page.MediaBox.Width > page.MediaBox.Height));
        }

        [Fact]
        public void PrintSplitsAtTenPagesAndPicksThePageScalingOfEachScalingValue()
        {
            // Eleven pages should give two jobs, of 10 pages and 1 page. Each printer is named
            // after its Scaling value, so the three cases land in separate spool folders.
            PrintFile(11, Scaling.fit);
            PrintFile(1, Scaling.noscale);
            PrintFile(1, Scaling.none);

            // The job names pair each Scaling with the mode it should pick: fit with FitSize,
            // noscale with ActualSize, none with ShrinkOversized.
            Pages("fit", "1-FitSize", 10);
            Pages("fit", "2-FitSize", 1);
            Pages("noscale", "1-ActualSize", 1);
            Pages("none", "1-ShrinkOversized", 1);
        }

        [Fact]
        public void ZeroRotationAndOrientationLeaveThePagesAsTheyAre()
        {
            string path = Path.Combine(folder, "keep.pdf");
            byte[] pdf = Pdf(2);
            File.WriteAllBytes(path, pdf);

            // A new Document keeps rotation and orientation at their zero values, which for
            // PageOrientation is Keep, so both calls must leave the file's bytes unchanged.
            var document = new Document();
            document.Rotate(path);
            document.SetOrientation(path);

            Assert.Equal(pdf, File.ReadAllBytes(path));
        }

        [Fact]
        public void SaveRefusesPathsThatClimbOutOfTheTempFolder()
        {
            string base64 = Convert.ToBase64String(Pdf(1));

            // One case climbs out through the document name and the other through the printer
            // name. The last assertion checks that neither wrote a PDF anywhere in the test
            // folder.
            Assert.Throws<UnauthorizedAccessException>(() => new Document { Base64 = base64, PrinterName = "A", DocumentName = "../../x" }.Save());
            Assert.Throws<UnauthorizedAccessException>(() => new Document { Base64 = base64, PrinterName = "../..", DocumentName = "x" }.Save());
            Assert.Empty(Directory.GetFiles(folder, "*.pdf", SearchOption.AllDirectories));
        }

        private static byte[] Pdf(int pageCount)
        {
            using (var document = new PdfDocument())
            using (var stream = new MemoryStream())
            {
                for (int i = 0; i < pageCount; i++)
                {
                    document.AddPage();
                }
                document.Save(stream);
                return stream.ToArray();
            }
        }

        private void PrintFile(int pageCount, Scaling scaling)
        {
            // The file is named after the Scaling value, for example fit.pdf.
            string path = Path.Combine(folder, scaling + ".pdf");
            File.WriteAllBytes(path, Pdf(pageCount));
            new Document { PrinterName = scaling.ToString(), Scaling = scaling }.Print(path);
        }

        private static PdfPage[] Pages(string printerName, string job, int expectedCount)
        {
            PdfPage[] pages = PdfReader.Open(Path.Combine("spool", printerName, job + ".pdf"), PdfDocumentOpenMode.Import).Pages.Cast<PdfPage>().ToArray();
            Assert.Equal(expectedCount, pages.Length);
            return pages;
        }
    }
}

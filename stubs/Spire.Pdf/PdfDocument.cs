// Replacement for Spire.Pdf's PdfDocument (no registry serves Spire.Pdf): it parses the bytes with
// PDFsharp, and Print() stands in for the printer by writing each job to a spool folder.
using System;
using System.IO;
using PdfSharp.Pdf.IO;
using Spire.Pdf.Print;

namespace Spire.Pdf
{
    public class PdfDocument : IDisposable
    {
        private byte[] data;
        private int pageCount;

        public PdfPrintSettings PrintSettings { get; } = new PdfPrintSettings();

        /// <summary>
        /// Throws when the bytes are no PDF.
        /// </summary>
        public void LoadFromBytes(byte[] bytes)
        {
            using (var document = PdfReader.Open(new MemoryStream(bytes), PdfDocumentOpenMode.Import))
            {
                pageCount = document.PageCount;
            }
            data = bytes;
        }

        /// <summary>
        /// Writes the document to &lt;spool&gt;/&lt;PrinterName&gt;/&lt;n&gt;-&lt;mode&gt;.pdf, where
        /// &lt;spool&gt; is PRINTER_SPOOL, else printer-spool in the temp folder, and n counts the
        /// printer's jobs from 1.
        /// </summary>
        public void Print()
        {
            string spool = Environment.GetEnvironmentVariable("PRINTER_SPOOL");
            if (string.IsNullOrEmpty(spool))
            {
                spool = Path.Combine(Path.GetTempPath(), "printer-spool");
            }
            string folder = Path.Combine(spool, PrintSettings.PrinterName);
            Directory.CreateDirectory(folder);

            int job = Directory.GetFiles(folder, "*.pdf").Length + 1;
            string mode = PrintSettings.SinglePageScalingMode?.ToString() ?? "Default";
            File.WriteAllBytes(Path.Combine(folder, job + "-" + mode + ".pdf"), data);
            Console.WriteLine("Printed {0} pages on {1} ({2})", pageCount, PrintSettings.PrinterName, mode);
        }

        public void Dispose()
        {
            data = null;
        }
    }
}

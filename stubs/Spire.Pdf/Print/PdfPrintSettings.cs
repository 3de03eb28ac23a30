// Replacement for Spire.Pdf's print settings (no registry serves Spire.Pdf): it keeps what the
// printer stand-in in PdfDocument.Print() needs.
namespace Spire.Pdf.Print
{
    public class PdfPrintSettings
    {
        public string PrinterName { get; set; }

        internal PdfSinglePageScalingMode? SinglePageScalingMode { get; private set; }

        /// <summary>
        /// The second argument is ignored by the stand-in.
        /// </summary>
        public void SelectSinglePageLayout(PdfSinglePageScalingMode scalingMode, bool customScaling)
        {
            SinglePageScalingMode = scalingMode;
        }
    }
}

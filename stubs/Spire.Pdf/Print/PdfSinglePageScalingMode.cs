// Replacement for Spire.Pdf's page scaling modes (no registry serves Spire.Pdf).
namespace Spire.Pdf.Print
{
    public enum PdfSinglePageScalingMode
    {
        FitSize,
        ActualSize,
        ShrinkOversized
    }
}

namespace DocPrint
{
    /// <summary>
    /// How Document.Print scales the pages on the printer.
    /// </summary>
    public enum Scaling
    {
        fit,
        noscale,
        none
    }
}

namespace DocPrint
{
    /// <summary>
    /// The zero value keeps the pages' orientation.
    /// </summary>
    public enum PageOrientation
    {
        Keep = 0,
        Portrait,
        Landscape
    }
}

namespace Uploadinator
{
    /// <summary>
    /// What a drag over the drop zone was recognised as.
    /// </summary>
    enum DropType
    {
        Unrecognised,
        Files,
        Url
    }
}

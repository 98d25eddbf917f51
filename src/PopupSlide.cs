namespace Library
{
    /// <summary>
    /// The way a slide moves the popup.
    /// </summary>
    public enum PopupSlide
    {
        ToTopCenter,    // up
        ToBottom        // down
    }
}

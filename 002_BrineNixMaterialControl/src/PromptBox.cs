namespace BrineNix.Material.Control
{
    /// <summary>
    /// The buttons a BrineNixMessageBox shows; User shows one button with the caller's caption.
    /// </summary>
    public enum PromptBoxButton
    {
        OK,
        OKCancel,
        YesNo,
        YesNoCancel,
        User
    }

    /// <summary>The button that closed a BrineNixMessageBox; None when it was closed otherwise.</summary>
    public enum PromptBoxResult
    {
        None,
        OK,
        Yes,
        No,
        Cancel
    }
}

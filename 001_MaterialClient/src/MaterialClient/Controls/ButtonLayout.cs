namespace MaterialClient.Controls
{
    /// <summary>
    /// The buttons and text panel of a UserMessageBox.
    /// </summary>
    public enum ButtonLayout
    {
        YesOnly,
        YesOnlyWithShortContent,
        YesNo,
        YesNoCancel,

        /// <summary>A notice with one OK button: the same layout as YesOnly.</summary>
        Tip = YesOnly
    }
}

namespace MaterialClient.Controls
{
    /// <summary>
    /// What UserMessageBox.Show returns: None when the box is closed without a button.
    /// </summary>
    public enum UserChoice
    {
        None,
        Yes,
        No,
        Cancel
    }
}

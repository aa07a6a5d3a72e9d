namespace Private.Cloud.UI
{
    /// <summary>
    /// To update UI control.
    /// </summary>
    /// <param name="message"></param>
    /// <param name="showTimeStamp"></param>
    /// <param name="showProgressBar"></param>
    public delegate void UpdateUIControl(string message, bool showTimeStamp, bool showProgressBar);
}

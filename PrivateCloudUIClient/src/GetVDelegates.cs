/*
 * Declares three upload notification kinds and a callback signature for updating a UI control.
 */
namespace Private.Cloud.UI.Client
{
    public enum NotificationType
    {
        UploadingFiles,
        FilesUploaded,
        FilesUploadError
    }

    /// <summary>
    /// Callers pass a message and choose whether a timestamp and progress bar go with it.
    /// </summary>
    public delegate void UpdateUIControl(string message, bool showTimeStamp, bool showProgressBar);
}

namespace Act46ApplicationLib.UiRequest {
    /// <summary>
    /// Hands a request object (message box, busy dialog, close) to the window that shows it; the
    /// receiver writes its results back into the same object.
    /// </summary>
    public interface IUiRequest {
        void Request<T>(T data_);
    }
}

namespace Air.Common
{
    /// <summary>
    /// 网页通过 dotnet 对象调用的 Rhino 功能
    /// </summary>
    public interface IEventProcesser
    {
        bool ImportModel(string filePath);

        string GetScreenshotBase64(int width, int height);

        /// <summary>
        /// Returns the chosen path, or an empty string when cancelled.
        /// </summary>
        string GetFileDialog(string name, string ext);

        string GetVersion();

        void Close();
    }
}

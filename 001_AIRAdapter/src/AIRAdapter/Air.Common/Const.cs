namespace Air.Common
{
    public static class Const
    {
        /// <summary>
        /// 前端页面地址（源码中没有正式地址，这里是本地开发地址）
        /// </summary>
        public const string Url = "http://localhost:8080/";
    }
}

namespace Common
{
    /// <summary>
    /// Request types and the keys of their fields.
    /// </summary>
    public static class Constants
    {
        public const string ToggleMute = "ToggleMute";
        public const string SetAudioSyncOffset = "SetAudioSyncOffset";
        public const string KeySources = "sources";
        public const string KeyName = "name";
        public const string KeySourceName = "sourceName";
        public const string KeyFilterName = "filterName";
        public const string KeyFilterOffset = "filterOffset";
        public const string KeyStatus = "status";
        public const string KeyOk = "ok";
    }
}

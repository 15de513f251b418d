// Stand-in for the Kingdee client's core: the interfaces the proxies implement (Kingdee.BOS.Client.Core), the client
// application with its server URL (a setting, K3CLOUD_SERVER_URL, never a fixed address), the resource strings, and
// the small utilities the plug-in calls.
using System;
using System.Diagnostics;
using System.Text.RegularExpressions;
using System.Windows;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Kingdee.BOS.Client.Core
{
    public interface IKDControlProxy
    {
        event RoutedEventHandler GotFocus;
    }

    /// <summary>A control whose place and size the user may change; the client saves and restores the setting.</summary>
    public interface ICustomLayoutSetting
    {
        bool HasLayoutChanged { get; }
        bool IsLayoutState { get; set; }
        JObject GetLayoutSetting();
        void LoadLayoutSetting(JObject setting);
    }

    public interface IClick { }

    public interface IKDCommand { }

    public interface IKDBaseDataControlProxy { }

    public class ClientAppProxy
    {
        private static readonly ClientAppProxy _current = new ClientAppProxy();

        public static ClientAppProxy Current
        {
            get { return _current; }
        }

        public ClientContext CTX { get; } = new ClientContext();

        public static void WriteClientLog(Exception ex)
        {
            Trace.TraceError(ex.ToString());
        }
    }

    public class ClientContext
    {
        public string ServerUrl { get; set; } = Environment.GetEnvironmentVariable("K3CLOUD_SERVER_URL") ?? "http://localhost/k3cloud/";
    }
}

namespace Kingdee.BOS.Resource
{
    public enum SubSystemType
    {
        BD,
        GL
    }

    /// <summary>Resource strings: this stand-in has no language packs, so each answers its default text.</summary>
    public static class ResManager
    {
        public static string LoadKDString(string defaultText, string resourceId)
        {
            return defaultText;
        }

        public static string LoadKDString(string defaultText, string resourceId, string subSystemId)
        {
            return defaultText;
        }

        public static string LoadKDString(string defaultText, string resourceId, SubSystemType subSystem, params object[] args)
        {
            return defaultText;
        }
    }
}

namespace Kingdee.BOS.Util
{
    public static class ObjectUtils
    {
        public static bool IsNullOrEmptyOrWhiteSpace(object value)
        {
            return value == null || value is DBNull || string.IsNullOrWhiteSpace(value.ToString());
        }

        public static object CreateCopy(object value)
        {
            return value == null ? null : JsonConvert.DeserializeObject(JsonConvert.SerializeObject(value), value.GetType());
        }
    }

    public static class StringUtils
    {
        public static bool IsEmpty(string value)
        {
            return string.IsNullOrEmpty(value);
        }
    }
}

namespace Kingdee.BOS.XPF.Component.Utils
{
    public static class PathUtil
    {
        public static bool IsUrl(string path)
        {
            return HasScheme(path, Uri.UriSchemeHttp) || HasScheme(path, Uri.UriSchemeHttps);
        }

        public static bool IsFtpPath(string path)
        {
            return HasScheme(path, Uri.UriSchemeFtp);
        }

        /// <summary>A path on the client's own disks: a drive letter or a network share.</summary>
        public static bool IsClientFilePath(string path)
        {
            return Regex.IsMatch(path, @"^([a-zA-Z]:[\\/]|\\\\)");
        }

        private static bool HasScheme(string path, string scheme)
        {
            Uri uri;
            return Uri.TryCreate(path, UriKind.Absolute, out uri) && uri.Scheme == scheme;
        }
    }
}

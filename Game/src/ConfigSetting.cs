using System;

/// <summary>
/// Settings of the build. The login server's URL is http://127.0.0.1:8090/ unless the environment
/// variable MWK_LOGIN_URL gives a URL, or only a port (e.g. 9001) of 127.0.0.1.
/// </summary>
public static class ConfigSetting
{
    public const string CLIENT_VERSION = "1.0.0";

    public static string LOGIN_SERVER_URL = LoginServerUrl(Environment.GetEnvironmentVariable("MWK_LOGIN_URL"));

    private static string LoginServerUrl(string setting)
    {
        int port;
        if (string.IsNullOrEmpty(setting))
            return "http://127.0.0.1:8090/";
        return int.TryParse(setting, out port) ? "http://127.0.0.1:" + port + "/" : setting;
    }
}

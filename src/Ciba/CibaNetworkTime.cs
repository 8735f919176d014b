using System;
using System.Diagnostics;
using System.Globalization;
using System.Net.Http;

/// <summary>
/// The trusted time, from a time server rather than the device clock. The server's address is the setting
/// CIBA_TIME_SERVER (e.g. http://127.0.0.1:PORT/); a GET answers with the UTC time as ISO-8601 text. Init asks
/// it; time is then the answer plus the time passed since (monotonic clock), in local time. Without the
/// setting, or when the server fails, status is ERROR and isStateOK false.
/// </summary>
public static class CibaNetworkTime
{
    public enum Status
    {
        NONE,
        OK,
        ERROR,
    }

    public const string SERVER_SETTING = "CIBA_TIME_SERVER";
    const int TIMEOUT_SECONDS = 3;

    /// <summary>
    /// A time that was never set.
    /// </summary>
    public static DateTime NO_INIT_DATETIME = new DateTime(1888, 8, 8);

    public static Status status { get; private set; }

    public static bool isStateOK
    {
        get { return status == Status.OK; }
    }

    static DateTime _serverUtc;
    static Stopwatch _sinceAnswer = new Stopwatch();

    public static DateTime time
    {
        get
        {
            if (status != Status.OK)
                return NO_INIT_DATETIME;
            return (_serverUtc + _sinceAnswer.Elapsed).ToLocalTime();
        }
    }

    public static bool IsNoInitTime(DateTime t)
    {
        return t.Year == NO_INIT_DATETIME.Year;
    }

    /// <summary>
    /// Asks the server for the time (again on every call).
    /// </summary>
    public static void Init()
    {
        string server = Environment.GetEnvironmentVariable(SERVER_SETTING);
        if (string.IsNullOrEmpty(server))
        {
            status = Status.ERROR;
            UnityEngine.Debug.Log("CibaNetworkTime: no time server set (" + SERVER_SETTING + ")");
            return;
        }
        try
        {
            using (HttpClient client = new HttpClient())
            {
                client.Timeout = TimeSpan.FromSeconds(TIMEOUT_SECONDS);
                string answer = client.GetStringAsync(server).GetAwaiter().GetResult();
                _serverUtc = DateTime.Parse(answer.Trim(), CultureInfo.InvariantCulture,
                    DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal);
                _sinceAnswer.Restart();
                status = Status.OK;
            }
        }
        catch (Exception e)
        {
            status = Status.ERROR;
            UnityEngine.Debug.Log("CibaNetworkTime: time server " + server + " failed: " + e.Message);
        }
    }
}

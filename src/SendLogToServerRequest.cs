/*
 * Timing log record for one named method call. It holds caller and inner start and end times,
 * three checkpoints, and parameter, device and version text. CreateRequest sets the method name
 * and stamps all seven DateTime fields with the current local time. A checkpoint the caller never
 * updates therefore equals the creation time rather than DateTime.MinValue.
 */
using System;

public class SendLogToServerRequest
{
    public int CustomerID
    {
        get;
        set;
    }
    public int ClientType
    {
        get;
        set;
    }
    public string MethodName
    {
        get;
        set;
    }
    public DateTime CallerStartTime
    {
        get;
        set;
    }
    public DateTime StartTime
    {
        get;
        set;
    }
    public DateTime CheckOne
    {
        get;
        set;
    }
    public DateTime CheckTwo
    {
        get;
        set;
    }
    public DateTime CheckThree
    {
        get;
        set;
    }
    public DateTime EndTime
    {
        get;
        set;
    }
    public DateTime CallerEndTime
    {
        get;
        set;
    }
    public string Parameters
    {
        get;
        set;
    }
    public string DeviceInfo
    {
        get;
        set;
    }
    public string VersionInfo
    {
        get;
        set;
    }
    internal static SendLogToServerRequest CreateRequest(string name)
    {
        // DateTime.Now is read once for each field, so the seven stamps can differ by a few ticks.
        SendLogToServerRequest request = new SendLogToServerRequest()
        {
            MethodName = name,
            CallerStartTime = DateTime.Now,
            StartTime = DateTime.Now,
            CheckOne = DateTime.Now,
            CheckTwo = DateTime.Now,
            CheckThree = DateTime.Now,
            EndTime = DateTime.Now,
            CallerEndTime = DateTime.Now
        };
        return request;
    }
}

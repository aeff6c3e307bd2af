/*
 * Request describing an app diagnosis upload: app, customer, time window, crash or manual flag,
 * version and zip file name.
 */
using System;

public class UploadAppDiagnosisRequest
{
    public int AppID
    {
        get;
        set;
    }
    public int CustomerID
    {
        get;
        set;
    }
    public DateTime EndTime
    {
        get;
        set;
    }
    public DateTime StartTime
    {
        get;
        set;
    }
    public bool IsCrashDiagnosis
    {
        get;
        set;
    }
    public bool IsManualDiagnosis
    {
        get;
        set;
    }
    public string Version
    {
        get;
        set;
    }
    /// <summary>
    /// Holds only the archive's name; no file content travels in this type.
    /// </summary>
    public string ZipFileName
    {
        get;
        set;
    }
}

using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// The program's client of its back-end server: each request is an HTTP POST with a JSON body;
/// the JSON answer is read into the request's result class and handed to the callback, with
/// whether the request succeeded, on the main thread (from Update).
/// </summary>
public class MobileController : MonoBehaviour
{
    public static MobileController Instance;
    public static MobileController instance;

    /// <summary>The server's base address; PlayerPrefs "ServerAddress" overrides it.</summary>
    public static string serverAddress = "http://127.0.0.1:5180/";

    static readonly HttpClient client = new HttpClient();

    /// <summary>Answers that came back and wait for their callback: (task, callback of the answer).</summary>
    readonly List<KeyValuePair<Task<string>, Action<bool, string>>> pending = new List<KeyValuePair<Task<string>, Action<bool, string>>>();

    void Awake()
    {
        Instance = this;
        instance = this;
    }

    void Update()
    {
        for (int i = 0; i < pending.Count; i++)
        {
            KeyValuePair<Task<string>, Action<bool, string>> request = pending[i];
            if (!request.Key.IsCompleted)
            {
                continue;
            }
            pending.RemoveAt(i--);
            if (request.Key.IsCompletedSuccessfully)
            {
                request.Value(true, request.Key.Result);
            }
            else
            {
                request.Value(false, request.Key.Exception.GetBaseException().Message);
            }
        }
    }

    static string BaseAddress()
    {
        string address = PlayerPrefs.GetString("ServerAddress");
        address = string.IsNullOrEmpty(address) ? serverAddress : address;
        return address.EndsWith("/") ? address : address + "/";
    }

    static async Task<string> PostAsync(string url, string body)
    {
        using (HttpResponseMessage response = await client.PostAsync(url, new StringContent(body, Encoding.UTF8, "application/json")))
        {
            response.EnsureSuccessStatusCode();
            return await response.Content.ReadAsStringAsync();
        }
    }

    /// <summary>
    /// Posts body (as JSON) to path on the server; the callback gets (true, the answer) or, when
    /// the request or its answer fails, (false, a result holding the error).
    /// </summary>
    void Post<T>(string path, object body, Action<bool, T> callback) where T : new()
    {
        Task<string> task = PostAsync(BaseAddress() + path, JsonConvert.SerializeObject(body));
        pending.Add(new KeyValuePair<Task<string>, Action<bool, string>>(task, delegate (bool ok, string text)
        {
            T data = default(T);
            if (ok)
            {
                try
                {
                    data = JsonConvert.DeserializeObject<T>(text);
                }
                catch (JsonException e)
                {
                    ok = false;
                    text = e.Message;
                }
            }
            if (!ok || data == null)
            {
                data = new T();
                if (data is defaultData)
                {
                    (data as defaultData).ErrorMessage = text;
                }
                ok = false;
            }
            callback(ok, data);
        }));
    }

    /// <summary>
    /// Sends a solution's CAD export data to the server, which mails the drawing to email.
    /// </summary>
    public void persoonExportCAD(string solutionGUID, string clientGUID, string email, string format, string exportDataJson, Action<bool, defaultAddData> callback)
    {
        ExportCADRequestData body = new ExportCADRequestData();
        body.CustomerID = ZFTools.GetCustomerID();
        body.SolutionGUID = solutionGUID;
        body.EmailAddress = email;
        body.ClientOSType = (int)Application.platform;
        body.DeviceType = (int)ShareMethods.curDeviceType;
        body.Format = format;
        body.SolutionJsonContent = exportDataJson;
        Post("api/ExportCAD", body, callback);
    }

    /// <summary>
    /// Adds an item (product, solution ... by type) to the customer's favourites.
    /// </summary>
    public void personAddFavorite(int customerID, int type, int id, Action<bool, defaultData> callback)
    {
        Post("api/AddFavorite", new { CustomerID = customerID, Type = type, ID = id }, callback);
    }

    /// <summary>
    /// Removes an item from the customer's favourites.
    /// </summary>
    public void personDelFavorite(int customerID, int type, int id, Action<bool, DelFavoriteResponeData> callback)
    {
        Post("api/DelFavorite", new { CustomerID = customerID, Type = type, ID = id }, callback);
    }
}

// Stand-in for the program's back-end server: an HTTP listener on 127.0.0.1 that answers the
// requests MobileController posts (CAD export, add and remove a favourite) from their content, and
// prints each request it receives as "server: <path> <body>". Favourites are kept per customer in
// memory; the mailing of the CAD drawing is not here.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;

public sealed class Server
{
    readonly HttpListener listener = new HttpListener();
    readonly TextWriter output;
    /// <summary>Each customer's favourites, as "type_id".</summary>
    readonly Dictionary<int, HashSet<string>> favourites = new Dictionary<int, HashSet<string>>();

    /// <summary>The address it listens on, ending in "/".</summary>
    public readonly string Address;

    /// <summary>Starts listening on address (http://127.0.0.1:port/).</summary>
    public Server(string address, TextWriter output)
    {
        Address = address.EndsWith("/") ? address : address + "/";
        this.output = output;
        listener.Prefixes.Add(Address);
        listener.Start();
        listener.BeginGetContext(Answer, null);
    }

    /// <summary>A server on a free port of this machine.</summary>
    public static Server OnFreePort(TextWriter output)
    {
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        return new Server("http://127.0.0.1:" + port + "/", output);
    }

    void Answer(IAsyncResult result)
    {
        HttpListenerContext context;
        try
        {
            context = listener.EndGetContext(result);
        }
        catch (Exception)
        {
            return;
        }
        listener.BeginGetContext(Answer, null);
        string path = context.Request.Url.AbsolutePath.TrimStart('/');
        string body = new StreamReader(context.Request.InputStream, Encoding.UTF8).ReadToEnd();
        output.WriteLine("server: " + path + " " + body);
        output.Flush();
        JsonNode answer;
        lock (favourites)
        {
            answer = Handle(path, JsonNode.Parse(body));
        }
        if (answer == null)
        {
            context.Response.StatusCode = 404;
            context.Response.Close();
            return;
        }
        byte[] bytes = Encoding.UTF8.GetBytes(answer.ToJsonString());
        context.Response.ContentType = "application/json";
        context.Response.Close(bytes, false);
    }

    JsonNode Handle(string path, JsonNode request)
    {
        switch (path)
        {
            case "api/ExportCAD":
                if (string.IsNullOrEmpty((string)request["EmailAddress"]))
                {
                    return Result(false, "EmailAddress is empty");
                }
                try
                {
                    JsonDocument.Parse((string)request["SolutionJsonContent"] ?? "").Dispose();
                }
                catch (JsonException e)
                {
                    return Result(false, "SolutionJsonContent: " + e.Message);
                }
                return Result(true, null);
            case "api/AddFavorite":
                if (!Favourites(request).Add(Key(request)))
                {
                    return Result(false, "already a favourite");
                }
                return Result(true, null);
            case "api/DelFavorite":
                return new JsonObject { ["ActionResult"] = new JsonObject { ["Result"] = Favourites(request).Remove(Key(request)) ? "Success" : "Failure" } };
        }
        return null;
    }

    static JsonObject Result(bool success, string error)
    {
        return new JsonObject { ["IsOperationSuccess"] = success, ["ErrorMessage"] = error };
    }

    HashSet<string> Favourites(JsonNode request)
    {
        int customer = (int)request["CustomerID"];
        if (!favourites.ContainsKey(customer))
        {
            favourites[customer] = new HashSet<string>();
        }
        return favourites[customer];
    }

    static string Key(JsonNode request)
    {
        return (int)request["Type"] + "_" + (int)request["ID"];
    }
}

using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using UnityEngine;
using Xunit;

/// <summary>
/// A fresh server stand-in on a free loopback port for each test, the client reaching it through
/// the proxy setting and trusting its certificate (test.runsettings names the file written here), and the
/// player's drClient started until it is ready.
/// </summary>
public abstract class ClientHelper : IDisposable
{
    static readonly WebProxy proxy = new WebProxy();
    static ClientHelper()
    {
        HttpClient.DefaultProxy = proxy;
        File.WriteAllText(Path.Combine(AppContext.BaseDirectory, "api.example.pem"), Server.CertificatePem);
    }

    protected readonly Server server = new Server(Path.Combine(AppContext.BaseDirectory, "seed.json"));
    protected readonly List<string> logs = new List<string>();
    protected drClient client;

    protected ClientHelper()
    {
        server.Start(0);
        proxy.Address = new Uri("http://127.0.0.1:" + server.Port + "/");
        Debug.output = logs.Add;
        drClient.isReady = false;
        drUtil.session = "";
        drClient.appPlatform = "solvobex";
        Host.Reset();
        client = Scene.Client();
    }

    /// <summary>Runs frames until drClient is ready.</summary>
    protected void Ready()
    {
        for (int i = 0; i < 500 && !drClient.isReady; i++) Host.Frame();
        Assert.True(drClient.isReady);
    }

    /// <summary>Yields on an IEnumerator (started on the client) or a Coroutine, running frames until it is over.</summary>
    protected void Run(object routine)
    {
        bool finished = false;
        drClient.Util.StartCoroutine(Wait(routine, () => finished = true));
        for (int i = 0; i < 1000 && !finished; i++) Host.Frame();
        Assert.True(finished);
    }

    static IEnumerator Wait(object routine, Action finish)
    {
        yield return routine is IEnumerator e ? drClient.Util.StartCoroutine(e) : routine;
        finish();
    }

    protected bool Logged(string text) { return logs.Exists(line => line.Contains(text)); }

    public void Dispose()
    {
        server.Stop();
        Debug.output = Console.WriteLine;
    }
}

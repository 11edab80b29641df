using System;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

// The SDK keeps static state (singletons, handler tables, the stand-in device): one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The host's part in the tests: the stand-in device, the SDK's script made as the engine makes it,
/// what the engine prints, and a local server.
/// </summary>
static class Host
{
    public static void Start(RuntimePlatform ePlatform)
    {
        Application.platform = ePlatform;
        new GameObject("SolriTroUnity").AddComponent<SolriTroUnity>();
    }

    public static string Output(Action kAction)
    {
        TextWriter kConsole = Console.Out;
        StringWriter kWriter = new StringWriter();
        Console.SetOut(kWriter);
        try
        {
            kAction();
        }
        finally
        {
            Console.SetOut(kConsole);
        }
        return kWriter.ToString();
    }

    public static void InCulture(string szCulture, Action kAction)
    {
        CultureInfo kCulture = CultureInfo.CurrentCulture;
        CultureInfo.CurrentCulture = new CultureInfo(szCulture);
        try
        {
            kAction();
        }
        finally
        {
            CultureInfo.CurrentCulture = kCulture;
        }
    }

    public static string FreeUrl()
    {
        TcpListener kProbe = new TcpListener(IPAddress.Loopback, 0);
        kProbe.Start();
        int nPort = ((IPEndPoint)kProbe.LocalEndpoint).Port;
        kProbe.Stop();
        return "http://127.0.0.1:" + nPort + "/";
    }

    public static HttpListener Serve(string szUrl, Action<HttpListenerContext> kHandler)
    {
        HttpListener kListener = new HttpListener();
        kListener.Prefixes.Add(szUrl);
        kListener.Start();
        Task.Run(() =>
        {
            try
            {
                while (true)
                {
                    HttpListenerContext kContext = kListener.GetContext();
                    kHandler(kContext);
                    kContext.Response.Close();
                }
            }
            catch (Exception)
            {
            }
        });
        return kListener;
    }
}

// Stand-in for the Unity engine's services, written from what the scripts and the example call:
// Debug, Input, Application, JsonUtility, AsyncOperation and UnityWebRequest. It is not the
// engine: there is no phone, no browser and no player to quit.
using System;
using System.Net.Http;
using System.Text.Json;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object mensaje)
        {
            Console.WriteLine(mensaje);
        }
    }

    public enum KeyCode
    {
        Escape
    }

    public static class Input
    {
        // Set by the example; true for the one frame in which the key was pressed.
        public static KeyCode? teclaPulsada;

        public static bool GetKeyDown(KeyCode tecla)
        {
            return teclaPulsada == tecla;
        }
    }

    public static class Application
    {
        public static bool cerrada;

        public static void Quit()
        {
            cerrada = true;
        }

        // There is no browser here: the address is written out.
        public static void OpenURL(string url)
        {
            Console.WriteLine("OpenURL " + url);
        }
    }

    public static class JsonUtility
    {
        public static T FromJson<T>(string json)
        {
            return JsonSerializer.Deserialize<T>(json, new JsonSerializerOptions { IncludeFields = true });
        }
    }

    public class AsyncOperation
    {
        public bool isDone { get; internal set; }
    }
}

namespace UnityEngine.Experimental.Networking
{
    public class DownloadHandler
    {
        public byte[] data { get; internal set; }
    }

    /// <summary>
    /// Hands on to HttpClient, which follows the proxy setting (http_proxy, or
    /// HttpClient.DefaultProxy). isError when no answer could be had.
    /// </summary>
    public class UnityWebRequest : IDisposable
    {
        string url;
        public DownloadHandler downloadHandler { get; private set; }
        public bool isDone { get; private set; }
        public bool isError { get; private set; }
        public string error { get; private set; }

        public static UnityWebRequest Get(string url)
        {
            return new UnityWebRequest { url = url, downloadHandler = new DownloadHandler() };
        }

        public AsyncOperation Send()
        {
            try
            {
                using (HttpClient cliente = new HttpClient())
                    downloadHandler.data = cliente.Send(new HttpRequestMessage(HttpMethod.Get, url)).Content.ReadAsByteArrayAsync().Result;
            }
            catch (Exception e)
            {
                isError = true;
                error = e.Message;
            }
            isDone = true;
            return new AsyncOperation { isDone = true };
        }

        public void Dispose()
        {
        }
    }
}

namespace UnityEngine.SceneManagement
{
    // Only the namespace is used, in a using of ModeloVista.
    static class Escenas
    {
    }
}

using System;
using System.IO;
using System.Linq;
using Microsoft.AspNetCore.Builder;
using MobileDAL;
using Xunit;

namespace belveDex.Tests
{
    /// <summary>
    /// Starts the server stand-in in-process on a free port once, points the clients at it
    /// through BELVEDEX_SERVER, and gives the device a fresh home and store in a temp folder.
    /// </summary>
    public class ServerFixture : IDisposable
    {
        public WebApplication App { get; }
        public string Url { get; }

        public ServerFixture()
        {
            // The device's home; its documents folder holds the store, as the app's own path does.
            string home = Directory.CreateTempSubdirectory("bdx").FullName;
            Environment.SetEnvironmentVariable("HOME", home);
            SQLiteDAC.Filepath = Directory.CreateDirectory(Path.Combine(home, "Documents")).FullName;
            SQLiteDAC.CreateDB();
            App = global::Server.Program.Start("--urls", "http://127.0.0.1:0");
            Url = App.Urls.First() + "/";
            Environment.SetEnvironmentVariable("BELVEDEX_SERVER", Url);
        }

        public void Dispose()
        {
            App.StopAsync().Wait();
            SQLiteDAC.CloseDB();
        }
    }

    /// <summary>
    /// Tests that use the server or the device store run one after another: both are process-wide.
    /// </summary>
    [CollectionDefinition("Server")]
    public class ServerCollection : ICollectionFixture<ServerFixture>
    {
    }
}


// The belveDex server stand-in: an ASP.NET Core minimal API that answers every call of the app's
// server clients (MobileDAL.EvdeLixClient, EvdeLixRecordingClient) by doing the work on in-memory
// data seeded from data/. Run: dotnet run --project stubs/Server -- --urls http://127.0.0.1:5080
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using Model;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Server
{
    /// <summary>
    /// Marks a call that needs no session token (sign-in, registration and what comes before it).
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public class OpenAttribute : Attribute { }

    public static class Program
    {
        /// <summary>
        /// Every public static method of the area classes answers the call of its name.
        /// </summary>
        private static readonly Dictionary<string, MethodInfo> Calls = new[] { typeof(Accounts), typeof(Schools), typeof(Books), typeof(Recordings), typeof(Subscriptions), typeof(Misc) }
            .SelectMany(t => t.GetMethods(BindingFlags.Public | BindingFlags.Static | BindingFlags.DeclaredOnly)).ToDictionary(m => m.Name);

        public static void Main(string[] args) => Start(args).WaitForShutdown();

        /// <summary>
        /// Seeds the data and starts listening on --urls (with port 0 a free port is taken; Urls
        /// then holds the bound address).
        /// </summary>
        public static WebApplication Start(params string[] args)
        {
            Store.Load(Path.Combine(AppContext.BaseDirectory, "data"));
            var builder = WebApplication.CreateBuilder(args);
            builder.Logging.SetMinimumLevel(LogLevel.Warning);
            var app = builder.Build();
            app.MapPost("/api/{method}", async (string method, HttpRequest request) =>
                Results.Content(Answer(method, request, await new StreamReader(request.Body).ReadToEndAsync()), "application/json"));
            app.MapGet("/ixnofen/authorize", () => Results.Redirect(Accounts.IxnoFenAuthorize()));
            app.Start();
            return app;
        }

        /// <summary>
        /// Binds the call's Args to the handler's parameters by name and runs it on the store. The
        /// answer holds "Result" and what the handler put out under other names; no result is a
        /// failure, answered with an Error and no Result.
        /// </summary>
        private static string Answer(string method, HttpRequest http, string body)
        {
            var request = JObject.Parse(body);
            var args = request["Args"] as JObject ?? new JObject();
            var message = new GenericMessage((string)request["Version"] ?? "", (int?)request["Platform"] ?? 0);
            lock (Store.Lock)
            {
                Store.Out = message.LockableDict;
                Store.Endpoint = http.Scheme + "://" + http.Host + "/";
                Store.CallerToken = (string)request["Token"];
                Store.Caller = Store.UserForToken(Store.CallerToken);
                Store.Error = null;
                object result = null;
                try
                {
                    if (!Calls.TryGetValue(method, out var call))
                    {
                        Store.Error = "unknown call " + method;
                    }
                    else if (Store.Caller == null && call.GetCustomAttribute<OpenAttribute>() == null)
                    {
                        Store.Error = "not signed in";
                    }
                    else
                    {
                        result = call.Invoke(null, call.GetParameters().Select(p => args[p.Name]?.ToObject(p.ParameterType, Store.Json)
                            ?? (p.ParameterType.IsValueType ? Activator.CreateInstance(p.ParameterType) : null)).ToArray());
                    }
                }
                catch (TargetInvocationException ex)
                {
                    Store.Error = ex.InnerException.Message;
                }
                if (result != null)
                {
                    message.LockableDict.Add("Result", result);
                }
                else
                {
                    message.Error = new GenericMessage.GenericError { ID = 1, IsDisplayedToUser = true, UserMessage = Store.Error ?? method + " failed", IssueDT = DateTime.UtcNow };
                }
                return JsonConvert.SerializeObject(message, Store.Settings);
            }
        }
    }
}

// Stand-in for the app's back-end server: builds and starts the ASP.NET Core minimal API on a URL,
// in-process (tests) or from Program.Main (stubs/start). Endpoint groups are mapped in MapGroups.
using System;
using System.IO;
using System.Linq;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Hosting.Server;
using Microsoft.AspNetCore.Hosting.Server.Features;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

namespace Api
{
    public sealed class ApiServer : IAsyncDisposable
    {
        readonly WebApplication app;
        int stopped;

        ApiServer(WebApplication app, Store store, string url)
        {
            this.app = app;
            Store = store;
            Url = url;
        }

        /// <summary>The address the server really listens on, e.g. "http://127.0.0.1:41235" (no trailing slash).</summary>
        public string Url { get; }

        public Store Store { get; }

        /// <summary>
        /// Builds and starts the server. url may name port 0 ("http://127.0.0.1:0") for a free port; the
        /// bound address is in <see cref="Url"/>. dataFile defaults to data.json next to this assembly.
        /// </summary>
        public static ApiServer Start(string url = "http://localhost:5080", string dataFile = null)
        {
            var store = new Store(dataFile ?? DefaultDataFile());
            var assemblyDir = Path.GetDirectoryName(typeof(ApiServer).Assembly.Location) ?? AppContext.BaseDirectory;

            var builder = WebApplication.CreateBuilder(new WebApplicationOptions
            {
                ApplicationName = typeof(ApiServer).Assembly.GetName().Name,
                ContentRootPath = assemblyDir,
                Args = Array.Empty<string>(),
            });
            builder.WebHost.UseUrls(url);
            builder.Logging.ClearProviders();
            builder.Logging.AddSimpleConsole(o => o.SingleLine = true);
            builder.Logging.SetMinimumLevel(LogLevel.Warning);

            // The host must not take over Ctrl+C / SIGTERM of the process it runs in (a test runner,
            // or Program, which handles the signals itself).
            builder.Services.AddSingleton<IHostLifetime, PlainLifetime>();
            builder.Services.ConfigureHttpJsonOptions(o =>
            {
                o.SerializerOptions.PropertyNamingPolicy = JsonNamingPolicy.CamelCase;
                o.SerializerOptions.DictionaryKeyPolicy = null;
                o.SerializerOptions.Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping;
            });

            var app = builder.Build();
            Frame.Use(app, store);
            MapGroups(app, store);

            app.StartAsync().GetAwaiter().GetResult();

            var addresses = app.Services.GetRequiredService<IServer>().Features.Get<IServerAddressesFeature>()?.Addresses;
            var bound = addresses?.FirstOrDefault() ?? url;
            return new ApiServer(app, store, Presentable(bound));
        }

        /// <summary>
        /// THE place where endpoint groups are mapped: one static class per group, one file each.
        /// Later groups (ShopEndpoints.cs: /shop, /basket, /payments; VotingEndpoints.cs: /voting)
        /// add their line here.
        /// </summary>
        static void MapGroups(WebApplication app, Store store)
        {
            PageEndpoints.Map(app, store);          // "/", /pages/{name}, /images/{name} (no Api-Key needed)
            ConfigEndpoints.Map(app, store);        // /config/list
            ApplicationEndpoints.Map(app, store);   // /application/settings, /settings/countries, /menu, /home
            MemberEndpoints.Map(app, store);        // /registration/*, /sso/login, /members/*
            ContentEndpoints.Map(app, store);       // /news, /events, /organisations
            ShopEndpoints.Map(app, store);          // /shop, /basket, /payments, /billing/{paymentId} (no Api-Key needed)
            VotingEndpoints.Map(app, store);         // /voting (elections and referendums), /pages/manifesto/{candidateId}
        }

        static string DefaultDataFile()
        {
            var candidates = new[]
            {
                Path.GetDirectoryName(typeof(ApiServer).Assembly.Location),
                AppContext.BaseDirectory,
            };
            foreach (var dir in candidates.Where(d => !string.IsNullOrEmpty(d)))
            {
                var path = Path.Combine(dir, "data.json");
                if (File.Exists(path))
                    return path;
            }

            throw new FileNotFoundException("data.json was not found next to the Api assembly; pass its path.");
        }

        /// <summary>Wildcard hosts ("+", "*", "0.0.0.0", "[::]") are reported as localhost.</summary>
        static string Presentable(string address)
        {
            var uri = new Uri(address.Replace("://+", "://localhost").Replace("://*", "://localhost"));
            var host = uri.Host is "0.0.0.0" or "[::]" or "::" ? "localhost" : uri.Host;
            if (host.Contains(':') && !host.StartsWith("["))
                host = "[" + host + "]";
            return $"{uri.Scheme}://{host}:{uri.Port}";
        }

        public async Task StopAsync()
        {
            if (Interlocked.Exchange(ref stopped, 1) != 0)
                return;
            await app.StopAsync();
            await app.DisposeAsync();
        }

        public async ValueTask DisposeAsync() => await StopAsync();

        sealed class PlainLifetime : IHostLifetime
        {
            public Task WaitForStartAsync(CancellationToken cancellationToken) => Task.CompletedTask;

            public Task StopAsync(CancellationToken cancellationToken) => Task.CompletedTask;
        }
    }
}

// Stand-in for Xamarin.Essentials.Permissions: asks the phone's user and remembers grants in the phone's storage.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;
using Android.Runtime;

namespace Xamarin.Essentials
{
    public enum PermissionStatus
    {
        Unknown = 0,
        Denied = 1,
        Disabled = 2,
        Granted = 3,
        Restricted = 4
    }

    public static class Permissions
    {
        public static Task<PermissionStatus> CheckStatusAsync<TPermission>()
            where TPermission : BasePermission, new()
        {
            return new TPermission().CheckStatusAsync();
        }

        public static Task<PermissionStatus> RequestAsync<TPermission>()
            where TPermission : BasePermission, new()
        {
            return new TPermission().RequestAsync();
        }

        public abstract class BasePermission
        {
            public abstract Task<PermissionStatus> CheckStatusAsync();

            public abstract Task<PermissionStatus> RequestAsync();
        }

        /// <summary>A permission made of Android permissions; only runtime ones need the user's answer.</summary>
        public class BasePlatformPermission : BasePermission
        {
            public virtual (string androidPermission, bool isRuntime)[] RequiredPermissions =>
                Array.Empty<(string androidPermission, bool isRuntime)>();

            IEnumerable<string> RuntimePermissions =>
                (RequiredPermissions ?? Array.Empty<(string androidPermission, bool isRuntime)>())
                    .Where(p => p.isRuntime)
                    .Select(p => p.androidPermission)
                    .Distinct();

            public override Task<PermissionStatus> CheckStatusAsync()
            {
                var granted = PermissionStore.Granted();
                // Grants come from permissions.json instead of Android, and permissions not marked
                // runtime are never checked; Xamarin.Essentials checks each one against the app's
                // manifest.
                var status = RuntimePermissions.All(granted.Contains) ? PermissionStatus.Granted : PermissionStatus.Denied;
                return Task.FromResult(status);
            }

            // The user's answer may take a while (the phone shows a dialog), so it is awaited off the caller's thread.
            public override Task<PermissionStatus> RequestAsync()
            {
                // Runs on a pool thread with no main-thread check, and an unset AnswerPermission
                // counts as a denial; Xamarin.Essentials asks Android, which shows its own dialog.
                return Task.Run(() =>
                {
                    var allGranted = true;
                    foreach (var permission in RuntimePermissions)
                    {
                        if (PermissionStore.Granted().Contains(permission))
                            continue;
                        var answer = Phone.AnswerPermission?.Invoke(permission) ?? false;
                        Phone.Report($"permission {permission} {(answer ? "granted" : "denied")}");
                        if (answer)
                            PermissionStore.Grant(permission);
                        else
                            allGranted = false;
                    }
                    return allGranted ? PermissionStatus.Granted : PermissionStatus.Denied;
                });
            }
        }
    }

    /// <summary>The permissions the phone's user granted to the app, kept in permissions.json.</summary>
    static class PermissionStore
    {
        static readonly object gate = new object();

        static string FilePath => Path.Combine(Phone.DataDirectory, "permissions.json");

        public static HashSet<string> Granted()
        {
            lock (gate)
            {
                var path = FilePath;
                if (!File.Exists(path))
                    return new HashSet<string>();
                try
                {
                    return new HashSet<string>(JsonSerializer.Deserialize<List<string>>(File.ReadAllText(path)) ?? new List<string>());
                }
                catch (JsonException)
                {
                    return new HashSet<string>();
                }
            }
        }

        public static void Grant(string permission)
        {
            lock (gate)
            {
                var granted = Granted();
                if (!granted.Add(permission))
                    return;
                var path = FilePath;
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                File.WriteAllText(path, JsonSerializer.Serialize(granted.OrderBy(p => p, StringComparer.Ordinal).ToList()));
            }
        }
    }
}

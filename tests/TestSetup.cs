/*
 * Runs before any test: it points the XDG data folder at a new, empty temp folder and puts a
 * signed-in user on the shared cache, while the helpers make unique folders and files. Tests run
 * one at a time, since they all share this state.
 */
using System;
using System.IO;
using System.Runtime.CompilerServices;
using Client.EntityModels.Login;
using Client.Service.StaticService;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Client.Tests
{
    internal static class TestSetup
    {
        /// <summary>
        /// The local records go to a fresh folder, and a user is signed in as the start does.
        /// </summary>
        [ModuleInitializer]
        internal static void Init()
        {
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", NewDir());
            CacheService.Current.User = new UserModel { UserName = "tester" };
        }

        internal static string NewDir()
        {
            // The "N" format drops the hyphens, and the GUID makes each folder distinct.
            var dir = Path.Combine(Path.GetTempPath(), "client-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        internal static string NewFile(string dir, string name)
        {
            var path = Path.Combine(dir, name);
            // A name such as "a/b.txt" gets its parent folder made first.
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, name);
            return path;
        }
    }
}

/*
 * Captures the console into a string before one shared load of the plugin, so tests can read what
 * it logs. The log as it stands when Load returns is kept apart, then the constructor waits for
 * the patching message; LogOf slices out what one action adds.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using HarmonyLib;
using ModShowThemeList;
using Xunit;

namespace ModShowThemeList.Tests
{
    /// <summary>
    /// Loads the plugin once, as BepInEx does, and keeps everything it logs; Harmony's patches are
    /// process-wide, so every test shares this load and the tests run one at a time.
    /// </summary>
    public class PluginFixture
    {
        readonly StringWriter output = new StringWriter();
        readonly TextWriter writer;

        public PluginFixture()
        {
            writer = TextWriter.Synchronized(output);
            Console.SetOut(writer);
            new Plugin().Load();
            LoggedAtOnce = Log;
            Stopwatch waited = Stopwatch.StartNew();
            // On timeout the constructor returns anyway, and the Harmony checks in LoadTests fail
            // instead of hanging.
            while (!Log.Contains("Harmony patching complete.") && waited.Elapsed < TimeSpan.FromSeconds(10))
            {
                Thread.Sleep(50);
            }
        }

        public string LoggedAtOnce { get; }

        public string Log
        {
            get
            {
                // The synchronized wrapper's methods lock on the wrapper itself, so locking writer
                // keeps this read from overlapping a write.
                lock (writer)
                {
                    return output.ToString();
                }
            }
        }

        /// <summary>
        /// The text after the earlier length is what the action, and anything logged meanwhile,
        /// wrote.
        /// </summary>
        public string LogOf(Action action)
        {
            int start = Log.Length;
            action();
            return Log.Substring(start);
        }
    }

    /// <summary>
    /// xUnit builds one PluginFixture for the whole collection and runs its test classes one after
    /// another, never in parallel.
    /// </summary>
    [CollectionDefinition("Plugin")]
    public class PluginCollection : ICollectionFixture<PluginFixture>
    {
    }

    [Collection("Plugin")]
    public class LoadTests
    {
        readonly PluginFixture fixture;

        public LoadTests(PluginFixture fixture)
        {
            this.fixture = fixture;
        }

        [Fact]
        public void LoadLogsAtOnceThenPatchesOnOpen()
        {
            Assert.Contains("[Info   :Mod Show Theme List plugin] Plugin ModShowThemeList is loaded!", fixture.LoggedAtOnce);
            Assert.DoesNotContain("Harmony patching complete.", fixture.LoggedAtOnce);
            Assert.True(Harmony.HasAnyPatches(MyPluginInfo.PLUGIN_GUID));
            Assert.Contains("Harmony patching complete.", fixture.Log);
        }
    }
}

/*
 * Shared test setup: tests run one at a time, and a reflection helper fills fields.
 */
using System;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

static class TestSetup
{
	[ModuleInitializer]
	internal static void Init()
	{
		// A module initializer runs before any test, so each test run writes prefs to its own new
		// temp file.
		Environment.SetEnvironmentVariable("PLAYERPREFS_PATH", Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".json"));
	}

	// Fills a serialized field, as the Resources loader would.
	public static void Set(object target, string field, object value)
	{
		target.GetType().GetField(field, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance).SetValue(target, value);
	}
}

using System;
using System.IO;
using System.Reflection;
using Xunit;

// The game's classes keep static state.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace cast_a_net
{
	/// <summary>
	/// Runs each test from the build output, where data\ is, with the default keys and no saved
	/// key config or user map, and reaches GAME's private state.
	/// </summary>
	public abstract class GameTest : IDisposable
	{
		const BindingFlags Statics = BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Static;

		protected GameTest()
		{
			Environment.CurrentDirectory = AppDomain.CurrentDomain.BaseDirectory;
			Dispose();
			GAME.kcキーコンフィグ.init();
		}

		public void Dispose()
		{
			File.Delete(Path.Combine("data", "KeyConfig.csv"));
			File.Delete(Path.Combine("data", "UserMap.csv"));
		}

		protected static T Get<T>(string name)
		{
			return (T)typeof(GAME).GetField(name, Statics).GetValue(null);
		}

		protected static void Set(string name, object value)
		{
			typeof(GAME).GetField(name, Statics).SetValue(null, value);
		}

		protected static object Call(string name)
		{
			return typeof(GAME).GetMethod(name, Statics).Invoke(null, null);
		}

		// Holds these keys for the next frame, as ActMain reads them: a new press is also an edge.
		protected static void Keys(int keys)
		{
			Set("iエッジ入力", keys & ~Get<int>("i入力"));
			Set("i入力", keys);
		}
	}
}

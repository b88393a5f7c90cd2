using System;
using System.Linq;
using GameHost;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// the engine stand-in keeps its state in statics
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Assets.Tests
{
	/// <summary>
	/// starts each test on a clean engine with the host's scenes, and fails it when a script threw
	/// </summary>
	public abstract class EngineTest : IDisposable
	{
		protected EngineTest()
		{
			EngineLoop.Reset();
			Scenes.Register();
		}

		public void Dispose()
		{
			Exception[] errors = EngineLoop.Errors.ToArray();
			EngineLoop.Reset();
			Assert.Empty(errors);
		}

		protected static void Load(string scene)
		{
			SceneManager.LoadScene(scene);
			EngineLoop.Frame(Program.FrameTime);
			Assert.Equal(scene, SceneManager.ActiveSceneName);
		}

		/// <summary>
		/// runs host commands, one a line
		/// </summary>
		protected static void Run(params string[] commands)
		{
			foreach(string command in commands)
				Program.Execute(command);
		}

		protected static T Find<T>() where T : Component
			=> EngineLoop.Objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<T>()).First(c => c != null);

		protected static GameObject Named(string name)
			=> EngineLoop.Objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
	}
}

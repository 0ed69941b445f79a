// Plain stand-in for the BepInEx loader, a host that can't be had here: only what the plugin uses.
using System;
using System.Reflection;
using BepInEx.Logging;
using UnityEngine;

namespace BepInEx
{
	[AttributeUsage(AttributeTargets.Class)]
	public class BepInPlugin : Attribute
	{
		public BepInPlugin(string guid, string name, string version)
		{
			Name = name;
		}

		public string Name { get; }
	}

	public class PluginInfo
	{
		public string Location;
	}

	public class BaseUnityPlugin : MonoBehaviour
	{
		protected BaseUnityPlugin()
		{
			// The loader names the plugin's own dll, beside which its files lie.
			Info = new PluginInfo { Location = GetType().Assembly.Location };
			Logger = new ManualLogSource(GetType().GetCustomAttribute<BepInPlugin>().Name);
		}

		public PluginInfo Info { get; }

		protected ManualLogSource Logger { get; }
	}
}

namespace BepInEx.Logging
{
	public class ManualLogSource
	{
		private readonly string sourceName;

		public ManualLogSource(string sourceName)
		{
			this.sourceName = sourceName;
		}

		public void LogInfo(object data) => Console.WriteLine(sourceName + ": " + data);
	}
}

namespace BepInEx.Configuration
{
	public class ConfigFile
	{
	}
}

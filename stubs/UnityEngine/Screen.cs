// Part of the engine stand-in: Screen, QualitySettings, SystemInfo and Cursor (values held, no display).
using System;
using System.IO;

namespace UnityEngine
{
	public partial struct Resolution
	{
		public int width { get; set; }
		public int height { get; set; }
		public int refreshRate { get; set; }

		public override string ToString() { return width + " x " + height + " @ " + refreshRate + "Hz"; }
	}

	public enum FullScreenMode
	{
		ExclusiveFullScreen = 0,
		FullScreenWindow = 1,
		MaximizedWindow = 2,
		Windowed = 3
	}

	public static partial class Screen
	{
		/// <summary>
		/// The size starts at 1920 x 1080 whatever the display, and dpi, refresh rate and the
		/// resolutions list are fixed; Unity reads these from the real screen.
		/// </summary>
		private static int s_width = 1920;
		private static int s_height = 1080;

		public static int width { get { return s_width; } }
		public static int height { get { return s_height; } }
		public static bool fullScreen { get; set; } = true;
		public static float dpi { get { return 96f; } }

		public static Resolution currentResolution
		{
			get { return new Resolution { width = s_width, height = s_height, refreshRate = 60 }; }
		}

		public static Resolution[] resolutions
		{
			get
			{
				int[,] sizes = { { 1280, 720 }, { 1366, 768 }, { 1600, 900 }, { 1920, 1080 } };
				Resolution[] list = new Resolution[sizes.GetLength(0)];
				for (int i = 0; i < list.Length; i++)
					list[i] = new Resolution { width = sizes[i, 0], height = sizes[i, 1], refreshRate = 60 };
				return list;
			}
		}

		public static void SetResolution(int width, int height, bool fullscreen)
		{
			s_width = width;
			s_height = height;
			fullScreen = fullscreen;
		}

		public static void SetResolution(int width, int height, bool fullscreen, int preferredRefreshRate)
		{
			// preferredRefreshRate is ignored here, unlike Unity.
			SetResolution(width, height, fullscreen);
		}
	}

	public enum AnisotropicFiltering
	{
		Disable = 0,
		Enable = 1,
		ForceEnable = 2
	}

	public static partial class QualitySettings
	{
		public static int antiAliasing { get; set; }
		public static int vSyncCount { get; set; } = 1;
		public static AnisotropicFiltering anisotropicFiltering { get; set; } = AnisotropicFiltering.Enable;
	}

	public static partial class SystemInfo
	{
		public static string operatingSystem { get { return Environment.OSVersion.VersionString; } }

		public static string processorType
		{
			get
			{
				try
				{
					if (File.Exists("/proc/cpuinfo"))
						foreach (string line in File.ReadAllLines("/proc/cpuinfo"))
							if (line.StartsWith("model name"))
								return line.Substring(line.IndexOf(':') + 1).Trim();
				}
				catch (Exception) { }
				return System.Runtime.InteropServices.RuntimeInformation.ProcessArchitecture.ToString();
			}
		}

		public static int processorCount { get { return Environment.ProcessorCount; } }

		public static int systemMemorySize
		{
			get { return (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024)); }
		}

		public static string graphicsDeviceName { get { return "None"; } }
		public static int graphicsMemorySize { get { return 0; } }
		public static int graphicsShaderLevel { get { return 0; } }
		public static int maxTextureSize { get { return 16384; } }
		/// <summary>
		/// This is the machine name, not the hardware-derived identifier Unity returns.
		/// </summary>
		public static string deviceUniqueIdentifier { get { return Environment.MachineName; } }
	}

	public static partial class Cursor
	{
		public static bool visible { get; set; } = true;
	}
}

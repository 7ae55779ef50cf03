// Stand-in for UnityEngine.SystemInfo: this machine's facts, reported as a handheld device.
using System;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;

namespace UnityEngine
{
	public static class SystemInfo
	{
		public static DeviceType deviceType { get { return DeviceType.Handheld; } }
		public static string deviceModel { get { return "Linux " + RuntimeInformation.OSArchitecture; } }
		public static string deviceName { get { return Environment.MachineName; } }
		public static string operatingSystem { get { return RuntimeInformation.OSDescription; } }
		public static int processorCount { get { return Environment.ProcessorCount; } }
		public static int systemMemorySize { get { return (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes >> 20); } }
		public static int graphicsMemorySize { get { return 0; } }

		public static string processorType { get { return CpuInfo("model name") ?? RuntimeInformation.ProcessArchitecture.ToString(); } }

		// In MHz, 0 where the machine does not tell.
		public static int processorFrequency
		{
			get
			{
				double mhz;
				return double.TryParse(CpuInfo("cpu MHz"), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out mhz) ? (int)mhz : 0;
			}
		}

		// The value of the first /proc/cpuinfo line with this key, or null.
		static string CpuInfo(string key)
		{
			if (!File.Exists("/proc/cpuinfo")) return null;
			string line = File.ReadLines("/proc/cpuinfo").FirstOrDefault(l => l.StartsWith(key));
			return line == null ? null : line.Substring(line.IndexOf(':') + 1).Trim();
		}
	}
}

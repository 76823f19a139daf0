// Stand-in for the Unity engine: UnityEngine.SystemInfo, read from the machine (the identifier is settable for hosts and tests).
using System;
using System.IO;

namespace UnityEngine
{
	public static class SystemInfo
	{
		static string s_id;

		public static string deviceModel
		{
			get
			{
				const string product = "/sys/class/dmi/id/product_name";
				string model = File.Exists(product) ? File.ReadAllText(product).Trim() : "";
				return model.Length > 0 ? model : Environment.MachineName;
			}
		}

		// A hash of the machine id, or "n/a" (the engine's unsupported identifier) where there is none.
		public static string deviceUniqueIdentifier
		{
			get
			{
				if (s_id == null)
				{
					s_id = "n/a";
					foreach (string file in new[] { "/etc/machine-id", "/var/lib/dbus/machine-id" })
						if (File.Exists(file) && File.ReadAllText(file).Trim().Length > 0)
						{
							byte[] hash = System.Security.Cryptography.SHA1.HashData(System.Text.Encoding.UTF8.GetBytes(File.ReadAllText(file).Trim()));
							s_id = BitConverter.ToString(hash).Replace("-", "").ToLowerInvariant();
							break;
						}
				}
				return s_id;
			}
			set { s_id = value; }
		}

		static void ResetStatics()
		{
			s_id = null;
		}
	}
}

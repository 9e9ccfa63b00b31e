// Stand-in for Unity's SystemInfo (engine stand-in): a device id fixed for this machine.
using System;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
	public static class SystemInfo
	{
		private static string deviceId;

		public static string deviceUniqueIdentifier
		{
			get
			{
				if (deviceId == null)
				{
					byte[] hash = MD5.HashData(Encoding.UTF8.GetBytes("device:" + Environment.MachineName));
					deviceId = Convert.ToHexString(hash).ToLowerInvariant();
				}
				return deviceId;
			}
		}
	}
}

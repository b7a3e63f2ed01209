/*
 * Gives the device's unique identifier through a shared, lazily made instance.
 */
using UnityEngine;

namespace Creatures
{
	public class AccountInfo : GSingleton< AccountInfo>
	{
		public string GetDeviceUniqueId()
		{
			return SystemInfo.deviceUniqueIdentifier;
		}
	}
}

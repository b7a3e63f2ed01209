/*
 * Each field reads its reminder id from PlayerPrefs when the instance is made, so a new instance
 * sees ids stored by SetInt. Save writes the fields back, and -1 marks an empty slot.
 */
using UnityEngine;

namespace Creatures
{
	public class UserSaveGameData : GSingleton< UserSaveGameData>
	{
		// -1: no reminder of that kind is pending.
		public int localPushId24h = PlayerPrefs.GetInt( "localPushId24h", -1 );
		public int localPushId7Day = PlayerPrefs.GetInt( "localPushId7Day", -1 );
		public int localPushIdAP = PlayerPrefs.GetInt( "localPushIdAP", -1 );
		public int localPushIdBP = PlayerPrefs.GetInt( "localPushIdBP", -1 );
		public int localPushIdFreeGemGacha = PlayerPrefs.GetInt( "localPushIdFreeGemGacha", -1 );
		public int localPushIdFreeCpGacha = PlayerPrefs.GetInt( "localPushIdFreeCpGacha", -1 );

		/// <summary>
		/// Sets all six keys first, then calls PlayerPrefs.Save once, which writes the whole store
		/// to its file.
		/// </summary>
		public void Save()
		{
			PlayerPrefs.SetInt( "localPushId24h", localPushId24h );
			PlayerPrefs.SetInt( "localPushId7Day", localPushId7Day );
			PlayerPrefs.SetInt( "localPushIdAP", localPushIdAP );
			PlayerPrefs.SetInt( "localPushIdBP", localPushIdBP );
			PlayerPrefs.SetInt( "localPushIdFreeGemGacha", localPushIdFreeGemGacha );
			PlayerPrefs.SetInt( "localPushIdFreeCpGacha", localPushIdFreeCpGacha );
			PlayerPrefs.Save();
		}
	}
}

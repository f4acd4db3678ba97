/*
 * Keeps the player's energy, gold and diamond counts and the daily video reward counters in
 * PlayerPrefs, behind a lazily created singleton that survives scene loads. The first read of
 * inter creates the object and calls Init, which loads the saved values and then either resets or
 * restores the daily counters depending on TimeManger.isNewDay. Each currency setter clamps its
 * value and saves when it changes. Update refills energy by one for every getEnergyTime seconds
 * elapsed, up to maxEnergy.
 */
using UnityEngine;

public class PlayerDataManger : MonoBehaviour
{
		private static PlayerDataManger _inter;

		private int _energy;
		private int _gold;
		private int _diamond;

		public const int maxEnergy = 5;
		public const int getEnergyTime = 1800;
		PuzzlePopProps puzzlePopProps;
		PlayerNewDayData _playerNewDayData = new PlayerNewDayData ();

		public static PlayerDataManger inter {
				get {
						if (_inter == null) {
								GameObject playerDataMangerObj = new GameObject ();
								// Init is called here rather than in Awake, so it runs only for
								// the instance made by this getter.
								_inter = playerDataMangerObj.AddComponent<PlayerDataManger> ();
								_inter.Init ();

								Object.DontDestroyOnLoad (playerDataMangerObj);
						}
						return _inter;
				}
		}

		public PlayerNewDayData playerNewDayData {
				get {
						return _playerNewDayData;
				}
		}

		public bool canGetVideoReward {
				get {
						// Video rewards stop once the three daily counters sum to 10, whatever
						// kinds they came from.
						if (playerNewDayData.getTotal >= 10) {
								return false;
						}
						return true;
				}
		}

		public int energy {
				get {
						return _energy;
				}
				set {
						// Raising energy, or lowering it from full, restarts the refill timer.
						// Lowering it while already below full leaves the timer running, so refill
						// progress is kept.
						if (value > _energy) {
								TimeManger.SaveGetEnergyTime ();
						} else {
								if (_energy == maxEnergy) {
										TimeManger.SaveGetEnergyTime ();
								}
						}

						// changed compares against the raw value, so a write that is clamped back
						// to the stored value still saves; for example, setting 7 while at 5 saves
						// 5 again.
						bool changed = value != _energy;
						if (value >= 0) {
								_energy = value;
						} else {
								_energy = 0;
						}

						if (_energy > maxEnergy) {
								_energy = maxEnergy;
						}
						if (changed) {
								Save ();
						}
				}
		}

		public bool isFullEnergy {
				get {
						if (energy >= maxEnergy) {
								return true;
						} else {
								return false;
						}
				}
		}

		public int gold {
				get {
						return _gold;
				}
				set {
						bool changed = value != _gold;
						if (value >= 0) {
								_gold = value;
						} else {
								_gold = 0;
						}
						if (changed) {
								Save ();
						}
				}
		}

		public int diamond {
				get {
						return _diamond;
				}
				set {
						bool changed = value != _diamond;
						if (value >= 0) {
								_diamond = value;
						} else {
								_diamond = 0;
						}
						if (changed) {
								Save ();
						}

				}
		}

		public void Init ()
		{
				puzzlePopProps = Resources.Load ("PuzzlePopPropsSetting", typeof(PuzzlePopProps)) as PuzzlePopProps;
				Load ();
				puzzlePopProps.Load ();

				// On a new day the video counters are zeroed both in memory and in PlayerPrefs;
				// otherwise they are read back from PlayerPrefs.
				if (TimeManger.isNewDay) {
						playerNewDayData.videoGetDiamond = 0;
						playerNewDayData.videoGetEnergy = 0;
						playerNewDayData.videoGetMoves = 0;

						PlayerPrefs.SetInt ("Player_VideoGetDiamond", 0);
						PlayerPrefs.SetInt ("Player_VideoGetEnerg", 0);
						PlayerPrefs.SetInt ("Player_VideoGetMoves", 0);
				} else {
						playerNewDayData.videoGetDiamond = PlayerPrefs.GetInt ("Player_VideoGetDiamond");
						playerNewDayData.videoGetEnergy = PlayerPrefs.GetInt ("Player_VideoGetEnerg");
						playerNewDayData.videoGetMoves = PlayerPrefs.GetInt ("Player_VideoGetMoves");
				}
		}

		public void Load ()
		{
				_energy = PlayerPrefs.GetInt ("PlayerEnergy");
				_gold = PlayerPrefs.GetInt ("PlayerGold");
				_diamond = PlayerPrefs.GetInt ("PlayerDiamond");
		}

		public void Save ()
		{
				PlayerPrefs.SetInt ("PlayerEnergy", _energy);
				PlayerPrefs.SetInt ("PlayerGold", _gold);
				PlayerPrefs.SetInt ("PlayerDiamond", _diamond);

				PlayerPrefs.SetInt ("Player_VideoGetDiamond", playerNewDayData.videoGetDiamond);
				PlayerPrefs.SetInt ("Player_VideoGetEnerg", playerNewDayData.videoGetEnergy);
				PlayerPrefs.SetInt ("Player_VideoGetMoves", playerNewDayData.videoGetMoves);
		}

		// Update is called once per frame
		void Update ()
		{
				int energyTimeSpace = TimeManger.inter.getLastEnergyTimeSpace;
				// For example, at energy 2 with 4000 seconds elapsed, 4000 / 1800 adds 2 for a
				// total of 4. The timer is saved with the remainder of 400, so partial progress
				// carries over.
				if (inter.energy < maxEnergy && energyTimeSpace > getEnergyTime) {
						_energy += energyTimeSpace / getEnergyTime;
						_energy = _energy > maxEnergy ? maxEnergy : _energy;
						TimeManger.SaveGetEnergyTime (energyTimeSpace % getEnergyTime);
						Save ();
				}
		}

		public class PlayerNewDayData
		{
				//play 获得DIamond的次数
				public int videoGetDiamond;
				//play 获得Energy的次数
				public int videoGetEnergy;
				//play 获得Moves的次数
				public int videoGetMoves;
				/// <summary>
				/// The daily video reward cap in canGetVideoReward is checked against this sum.
				/// </summary>
				public int getTotal {
						get {
								return videoGetDiamond + videoGetEnergy + videoGetMoves;
						}
				}
		}
}

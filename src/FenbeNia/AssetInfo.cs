/*
 * Represents an amount of gold or cash and checks it against the player's balance. The amount is
 * stored as a string and parsed each time it is read as an int. CheckAsset subtracts the amount
 * from the matching entry of PDataBase.asset. On a shortfall it shows a one-button popup, logs a
 * warning and returns an error code. Otherwise it may deduct the amount. CheckAssetPu only tests
 * the balance and, if it suffices, opens a two-button popup without deducting anything.
 */
using UnityEngine;

namespace FenbeNia {
	[System.Serializable]
	public class AssetInfo {
		#region - Members -

		/// <summary>
		/// Stays null after the parameterless constructor, and int.Parse throws on null, so set
		/// Value before reading it.
		/// </summary>
		private string value;

		#endregion

		#region - Methods -

		public AssetInfo () { }

		public AssetInfo (Type type, int value) {
			this.type = type;
			Value = value;
		}

		/// <summary>
		/// The int is cast to Type without a range check, and value defaults to 0.
		/// </summary>
		public AssetInfo (int type, int value = 0) {
			this.type = (Type)type;
			Value = value;
		}

		public virtual Type type { get; private set; }

		public virtual int Value {
			get { return int.Parse (value); }
			set { this.value = value.ToString (); }
		}

		/// <summary>
		/// Behaves like Value, but every assignment also saves the PDataBase data through
		/// StorageManager.
		/// </summary>
		public virtual int Value4Save {
			get { return int.Parse (value); }
			set {
				this.value = value.ToString ();
				PrinoToSingletonGameObject<StorageManager>.Instance.Save (StorageManager.SaveData.PDataBase);
			}
		}

		public virtual string ValueToString {
			// The "n0" format adds group separators and no decimals, e.g. 12500 becomes "12,500"
			// under a culture that uses commas.
			get { return Value.ToString ("n0"); }
		}

		public enum Type {
			gold,
			cash
		}

		#region *---------- Static Methods ----------*

		public static Constants.ErrorCode CheckAsset (AssetInfo targetAi, bool isSetAsset = false, Del failureDel = null) {
			return CheckAsset (PDataBase.asset, targetAi, isSetAsset, failureDel);
		}

		private static Constants.ErrorCode CheckAsset (AssetInfo[] playerAi, AssetInfo targetAi, bool isSetAsset = false, Del failureDel = null, Del successDel = null) {
			// Balance minus cost. For example, 1000 gold against a cost of 1400 gives -400, so the
			// method returns E_NoGold and leaves the balance untouched.
			int result = playerAi [(int)targetAi.type].Value - targetAi.Value;

			switch (targetAi.type) {
			case Type.gold:
				if (result < 0) {
					string text71 = string.Format (Localization.Get("text71"), Constants.AssetKorString [(int)targetAi.type]);

					PrinoToSingletonGameObject<UIFramework>.Instance.OpenPopup (text71, UIFramework.ButtonType.one, failureDel);
					Debug.LogWarning (Constants.fwLog + Constants.AssetKorString [(int)targetAi.type] + " 부족.");

					return Constants.ErrorCode.E_NoGold;
				}
				break;
			case Type.cash:
				if (result < 0) {
					string text71 = string.Format (Localization.Get("text71"), Constants.AssetKorString [(int)targetAi.type]);

					PrinoToSingletonGameObject<UIFramework>.Instance.OpenPopup (text71, UIFramework.ButtonType.one, failureDel);
					Debug.LogWarning (Constants.fwLog + Constants.AssetKorString [(int)targetAi.type] + " 부족.");

					return Constants.ErrorCode.E_NoCash;
				}
				break;
			}

			// The deduction uses Value rather than Value4Save, so nothing is saved here; callers
			// such as PData.Upgrade save afterwards.
			if (isSetAsset) {
				playerAi [(int)targetAi.type].Value = result;
			}

			return Constants.ErrorCode.S_OK;
		}

		public static void CheckAssetPu (AssetInfo ai, string popupText, Del successDel, Del failureDel, object successObj) {
			// Passes isSetAsset as false, so no deduction happens here.
			Constants.ErrorCode ec = CheckAsset (ai, false, failureDel);

			if (ec == Constants.ErrorCode.S_OK) {
				PrinoToSingletonGameObject<UIFramework>.Instance.OpenPopup (popupText, UIFramework.ButtonType.two, successDel, successObj);
			}
		}

		#endregion

		#endregion
	}
}

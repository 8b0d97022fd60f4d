using UnityEngine;
using System;

/// <summary>
/// The user and app ids sent to the coupon and time-event servers. The user id is the persistent
/// id the offerwalls use; string.Empty means not known yet.
/// </summary>
public class CouponID : SA.Common.Pattern.Singleton<CouponID>
{
	public string UserID = string.Empty;
	public string packageName = string.Empty;

	void Awake()
	{
		packageName = Application.identifier;
		getUserID(null);
	}

	/// <summary>
	/// Sets UserID and then calls callback (when given).
	/// </summary>
	public void getUserID(Action callback)
	{
		UserID = BecomeOfferwallAds.getUserId();
		if (callback != null)
		{
			callback();
		}
	}
}

/*
 * Holds a coupon's reward list, built either from an array or from the check response's data list.
 * Each entry's compIdx, compCnt and compDesc are copied into a Reward whose properties cannot be
 * changed from outside it.
 */
using UnityEngine;

public class CouponServerData {
    public Reward[] data;

    public CouponServerData(Reward[] _data)
    {
        this.data = _data;
    }

    public CouponServerData(BecomeSDK.JSONObject json)
    {
        // A missing or non-list data field leaves data null, which useCoupon reports as a failure
        // without calling the server.
        if (json["data"].list == null)
        {
            Debug.Log("CouponServerData json [data].list is null");
            this.data = null;
            return;
        }

        var rewards = json["data"].list;
        data = new Reward[rewards.Count];
        for (int i = 0; i < rewards.Count; i++)
        {
            data[i] = new Reward(rewards[i]);
        }
    }
    
    /// <summary>
    /// 보상
    /// </summary>
    public class Reward{
        public Reward(int _compIdx, int _compCnt, string _compDes){
            compIdx = _compIdx;
            compCnt = _compCnt;
            compDesc = _compDes;
        }

		public Reward(BecomeSDK.JSONObject json)
		{
            this.compIdx = (int)json["compIdx"].n;
            this.compCnt = (int)json["compCnt"].n;
            this.compDesc = json["compDesc"].str;
		}

        public int compIdx { get; private set; }
        public int compCnt { get; private set; }
        public string compDesc { get; private set; }
    }
}

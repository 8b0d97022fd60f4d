/*
 * Sample listener that subscribes to the coupon manager's reward and failure callbacks while
 * enabled. It starts a coupon check only when the device has a network connection and a user ID.
 * Each received reward becomes log lines that stand in for gold and item grants.
 */
using UnityEngine;

/// <summary>
/// 리워드 획득 과 실패 처리를 하는 샘플
/// </summary>
public class RewardSample : MonoBehaviour
{
    private void OnEnable()
    {
        CouponManager.Instance.OnReward += getReward;
        CouponManager.Instance.OnFailed += OnFailed;
    }
    private void OnDisable()
    {
        // Unsubscribes only when Instance returns an object, so disabling does not dereference
        // null.
        if (CouponManager.Instance != null)
        {
            CouponManager.Instance.OnReward -= getReward;

            CouponManager.Instance.OnFailed -= OnFailed;
        }
    }
    /// <summary>
    /// 쿠폰을 체크
    /// </summary>
    /// <param name="code"></param>
    public void checkCoupon(string code)
    {
		if (Application.internetReachability != NetworkReachability.NotReachable)
		{
			// With no user ID yet, only a message is logged and no check starts, unlike
			// CouponCheck itself, which would fetch the ID first.
			if (CouponID.Instance.UserID == string.Empty)
			{
				Debug.Log("통신이 실패 하였습니다. 잠시 후 다시 시도해 주세요.");
			}
			else
			{
	            CouponManager.Instance.CouponCheck(code);
			}
		}
		else
		{
			Debug.Log("네트워크 환경이 원활하지 않습니다.");
		}
    }

    private void getReward(CouponServerData.Reward[] rewards)
    {
        for (int i = 0; i < rewards.Length; i++)
        {
            this.getReward( rewards[i]);
        }
        closePopup();
    }
    private void getReward(CouponServerData.Reward reward)
    {
        int compIdx = reward.compIdx;
        //획득 아이템 ID
        string itemID = string.Empty;
        //획득량
        int gCnt = 0;
        // Index 0 grants gold equal to compCnt. Index 1 grants a fixed item plus a fixed 2000 gold
        // and ignores compCnt. Any other index grants nothing.
        switch (compIdx)
        {
            //엽전 획득
            case 0:
                gCnt = reward.compCnt;//엽전 획득량
                getGold(gCnt);
                Debug.Log(string.Format("{0} 엽전을 획득했습니다.", gCnt));
                break;
            //아이템
            case 1:
                itemID = "100024";//에메랄드
                gCnt = 2000;
                getItem(itemID);
                getGold(gCnt);
                Debug.Log(string.Format("축하합니다!\n보상이 지급되었습니다.\ngold : {0} item : {1}", gCnt, itemID));
                break;
        }
    }
    private void OnFailed(string code, string des)
    {
        // For example, desc 통신 중 오류가 발생했습니다. with code ConnectionError becomes that text, a
        // newline, then (ConnectionError).
        string failedMsg = string.Format("{0}\n({1})", des, code);
        Debug.Log(failedMsg);
        closePopup();
    }
    private void getGold(int gold){
        Debug.Log("골드 지급 : " + gold);
    }
    private void getItem(string itemID){
        Debug.Log("아이템 지급 : " + itemID);
    }

    private void closePopup()
    {
        Debug.Log("close");
    }
}

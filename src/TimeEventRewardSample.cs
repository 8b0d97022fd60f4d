using UnityEngine;
using System;
using SA.Common.Pattern;

/// <summary>
/// 시간 이벤트
/// </summary>
public class TimeEventRewardSample : MonoBehaviour
{
    /// <summary>
    /// 콜백 등록
    /// </summary>
    private void OnEnable()
    {
        // 데이터 서버 타이머 이벤트 콜백 등록
        Singleton<TimeEventManager>.Instance.OnHasEvent += OnHasTimeEvent;
    }

    /// <summary>
    /// 콜백 삭제
    /// </summary>
    private void OnDisable()
    {
        // This is skipped when Instance returns null, so disabling never dereferences a missing
        // manager.
        if (Singleton<TimeEventManager>.Instance != null)
        {
            // 데이터 서버 타이머 이벤트 콜백 삭제
            Singleton<TimeEventManager>.Instance.OnHasEvent -= OnHasTimeEvent;
        }
    }

    /// <summary>
    /// 타이머 이벤트 요청
    /// </summary>
    /// <param name="eventData">Event data.</param>
    private void OnHasTimeEvent(DataServerEvent eventData)
    {
        // TimeEvent 명칭
        string eventName = eventData.evtName;

        // Each reward is granted on its own, and an empty compList grants nothing.
        for (int i = 0; i < eventData.compList.Length; i++)
        {
            
            TimeEventReward(eventData.compList[i], eventName);
        }

    }

    /// <summary>
    /// 타임 이벤트 :  보상 지급
    /// </summary>
    /// <param name="reward">reward information.</param>
    /// <param name="eventName">TimeEvent  Name.</param>
    private void TimeEventReward(DataServerEvent.Reward reward,string eventName)
    {
        //월드 쿠폰 번호
        int rewardIdx = reward.compIdx;
        //보상
        int rewardCnt = reward.compCnt;
        //보상 설명
        string rewardDesc= reward.compDesc;
       
        string itemID = string.Empty;
        

        // rewardIdx
        // 0 : 골드 재화
        // 나머지 : 아이템
        int gold = 0;

        // compIdx 0 means gold, with compCnt as the amount; for example, compIdx 0 and compCnt 500
        // grant 500 gold. Any other index is an item looked up by getItemID.
        if (rewardIdx == 0)
        {
            // 골드 재화
            gold = reward.compCnt;
            getGold (gold);
            
        } else {
        
            // 아이템
            itemID = getItemID (rewardIdx);
            // An empty ID means the index has no item mapping. It is logged and nothing is
            // granted.
            if (itemID != string.Empty) {
                getItem (itemID);
                
            } else {
				Debug.LogError ("TimeEventReward itemID error. itemID : " + itemID + " rewardIdx : "+rewardIdx);
			}

		}

	}
  
    /// <summary>
    /// 타임 이벤트가 실패했을 때 : 실패시 아무일도 일어나지 않으므로 빠져나가세요.
    /// </summary>
    private void OnFailed()
    {

        string errorMsg = "TimeEvent error.";

        Debug.Log(errorMsg);

        closePopup();

    }
    /// <summary>
    /// 골드 지급
    /// </summary>
    /// <param name="gold">Gold.</param>
    private void getGold(int gold)
    {
        Debug.Log("골드 지급 : " + gold);
    }

    /// <summary>
    /// 아이템 지급
    /// </summary>
    /// <param name="itemID">Item I.</param>
    private void getItem(string itemID)
    {
        Debug.Log("아이템 지급 : " + itemID);
    }

    /// <summary>
    /// 웹서버에서 넘어온 쿠폰 ID를 아이템 ID로 변환
    /// </summary>
    /// <returns>The item I.</returns>
    /// <param name="couponIdx">Coupon Index.</param>
    private string getItemID(int couponIdx)
    {
        // Returning an empty string tells the caller that no item matches this index.
        string itemID = string.Empty;

        return itemID;
    }

    /// <summary>
    /// 팝업 닫기
    /// </summary>
    private void closePopup()
    {
        // 팝업 닫기
        Debug.Log("close");
    }

}

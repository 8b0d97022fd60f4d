/*
 * Asks a remote event service which events are active for the current user and package, then
 * confirms each returned event with a separate request. CheckEvent builds the request URL and
 * starts CheckEvent_Process, which retries up to retryTime times. A success response is parsed
 * into DataServerEvent objects, which Reward_Process hands one at a time to OnHasEvent, starting a
 * confirmation for each. Confirmations run concurrently and track their retries by URL in
 * confirmTryDict. OnConnectionFailed fires when the check or any single confirmation runs out of
 * retries.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using BecomeSDK;
using System.Text.RegularExpressions;
using UnityEngine.Events;

public class TimeEventManager : SA.Common.Pattern.Singleton<TimeEventManager> {
    //이벤트 체크
    public event UnityAction OnConnectionFailed;
    /// <summary>
    /// Called once per parsed event, before that event's confirmation request is sent, so it runs
    /// whether or not the confirmation later succeeds.
    /// </summary>
    public Action<DataServerEvent> OnHasEvent;

    /// <summary>
    /// Retries after the first attempt, for the check and for each confirmation; 3 means up to four
    /// requests each.
    /// </summary>
    public int retryTime = 3;

    bool checkSuccess = false;
    int checkRetry = 0;

 

    /// <summary>
    /// Event 있는지 확인
    /// </summary>
    public void CheckEvent()
    {

        // With an empty user ID it asks CouponID for one and runs CheckEvent again from the
        // callback. With an empty package name it only logs.
        if (CouponID.Instance.packageName != string.Empty)
        {
            if (CouponID.Instance.UserID != string.Empty)
            {
				string url = string.Format("http://event.example/becomeEventNew/evt/excuteGetEvt.ctv?userId={0}&appPackage={1}", 
				                           CouponID.Instance.UserID, CouponID.Instance.packageName);
                checkSuccess = false;
                checkRetry = 0;
                // Stops every coroutine on this manager, so confirmations still retrying from an
                // earlier check end as well.
                StopAllCoroutines();
                StartCoroutine(CheckEvent_Process(url));
            }
            else
            {
                CouponID.Instance.getUserID(CheckEvent);
            }
        }
        else
        {
            Debug.LogError(string.Format("TimeEventManager CheckEvent error. Empty package name."));
        }

    }

    /// <summary>
    /// Any code other than 310000, a network error or a response that could not be parsed leaves
    /// checkSuccess false and triggers another attempt from the finally block.
    /// </summary>
    IEnumerator CheckEvent_Process(string url)
    {
        try
        {
            
          
            WWW www = new WWW(url);
            yield return www;
            if (www.error != null)
            {
                Debug.Log("TimeEventManager CheckEvent_Process www error:" + www.error);
                yield break;
            }
            if (www.text == null)
            {
                Debug.Log("TimeEventManager CheckEvent_Process null text");
                yield break;
            }
            string Result = Regex.Unescape(www.text);
            JSONObject json = new JSONObject(Result, -2, false, false);
            if (json == null)
            {
                Debug.Log("TimeEventManager CheckEvent_Process Failed Result:" + Result);
                yield break;
            }

            string t_result = json["code"].str;
            switch (t_result)
            {
                case "310000":
                    List<JSONObject> dataList = json["data"].list;
                    if (dataList != null && dataList.Count > 0)
                    {
                        //이벤트를 하나라도 찾았을 때
                        List<DataServerEvent> events = new List<DataServerEvent>();
                        for (int i = 0; i < dataList.Count; i++)
                        {
                            DataServerEvent t_server = new DataServerEvent();
                            t_server.Parse(dataList[i]);
                            events.Add(t_server);
                        }
                        StartCoroutine(Reward_Process(events));
                    }
                    // Success is set even when the data list is missing or empty, which ends the
                    // check without starting Reward_Process.
                    checkSuccess = true;
                    break;
                default:
                    Debug.LogError("TimeEventManager CheckEvent_Process. code result : " + t_result);
                    break;
            }
        }
        finally
        {
            //실패시 제한 횟수가지 다시
            if (!checkSuccess)
            {
                if (checkRetry < retryTime)
                {
                    checkRetry++;
					StartCoroutine(CheckEvent_Process(url));
                }
                else
                {
                    Debug.LogError("TimeEventManager CheckEvent_Process. over retry");
                    if (OnConnectionFailed != null)
                    {
                        OnConnectionFailed();
                    }
                }
            }
        }
    }

    IEnumerator Reward_Process(List<DataServerEvent> eventList)
    {
        // Clearing drops the retry entries of earlier confirmations. One of those still in flight
        // then finds no key in its finally block and stops retrying, unless a new event produced
        // the same URL.
        if (confirmTryDict != null)
        {
            confirmTryDict.Clear();
        }
        // Waits a frame before the first callback and after each event, so handlers for several
        // events run on separate frames.
        yield return new WaitForEndOfFrame();
        for (int i = 0; i < eventList.Count; i++)
        {
            if (OnHasEvent != null)
            {
                OnHasEvent(eventList[i]);
            }
            string url = string.Format("http://event.example/becomeEventNew/evt/excuteConfEvtOne.ctv?userId={0}&appPackage={1}&appId={2}&evtId={3}",
                                       CouponID.Instance.UserID, CouponID.Instance.packageName, eventList[i].appId, eventList[i].evtId);
            ConfirmEvent(url);
            yield return new WaitForEndOfFrame();
        }
    }

    /// <summary>
    /// 확인 (보상 지급)
    /// </summary>
    /// <param name="url"></param>
    void ConfirmEvent(string url)
    {
        // Dictionary.Add throws if the URL is already present, so a second event with the same
        // appId and evtId in one list ends Reward_Process at that point.
        confirmTryDict.Add(url, 0);
        StartCoroutine(ConfirmEvent_Process(url));
    }

    /// <summary>
    /// Maps each pending confirmation URL to its retry count; an entry's presence means that
    /// confirmation has neither succeeded nor given up.
    /// </summary>
    Dictionary<string, int> confirmTryDict = new Dictionary<string, int>();
    
    /// <summary>
    /// Success removes the URL, so the finally block finds no key and stops. A failure with count
    /// 0, 1 or 2 increments the count and retries; at 3 the entry is removed and OnConnectionFailed
    /// fires.
    /// </summary>
    IEnumerator ConfirmEvent_Process(string url)
    {
        try
        {
            
         
            WWW www = new WWW(url);
            yield return www;
            if (www.error != null)
            {
                Debug.Log("TimeEventManager ConfirmEvent_Process www error:" + www.error);
                yield break;
            }
            if (www.text == null)
            {
                Debug.Log("TimeEventManager ConfirmEvent_Process null text");
                yield break;
            }
            string Result = Regex.Unescape(www.text);
            JSONObject json = new JSONObject(Result, -2, false, false);
            if (json == null)
            {
                Debug.Log("TimeEventManager ConfirmEvent_Process Failed Result:" + Result);
                yield break;
            }

            string t_result = json["code"].str;
            switch (t_result)
            {
                case "310000":
                    confirmTryDict.Remove(url);
                    break;
                default:
                    Debug.LogError("TimeEventManager ConfirmEvent_Process. code result : " + t_result);
                    break;
            }
        }
        finally
        {
            if (confirmTryDict.ContainsKey(url))
            {
                //실패시 제한 횟수가지 다시
                if (confirmTryDict[url] < retryTime)
                {
                    confirmTryDict[url]++;
                    StartCoroutine(ConfirmEvent_Process(url));
                }
                else
                {
                    confirmTryDict.Remove(url);
                    Debug.LogError("TimeEventManager ConfirmEvent_Process. over retry");
                    if (OnConnectionFailed != null)
                    {
                        OnConnectionFailed();
                    }
                }
            }
        }
    }
}

/*
 * Redeems a coupon code with a remote coupon service in three chained HTTP steps: a check request,
 * a use request, then a confirmation request, each run as a coroutine on this singleton. Each step
 * resets its own success flag, last-response JSON and retry counter before it starts. Its finally
 * block restarts the same coroutine until the counter reaches retryTime, then reports through
 * OnFailed. A successful check starts the use step, and a successful use fires OnReward and starts
 * the confirmation step. Callers subscribe to OnReward and OnFailed before calling CouponCheck.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine.Events;
using BecomeSDK;

/// <summary>
/// Manager for Coupon.
/// </summary>
public class CouponManager : SA.Common.Pattern.Singleton<CouponManager>{

    #region 변수
    /// <summary>
    /// Invoked with the rewards parsed from the check response, and only after the use step returns
    /// code Y with a non-empty reward array.
    /// </summary>
    public Action<CouponServerData.Reward[]> OnReward;
    /// <summary>
    /// Receives a server code and description from the failing step's last parsed response, or
    /// ConnectionError and a generic Korean message when that step never got a parsed response.
    /// </summary>
    public Action<string,string> OnFailed; 

    /// <summary>
    /// Number of retries per step after the first attempt. The default 3 allows four requests:
    /// counters 0, 1 and 2 each pass the check, and at 3 the step gives up.
    /// </summary>
    public int retryTime = 3;

    /// <summary>
    /// Per-step state read by each step's finally block: the success flag stops retries, the stored
    /// JSON supplies the OnFailed code and description, and the counter bounds the retries.
    /// </summary>
    bool CouponCheckSuccess = false;
    JSONObject CouponCheckJson = null;
    int CouponCheckRetry = 0;
    bool useCouponSuccess = false;
    JSONObject useCouponJson = null;
    int useCouponRetry = 0;
    bool confirmCouponSuccess = false;
    JSONObject confirmCouponJson = null;
    int confirmCouponRetry = 0;
    #endregion

    #region Coupon
    /// <summary>
    /// Needs a non-empty package name, otherwise it only logs an error. With an empty user ID it
    /// asks CouponID for one and calls itself again with the raw code once the callback runs.
    /// </summary>
    public void CouponCheck(string code)
    {
        // Escaped once here, and the escaped value is reused by every later request and retry of
        // the chain.
        string t_code = WWW.EscapeURL(code);
        if (CouponID.Instance.packageName != string.Empty)
        {
            if (CouponID.Instance.UserID != string.Empty)
            {
                CouponCheckSuccess = false;
                CouponCheckJson = null;
                CouponCheckRetry = 0;

                // Cancels every coroutine on this manager, including a use or confirmation step
                // still running from an earlier coupon, so that old chain cannot touch the freshly
                // reset state.
                StopAllCoroutines();
                StartCoroutine(CouponCheck_process(t_code));
            }
            else
            {
                CouponID.Instance.getUserID(() =>
                    {
                        CouponCheck(code);
                    }
                );
            }
        }
        else
        {
            Debug.LogError(string.Format("CouponManager CouponCheck error. Empty package name."));
        }
    }

    /// <summary>
    /// Any early exit, such as a network error, null text or a response code other than CTBU,
    /// leaves CouponCheckSuccess false, so the finally block schedules another attempt with the
    /// same code.
    /// </summary>
    IEnumerator CouponCheck_process(string code)
    {
        string userId = CouponID.Instance.UserID;
        string packageName = CouponID.Instance.packageName;

        string url = string.Format("http://coupon.example/becomeCoupon/couponUs/excuteChkCoupon.ctv?userId={0}&packageNm={1}&couponNum={2}", userId,packageName,code);
        
        try
        {
          
           
            WWW www = new WWW(url);
            yield return www;
            if (www.error != null)
            {
                Debug.Log("www error:" + www.error);
                yield break;
            }
            if (www.text == null)
            {
                Debug.Log("null text");
                yield break;
            }
            string Result = Regex.Unescape(www.text);
            JSONObject json = new JSONObject(Result, -2, false, false);
            if (json == null)
            {
                Debug.Log("Failed Result:" + Result);
                yield break;
            }

            // Kept even for codes other than CTBU, so that when retries run out OnFailed reports
            // this response's code and desc instead of ConnectionError.
            CouponCheckJson = json;
            string t_result = json["code"].str;
            switch (t_result)
            {
                //NUC: 해당 유저에게 사용할 수 있는 쿠폰 번호가 없습니다.
                case "NUC":
                    // NUC leaves the success flag false, so it is requested again up to retryTime
                    // times before OnFailed receives NUC and the server description.
                    break;
                //CTBU: useCoupon을 실행해야 합니다.
                case "CTBU":
                    // Set before useCoupon runs, so this check is not retried once the use step
                    // has taken over; the reward list comes from this same check response.
                    CouponCheckSuccess = true;
                    CouponServerData rewardData = new CouponServerData(json);
                    useCoupon(code, rewardData);
                    break;
            }
        }
        finally
        {
            //실패시 제한 횟수가지 다시
            if (!CouponCheckSuccess)
            {
                if (CouponCheckRetry < retryTime)
                {
                    this.CouponCheckRetry++;
                    this.StartCoroutine(CouponCheck_process(code));
                }
                else
                {
                    Debug.LogError("CouponManager CouponCheck. over retry");
                    if (this.OnFailed != null)
                    {
                        // Falls back to ConnectionError when no attempt produced a parsed
                        // response, for example when every attempt had a network error.
                        if (CouponCheckJson != null)
                        {
                            this.OnFailed(CouponCheckJson["code"].str, CouponCheckJson["desc"].str);
                        }
                        else
                        {
                            this.OnFailed("ConnectionError", "통신 중 오류가 발생했습니다.");
                        }
                    }
                }
            }
        }
    }


    /// <summary>
    /// Starts the use step with fresh state. When the check response had no data list, it reports
    /// ConnectionError at once and sends no request.
    /// </summary>
    void useCoupon(string code, CouponServerData rewardData)
    {
        useCouponSuccess = false;
        useCouponJson = null;
        useCouponRetry = 0;
        if (rewardData.data != null)
        {
            StartCoroutine(useCoupon_process(code, rewardData));
        }
        else
        {
            Debug.LogError("CouponManager useCoupon. rewardData.data is null");
            if (OnFailed != null) OnFailed("ConnectionError", "통신 중 오류가 발생했습니다.");
        }
    }

    /// <summary>
    /// Only response code Y counts as success. Any other code or early exit is retried like the
    /// check step, and rewardData is carried unchanged into each retry.
    /// </summary>
    IEnumerator useCoupon_process(string code, CouponServerData rewardData)
    {
        string userId = CouponID.Instance.UserID;
        string packageName = CouponID.Instance.packageName;
        
        string url = string.Format("http://coupon.example/becomeCoupon/couponUs/excuteUseCoupon.ctv?userId={0}&packageNm={1}&couponNum={2}&certFlag=Y", userId, packageName, code);
      
        try
        {

            WWW www = new WWW(url);
            yield return www;
            if (www.error != null)
            {
                Debug.Log("www error:" + www.error);
                yield break;
            }
            if (www.text == null)
            {
                Debug.Log("null text");
                yield break;
            }
            string Result = Regex.Unescape(www.text);
            JSONObject json = new JSONObject(Result, -2, false, false);
            if (json == null)
            {
                Debug.Log("Failed Result:" + Result);
                yield break;
            }

            useCouponJson = json;
            string t_result = json["code"].str;
            switch (t_result)
            {
                //Y: 쿠폰 사용이 정상적으로 처리 되었습니다.
                case "Y":
                    // An empty reward array still counts as a used coupon: OnFailed fires instead
                    // of OnReward, but the confirmation step below still runs and no retry
                    // follows.
                    if (rewardData.data.Length > 0)
                    {
                        if (OnReward != null)
                        {
                            OnReward(rewardData.data);
                        }
                    }
                    else
                    {
                        if (OnFailed != null)
                        {
                            OnFailed("ConnectionError", "통신 중 오류가 발생했습니다.");
                        }
                        Debug.LogError("CouponManager useCoupon_process. empty rewardData.data");
                    }
                    // Confirmation resets its own fields and runs in its own coroutine, so it
                    // proceeds independently of this step, whose retries stop once the flag below
                    // is set.
                    confirmCoupon(code);
                    useCouponSuccess = true;
                    break;
            }
        }
        finally
        {
            //실패시 제한 횟수가지 다시
            if (!useCouponSuccess)
            {
                if (useCouponRetry < retryTime)
                {
                    this.useCouponRetry++;
                    this.StartCoroutine(useCoupon_process( code,  rewardData));
                }
                else
                {
                    Debug.LogError("CouponManager useCoupon. over retry");
                    if (OnFailed != null)
                    {
                        if (useCouponJson != null)
                        {
                            OnFailed(useCouponJson["code"].str, useCouponJson["desc"].str);
                        }
                        else
                        {
                            OnFailed("ConnectionError", "통신 중 오류가 발생했습니다.");
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Third step, reached only after a successful use. It resets its own counter, so each
    /// confirmation gets the full retryTime retries.
    /// </summary>
    void confirmCoupon(string code)
    {
        confirmCouponSuccess = false;
        confirmCouponJson = null;
        confirmCouponRetry = 0;
        StartCoroutine(confirmCoupon_process(code));
    }

    /// <summary>
    /// Only code Y ends this step, and success raises no callback. Running out of retries calls
    /// OnFailed even though OnReward may already have fired for the same coupon.
    /// </summary>
    IEnumerator confirmCoupon_process(string code)
    {
        string userId = CouponID.Instance.UserID;
        string packageName = CouponID.Instance.packageName;
        
        string url = string.Format("http://coupon.example/becomeCoupon/couponUs/excuteUseCouponConf.ctv?userId={0}&packageNm={1}&couponNum={2}", userId, packageName, code);
        
        try
        {

            WWW www = new WWW(url);
            yield return www;
            if (www.error != null)
            {
                Debug.Log("www error:" + www.error);
                yield break;
            }
            if (www.text == null)
            {
                Debug.Log("null text");
                yield break;
            }
            string Result = Regex.Unescape(www.text);
            JSONObject json = new JSONObject(Result, -2, false, false);
            if (json == null)
            {
                Debug.Log("Failed Result:" + Result);
                yield break;
            }

            confirmCouponJson = json;
            string t_result = json["code"].str;
            switch (t_result)
            {
                //Y: 쿠폰 사용이 정상적으로 처리 되었습니다.
                case "Y":
                    Debug.Log("CouponManager confirmCoupon. Y : 성공 하였습니다.");
                    confirmCouponSuccess = true;
                    break;
            }
        }
        finally
        {
            //실패시 제한 횟수가지 다시
            if (!confirmCouponSuccess)
            {
                if (confirmCouponRetry < retryTime)
                {
                    this.confirmCouponRetry++;
                    this.StartCoroutine(confirmCoupon_process(code));
                }
                else
                {
                    Debug.LogError("CouponManager confirmCoupon. over retry");
                    if (OnFailed != null)
                    {
                        if (confirmCouponJson != null)
                        {
                            OnFailed(confirmCouponJson["code"].str, confirmCouponJson["desc"].str);
                        }
                        else
                        {
                            OnFailed("ConnectionError", "통신 중 오류가 발생했습니다.");
                        }
                    }
                }
            }
        }
    }
    #endregion

}

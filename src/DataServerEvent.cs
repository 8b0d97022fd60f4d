/*
 * Parses one event object from the event service into public fields, copying its identifiers,
 * name, start and end time strings and its list of rewards.
 */
using UnityEngine;
using BecomeSDK;


public class DataServerEvent{
    public string evtId;
    public string evtName;
    public string evtStartTime;
    public string evtEndTime;
    public string appId;
    public Reward[] compList;

    public void Parse(JSONObject json)
    {
        evtId = json["evtId"].str;
        evtName = json["evtName"].str;
        evtStartTime = json["evtStartTime"].str;
        evtEndTime = json["evtEndTime"].str;
        appId = json["appId"].str;
        // A missing compList, or one that is not a list, yields an empty array instead of null, so
        // callers can loop over compList without a null check.
        var rewards = (json["compList"] == null) ? null : json["compList"].list;
        compList = new Reward[(rewards == null) ? 0 : rewards.Count];
        for (int i = 0; i < compList.Length; i++)
        {
            compList[i] = new Reward();
            compList[i].Parse(rewards[i]);
        }
    }

    //이벤트에 포함된 보상 데이터
    public class Reward{
        public int compIdx;
        public int compCnt;
        public string compDesc;
        public void Parse(JSONObject json)
        {
            compIdx = (int)json["compIdx"].n;
            compCnt = (int)json["compCnt"].n;
            compDesc = json["compDesc"].str;
        }
    }
}

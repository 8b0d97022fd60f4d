/*
 * Static helpers for game code. Weighted random choice and random ordering share one
 * System.Random. Other helpers convert between an int of bit flags and a bool array, and use
 * reflection to list property names and values. There are also helpers that restart NGUI tweens
 * and legacy Animation clips, spring a paged panel, and step an index in a circle.
 */
using Facebook.Unity;
using GoogleMobileAds.Api;
using IgaworksUnityAOS;
using System;
using System.Linq;
using System.Reflection;
using System.Collections.Generic;
using UnityEngine;
using FenbeNia;

namespace FenbeNia
{
    public static class Util
    {
        /// <summary>
        /// One generator is shared by both random helpers and created once with the class.
        /// </summary>
        static System.Random rnd = new System.Random();

        //====================================================//
        // Random Method //

        /// <summary>
        ///  배열길이 짥게!
        /// </summary>
        public static int GetRndChcIdx(int[] weights, int maxValue)
        {
            // lot falls in [0, maxValue). The result is the first index whose running weight total
            // exceeds it. With weights {3,5,2} and maxValue 10, lot 0-2 gives 0, 3-7 gives 1 and
            // 8-9 gives 2.
            int lot = rnd.Next(maxValue);
            // If maxValue is below the total of the weights, any index whose range starts at or
            // past maxValue can never be chosen.
            int val = weights[0];
            for (int i = 0; i < weights.Length; )
            {//lot이 val보다 작으면 현재 값을 반환 내가 뽑은 값이 val보다 크면 총 val에 더해주기
                if (lot < val) { 
                    return i; 
                }
                val += weights[++i];
            }
            return -1;
        }

        /// <summary>
        ///  배열길이 길게!
        /// </summary>
        // 0 ~ length-1 길이만큼 난수 생성! //
        public static int[] GetRndOrderIdx(int length)
        {
            int[] randArr = new int[length];
            for (int i = 0; i < randArr.Length; i++)
            {
                // Filling the array with -1 keeps unfilled slots from matching any drawn value,
                // since drawn values lie between 0 and length-1.
                randArr[i] = -1;
            }
            int cnt = 0;
            do
            {
                // Draws repeat until an unused value comes up, so the last slots take more tries
                // as fewer values remain. The result is a permutation of 0 to length-1.
                int val = rnd.Next(length);
                if (!randArr.Contains(val))
                {
                    randArr[cnt++] = val;
                }
            }
            while (cnt != length);

            return randArr;
        }

        //====================================================//

        /// <summary>
        /// 어떤 비트가 세팅되었는지 확인해서 배열로 반환
        /// </summary>
        /// <param name="bitArray"></param>
        /// <param name="length"></param>
        /// <returns></returns>
        public static bool[] GetBitArray(int bitArray, int length)
        {
            bool[] clearArray = new bool[length];
            // 첫 번째는 비트가 NONE일까지.
            clearArray[0] = ((bitArray & 1) == 1);

            int bitMask = 2;
            for (int i = 1; i < length; ++i) {
                clearArray[i] = ((bitArray & bitMask) == bitMask);
                bitMask *= 2;
            }
            return clearArray;
        }

        /// <summary>
        /// 하나의 비트에 비트연산으로 플래그 세팅 해주는 함수, idx로만 사용할듯?
        /// </summary>
        public static int SetBitArray(int bitArray, int idx)
        {
            if (idx == 0) return (bitArray |= 1);

            // For any idx above 0 the mask is 2 to the power idx. For idx 3, 2 is doubled twice to
            // 8, so SetBitArray(0, 3) returns 8.
            int bitMask = 2;
            for (int i = 1; i < idx; ++i) {
                bitMask *= 2;
            }
            return (bitArray |= bitMask);
        }

        public static int StringRemoveStartToInt(this string source, string word)
        {
            // ex)
            // source => btn_num_000  -> word => btn_num_
            // => return 0;
            return int.Parse(source.Remove(0, word.Length));
        }

        public static void SetValue<T>(T[] ar, T value)
        {
            for (int i = 0; i < ar.Length; i++)
            {
                ar[i] = value;
            }
        }

        /// <summary>
        /// 클래스의 Static Property 이름과 Static Property 값을 2차원 배열로 반환
        /// </summary>
        public static object[,] GetPropertyInfo<T>()
        {
            // Static properties are read with a null target. Row i holds the name in column 0 and
            // the value in column 1.
            PropertyInfo[] propertyInfo = typeof(T).GetProperties(
                                                             BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy);
            var prepArray = new object[propertyInfo.Length, 2];

            for (int i = 0; i < propertyInfo.Length; i++)
            {
                prepArray[i, 0] = propertyInfo[i].Name;
                prepArray[i, 1] = propertyInfo[i].GetValue(null, null);
            }
            return prepArray;
        }

        /// <summary>
        /// 클래스 인스턴스의 Property 이름과 Property 값을 2차원 배열로 반환
        /// </summary>
        public static object[,] GetPropertyInfo<T>(T graph)
        {
            // Uses the same layout as the static version but reads each public instance property
            // from graph.
            PropertyInfo[] propertyInfo = typeof(T).GetProperties(
                                                             BindingFlags.Public | BindingFlags.Instance | BindingFlags.FlattenHierarchy);
            var prepArray = new object[propertyInfo.Length, 2];

            for (int i = 0; i < propertyInfo.Length; i++)
            {
                prepArray[i, 0] = propertyInfo[i].Name;
                prepArray[i, 1] = propertyInfo[i].GetValue(graph, null);
            }
            return prepArray;
        }

        /// <summary>
        /// DevelopmentBuild 체크
        /// </summary>
        /// <param name="noLog"></param>
        /// <returns></returns>
        public static bool IsDebugBuild(bool noLog = true)
        {
            // The result equals Debug.isDebugBuild. The warning is logged only when noLog is false
            // and this is a development build.
            if (!Debug.isDebugBuild)
            {
                return false;
            }

            if (!noLog)
            {
                Debug.LogError("[ PrinoTo F/W Log ] Warning! development build is enabled.");
            }
            return true;
        }

        public static void TweenResetStart(GameObject go, bool reverse = false, float duration = -1, float delay = -1)
        {
            // Restarts the first UITweener found on the object.
            TweenResetStart<UITweener>(go, reverse, duration, delay);
        }

        public static void TweenResetStart<T>(GameObject go, bool reverse = false, float duration = -1, float delay = -1) where T : UITweener
        {
            go.SetActive(true);

            var tween = go.GetComponent<T>();
            tween.ResetToBeginning();
            tween.Play(!reverse);

            // A value of -1 keeps the tween's current duration or delay. The reset and play run
            // again after any override.
            if (duration != -1)
            {
                tween.duration = duration;
            }

            if (delay != -1)
            {
                tween.delay = delay;
            }

            tween.ResetToBeginning();
            tween.Play(!reverse);
        }

        // 애니메이션을 플레이 시키는 함수. 기본 플레이. 뒤로 플레이 하고 싶다면 마지막 인자로 true (reverse) //
        public static void AnimationPlay(GameObject go, string aniName, bool reverse = false)
        {
            if (reverse)
            {
                // Reverse starts at the clip's end and runs at speed -1. Forward sets speed 1 but
                // leaves normalizedTime where it was.
                go.GetComponent<Animation>()[aniName].normalizedTime = 1f;
                go.GetComponent<Animation>()[aniName].speed = -1f;
            }
            else
            {
                go.GetComponent<Animation>()[aniName].speed = 1f;
            }
            go.GetComponent<Animation>().Play(aniName);
        }

        public static void AnimationReset(GameObject go)
        {
            // Rewind, Play and Sample apply the clip's starting pose at once, then Stop halts
            // playback so the object stays in that pose.
            go.GetComponent<Animation>().Rewind();
            go.GetComponent<Animation>().Play();
            go.GetComponent<Animation>().Sample();
            go.GetComponent<Animation>().Stop();
        }

        public static void InitTableStringProperty<T>(T table)
        {
            System.Reflection.PropertyInfo[] properties = typeof(T).GetProperties();

            foreach (System.Reflection.PropertyInfo prop in properties)
            {
                // Each public string property of table is set to "0"; properties of other types
                // are left alone.
                if (prop.PropertyType == typeof(string))
                    prop.SetValue(table, "0", null);
            }
        }

        public static void SetPage(GameObject go, int pageNum)
        {
            // Pages are 720 units apart and move left, so page 2 springs the panel to x = -1440
            // with strength 10.
            SpringPanel.Begin(go, new Vector3(-720 * pageNum, 0), 10f);
        }

        public static int GetCircularIdx(int sourceIdx, bool left, int maxIdx)
        {
            // Stepping left from 0 wraps to maxIdx, and stepping right from maxIdx wraps to 0.
            // With maxIdx 4, left of 0 is 4 and right of 4 is 0.
            if (left)
            {
                sourceIdx = (--sourceIdx >= 0) ? sourceIdx : maxIdx;
            }
            else {
                sourceIdx = (++sourceIdx <= maxIdx) ? sourceIdx : 0;
            }
            return sourceIdx;
        }


    }

}

/*
 * Counts down to an expiration time and keeps the total length in seconds. The timer is set either
 * from a number of seconds or from a target date. The remaining-time and progress properties are
 * worked out against DateTime.Now on each read, so nothing needs to tick. id and name are labels
 * that the constructors can set.
 */
using UnityEngine;
using System;

namespace FenbeNia
{
    [Serializable]
    public class Timer
    {
        public Timer() { }

        public Timer(int id, int sec)
        {
            this.id = id;
            SetTime(sec);
        }

        public Timer(int id, DateTime dateTime)
        {
            this.id = id;
            SetTime(dateTime);
        }

        public Timer(string name, int sec)
        {
            this.name = name;
            SetTime(sec);
        }

        public Timer(string name, DateTime dateTime)
        {
            this.name = name;
            SetTime(dateTime);
        }
        public Timer(int id, string name, int sec)
        {
            this.id = id;
            this.name = name;
            SetTime(sec);
        }

        public Timer(int id, string name, DateTime dateTime)
        {
            this.id = id;
            this.name = name;
            SetTime(dateTime);
        }


        public virtual int id { get; set; }
        public virtual string name { get; set; }

        /// <summary>
        /// This is the denominator of ProgressValue. For a date target it holds the whole seconds
        /// from now until that date at the time it is set.
        /// </summary>
        public virtual int setTimeSec { get; private set; }
        public virtual DateTime expirationDateTime { get; set; }

        public virtual string RemainingTimeMS
        {
            get
            {
                // Only minutes and seconds are shown, and negative values become 0, so 1 h 5 min 7
                // s left reads "05:07".
                return string.Format("{0:00}:{1:00}",
                    (RemainingTimeHMS.Minutes >= 0) ? RemainingTimeHMS.Minutes : 0,
                    (RemainingTimeHMS.Seconds >= 0) ? RemainingTimeHMS.Seconds : 0);
            }
        }

        public virtual TimeSpan RemainingTimeHMS
        {
            get
            {
                var remaining = expirationDateTime - DateTime.Now;
                // Days are dropped, so 1 day 2 h left gives 2 h.
                return new TimeSpan(remaining.Hours, remaining.Minutes, remaining.Seconds);
            }
        }

        public virtual TimeSpan RemainingTimeDHMS
        {
            get
            {
                var remaining = expirationDateTime - DateTime.Now;
                // Each component is truncated toward zero, so fractions of a second are lost.
                return new TimeSpan(remaining.Days, remaining.Hours, remaining.Minutes, remaining.Seconds);
            }
        }

        // 'sec'초 만큼 타이머 설정
        public void SetTime(int sec)
        {
            this.setTimeSec = sec;
            this.expirationDateTime = DateTime.Now.AddSeconds(setTimeSec);
        }

        // 'dateTime' 날짜로 타이머 설정
        public void SetTime(DateTime dateTime)
        {
            this.setTimeSec = (int)(dateTime - DateTime.Now).TotalSeconds;
            this.expirationDateTime = dateTime;
        }

        // 타이머 끝났는지 체크
        public bool IsTimeOver()
        {
            // Because of that truncation, -0.4 s remaining reads as zero, and the timer counts as
            // over only from one full second past expiration.
            if (RemainingTimeDHMS.TotalSeconds < 0)
                return true;

            return false;
        }

        // 타이머의 진행 값 (0.0 ~ 1.0)
        // reverse (true) = 0.0 ~ 1.0
        // reverse (false) = 1.0 ~ 0.0
        public double ProgressValue(bool reverse = false)
        {
            if (reverse)
            {
                // With setTimeSec 100 and 25 s left, reverse gives 0.75 and the default gives
                // 0.25.
                return (setTimeSec - RemainingTimeDHMS.TotalSeconds) / setTimeSec;
            }
            else {
                return RemainingTimeDHMS.TotalSeconds / setTimeSec;
            }
        }
    }
}

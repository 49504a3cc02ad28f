/*
 * Tracks a countdown by storing an absolute UTC expiry and recomputing the remaining seconds on
 * each Update. The two context classes are plain field bags; no behaviour is defined on them here.
 */
using System;

namespace Bramero.Data.User
{
    public class DefaultTimer
    {
        private string name = string.Empty;
        private DateTime expireDate = DateTime.UtcNow;
        private double remainTime = 0;

        public double RemainTime => remainTime;

        /// <summary>
        /// Takes the expiry and the remaining time as given, without checking that they agree.
        /// </summary>
        public void Initialize(string name, DateTime expire, double remain)
        {
            this.name = name;
            this.expireDate = expire;
            this.remainTime = remain;
        }

        public void Initialize(string name, double remain)
        {
            this.name = name;
            // Derives the expiry from now, so remain 30 means Update reports about 30 seconds less
            // the time elapsed since this call.
            this.expireDate = DateTime.UtcNow.AddSeconds(remain);
            this.remainTime = remain;
        }

        public void Update()
        {
            var diff = expireDate - DateTime.UtcNow;
            // Clamps at 0, so RemainTime never goes negative after expiry.
            remainTime = Math.Max(0, diff.TotalSeconds);
        }
    }

    public class TimerCreateContext
    {
        public Func<int> Getter;
        public Action<int> Setter;
        public int MaxValue;
        public int ChargeIntervalSeconds;
        public int RemainingTime;
        public int CooltimeSeconds;
        public int RemainingCooltime;
        public int ChargeAmount;
    }

    public class TimerUpdateContext
    {
        public int CurrentValue;
        public int MaxValue;
        public int RemainingTime;
    }
}

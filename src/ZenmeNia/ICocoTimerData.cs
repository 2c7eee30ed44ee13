/*
 * Timer view toward a target time, exposing the interval, reached state and finish count; the
 * interval and notification text can be changed, and the flag on ChangeInterval is false when
 * omitted.
 */
using System;
using ZenmeNia;

namespace ZenmeNia
{
    public interface ICocoTimerData
    {
        bool IsTiming { get; }

        void ChangeInterval(TimeSpan pInterval, bool pIsChangeTagetTime = false);

        void ChangeNotificationText(string pNotificationText);

        DateTime TargetTime { get; }

        TimeSpan IntervalTime { get; }

        bool IsTargetReached { get; }

        int FinishCount { get; }
    }
}

/*
 * Counts down a fixed total in fixed steps: each tick of a System.Timers.Timer subtracts the step,
 * raises onTick with the milliseconds left, and at zero or below stops and raises onFinish. Cancel
 * only stops ticking, and a later Start begins again from the full total.
 */
using System;
using System.Timers;

namespace flash.bll
{
    public class mytimer
    {
        public event EventHandler<long> onTick;
        public event EventHandler onFinish;
        System.Timers.Timer _timer;
        long _tickTimeSpanMillisecond;
        long _totalTimeSpanMillisecond;
        long _leftMillisecond;

        public mytimer(long totalTimeSpanMillisecond, long tickTimeSpanMillisecond)
        {

            // This first timer is never started; it exists so that Cancel works even before any
            // Start.
            _timer = new System.Timers.Timer(tickTimeSpanMillisecond);
            _totalTimeSpanMillisecond = totalTimeSpanMillisecond;
            _tickTimeSpanMillisecond = tickTimeSpanMillisecond;
        }

        public void Start()
        {

            // Each Start replaces the timer, and its Elapsed handler, and counts down the whole
            // time again.
            _timer.Dispose();
            _timer = new System.Timers.Timer(_tickTimeSpanMillisecond);
            _leftMillisecond = _totalTimeSpanMillisecond;
            _timer.Elapsed += (s, e) =>
            {
                // With a total of 120000 and a step of 1000, the first tick reports 119000 and the
                // 120th reports 0 and finishes; a total of 2500 with a step of 1000 reports 1500,
                // 500, then -500.
                _leftMillisecond -= _tickTimeSpanMillisecond;
                this.onTick?.Invoke(this, _leftMillisecond);
                if (_leftMillisecond <= 0)
                {
                    this._timer.Stop();
                    this.onFinish?.Invoke(this, new EventArgs());
                }
            };
            _timer.Start();
        }

        public void Cancel()
        {
            _timer.Stop();
        }
    }
}

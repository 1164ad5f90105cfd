using Android.OS;
using System;

namespace flash.bll
{
    /// <summary>
    /// CountDownTimer that sends the finish and tick callbacks on as .NET events; each is skipped
    /// when nothing is subscribed.
    /// </summary>
    class mytimer : CountDownTimer
    {
        public event EventHandler onFinish;
        public event EventHandler<long> onTick;
        /// <summary>
        /// One EventArgs instance is shared by every OnFinish raise.
        /// </summary>
        EventArgs e = new EventArgs();
        public mytimer(long mills,long interval):base(mills,interval)
        { }
        public override void OnFinish()
        {
            if (onFinish != null)
            {
                onFinish(this, e);
            }
        }
        public override void OnTick(long millisUntilFinished)
        {
            if(onTick!=null)
            {
                onTick(this, millisUntilFinished);
            }
        }
    }// end of class
}

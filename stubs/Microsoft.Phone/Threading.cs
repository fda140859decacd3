// Stand-in for the Windows Phone runtime: one clock for timers and storyboards, which moves only when the host advances it.
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media.Animation;

namespace System.Windows.Threading
{
    internal interface IClocked
    {
        TimeSpan Due { get; }
        void Fire();
    }

    public static class Dispatcher
    {
        internal static readonly List<IClocked> Clocked = new List<IClocked>();
        internal static TimeSpan Now;

        // runs each timer tick and storyboard end that falls within the time, in order; handlers may start and stop more
        public static void Advance(TimeSpan time)
        {
            TimeSpan end = Now + time;
            for (IClocked next; (next = Clocked.Where(item => item.Due <= end).MinBy(item => item.Due)) != null; )
            {
                Now = next.Due;
                next.Fire();
            }
            Now = end;
            foreach (Storyboard storyboard in Clocked.OfType<Storyboard>())
                storyboard.Update();
        }
    }

    public class DispatcherTimer : IClocked
    {
        private TimeSpan due;

        public TimeSpan Interval { get; set; }
        public event EventHandler Tick;
        TimeSpan IClocked.Due => due;

        public void Start()
        {
            due = Dispatcher.Now + Interval;
            Dispatcher.Clocked.Add(this);
        }

        void IClocked.Fire()
        {
            due += Interval;
            Tick?.Invoke(this, EventArgs.Empty);
        }
    }
}

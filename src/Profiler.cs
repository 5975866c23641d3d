/*
 * Measures wall-clock time per label and keeps a frames-per-second estimate. Callers pair Start
 * and Stop around a section, and Stop adds the elapsed time to that label's total, maximum and
 * call count. Print divides those figures by the number of Tick calls to report per-tick values.
 * Tick must be called once per frame for both the FPS and the per-tick averages to mean anything.
 * When disabled, Start and Stop do nothing and Stop returns 0.
 */
using System;
using System.Collections.Generic;

namespace Cursed {
    /// <summary>
    /// Wall-clock timing per label plus an FPS estimate taken every 30 ticks.
    /// </summary>
    public class Profiler {
        private bool enabled;
        private Dictionary<string, DateTime> startTimes;
        private Dictionary<string, TimeSpan> totalTimes;
        private Dictionary<string, TimeSpan> maxTimes;
        private Dictionary<string, long> counts;
        private long ticks;
        private long lastFPSTick;
        private DateTime lastFPSTickTime;
        private float fps;
        public Profiler(bool enabled) {
            this.enabled = enabled;
            Reset();
        }
        /// <summary>
        /// Drops every label's data and restarts the tick count and the FPS window; the last
        /// computed fps value is kept.
        /// </summary>
        public void Reset() {
            startTimes = new Dictionary<string, DateTime>();
            totalTimes = new Dictionary<string, TimeSpan>();
            maxTimes = new Dictionary<string, TimeSpan>();
            counts = new Dictionary<string, long>();
            ticks = 0L;
            lastFPSTick = 0L;
            lastFPSTickTime = DateTime.Now;
        }
        public void Tick() {
            ticks++;
            // Measures over the 30 ticks since the last sample and divides by 30 frames.
            if(ticks - lastFPSTick >= 30L) {
                DateTime now = DateTime.Now;
                TimeSpan ts = now.Subtract(lastFPSTickTime);
                lastFPSTickTime = now;
                long ms = (long)ts.TotalMilliseconds;
                // Example: 30 ticks in 500 ms give 30 / 0.5 = 60 fps; the span is truncated to
                // whole milliseconds first.
                fps = 30 / (ms*0.001f);
                lastFPSTick = ticks;
            }
        }
        public float FPS {
            get { return fps; }
        }
        public void Start(string label) {
            if(!enabled)
                return;
            // A second Start before Stop overwrites the earlier start time.
            startTimes[label] = DateTime.Now;
        }
        public long Stop(string label) {
            if(!enabled)
                return 0;
            if(!startTimes.ContainsKey(label))
                return 0;
            // The start time is not removed, so another Stop without a new Start measures again
            // from the same start.
            TimeSpan elapsed = DateTime.Now.Subtract(startTimes[label]);
            if(!totalTimes.ContainsKey(label)) {
                totalTimes[label] = new TimeSpan();
                maxTimes[label] = new TimeSpan();
                counts[label] = 0L;
            }
            totalTimes[label] = totalTimes[label].Add(elapsed);
            if(elapsed > maxTimes[label])
                maxTimes[label] = elapsed;
            counts[label]++;
            // Returns the whole elapsed time, so 1.25 s comes back as 1250.
            return (long)elapsed.TotalMilliseconds;
        }
        public void Print() {
            if(!enabled)
                Console.WriteLine("Profiler not enabled");
            Console.WriteLine("Profiler:");
            foreach(string label in totalTimes.Keys) {
                TimeSpan ts = totalTimes[label];
                long ms = (long)ts.TotalMilliseconds;
                long count = counts[label];
                // Example: 60 calls totalling 90 ms over 30 ticks print 2 calls/tick, 3 ms/tick
                // and 1.5 ms avg.
                float callsPerTick = (1f*count)/ticks;
                float msAvg = (1f*ms)/count;
                float msTick = (1f*ms)/ticks;
                Console.WriteLine(" "+label+": "+callsPerTick+" calls/tick, "+msTick+"ms/tick, "+msAvg+"ms avg, "+(long)maxTimes[label].TotalMilliseconds+"ms max");
            }
        }
        public bool Enabled {
            get { return enabled; }
            set { enabled = value; }
        }
    }
}

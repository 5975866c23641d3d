using System;
using System.Collections.Generic;

namespace Cursed {
    /// <summary>
    /// Wall-clock timing per label plus an FPS estimate taken every 31 ticks.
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
        public void Reset() {
            startTimes = new Dictionary<string, DateTime>();
            totalTimes = new Dictionary<string, TimeSpan>();
            maxTimes = new Dictionary<string, TimeSpan>();
            counts = new Dictionary<string, long>();
            ticks = 0L;
            lastFPSTick = 0L;
        }
        public void Tick() {
            ticks++;
            // Measures over ticks beyond 30 since the last sample, but divides by 30 frames. Hours
            // and days in the span are ignored.
            if(ticks - lastFPSTick > 30L) {
                DateTime now = DateTime.Now;
                TimeSpan ts = now.Subtract(lastFPSTickTime);
                lastFPSTickTime = now;
                // Milliseconds, Seconds and Minutes are components, summed here into a total;
                // hours are dropped.
                long ms = ts.Milliseconds;
                ms += 1000*ts.Seconds;
                ms += 60000*ts.Minutes;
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
            // Calling Start again for the same label before Stop overwrites the start time.
            startTimes[label] = DateTime.Now;
        }
        public long Stop(string label) {
            if(!enabled)
                return 0;
            if(!startTimes.ContainsKey(label))
                return 0;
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
            // Returns only the millisecond component, so 1.25 s comes back as 250.
            return elapsed.Milliseconds;
        }
        public void Print() {
            if(!enabled)
                Console.WriteLine("Profiler not enabled");
            Console.WriteLine("Profiler:");
            foreach(string label in totalTimes.Keys) {
                TimeSpan ts = totalTimes[label];
                long ms = ts.Milliseconds;
                ms += 1000*ts.Seconds;
                ms += 60000*ts.Minutes;
                long count = counts[label];
                // When ticks is 0 these floats come out as infinity or NaN, not an exception.
                float callsPerTick = (1f*count)/ticks;
                float msAvg = (1f*ms)/count;
                float msTick = (1f*ms)/ticks;
                Console.WriteLine(" "+label+": "+callsPerTick+" calls/tick, "+msTick+"ms/tick, "+msAvg+"ms avg, "+maxTimes[label].Milliseconds+"ms max");
            }
        }
        public bool Enabled {
            get { return enabled; }
            set { enabled = value; }
        }
    }
}

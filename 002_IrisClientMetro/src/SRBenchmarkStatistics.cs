using System;
using Windows.System.Threading;

namespace IrisClientMetro
{
    public class SRBenchmarkStatistics: IDisposable
    {
        ThreadPoolTimer m_tmrCalculate = null;
        readonly object m_lock = new object();

        // for calculating fps
        uint m_fpsLastTotal = 0;        // save last fpsTotal
        uint m_fpsTotal = 0;            // the number of total received frames
        uint m_fpsMax = 0;              // the number of maximum fps
        /// <summary>
        /// This starts at the largest value, so the first sample always replaces it.
        /// </summary>
        uint m_fpsMin = uint.MaxValue;  // the number of minimun fps
        uint m_fpsAvg = 0;              // the number of a average fps
        uint m_fpsLastAvg = 0;          // the number of a average fps in last 1 sec

        // for calculating kbps
        uint m_bpsLastTotal = 0;        // save last bpsTotal
        uint m_bpsTotal = 0;            // the number of total received bytes
        uint m_bpsMax = 0;              // the number of maximum kbps
        uint m_bpsMin = uint.MaxValue;  // the number of minimun kbps
        uint m_bpsAvg = 0;              // the number of a average kbps
        uint m_bpsLastAvg = 0;          // the number of a average kbps in last 1 sec
        // for calculating RTT
        public uint rtt;                // RTT
        public uint rttTotal = 0;       // the sum of ping
        public uint rttMin = uint.MaxValue;       // the time of minimun ping
        public uint rttMax = 0;         // the time of maximum ping
        public uint rttAvg = 0;         // the average of ping time
        public uint rttCount = 0;
        uint m_ping = 0;                // current time for calculating ping
        uint m_pingTotal = 0;           // the sum of ping
        uint m_pingMin = uint.MaxValue; // the time of minimun ping
        uint m_pingMax = 0;             // the time of maximum ping
        uint m_pingAvg = 0;             // the average of ping time
        uint m_pingCount = 0;           // the number of ping
        public DateTime LatestPingReceiveTime { get; set; }
        uint m_pingLastTotal = 0;
        uint m_lastPing = 0;
        public uint timeElapsed = 0;
        public uint framesReceiveTime = 0;// the time for receiving frames between images
        uint m_lastFrameReceiveTime = 0;
        public uint bandwidth = 0;

        public uint fpsTotal { get { return m_fpsTotal; } }
        public uint fpsMin { get { return m_fpsMin; } }
        public uint fpsMax { get { return m_fpsMax; } }
        public uint fpsAvg { get { return m_fpsAvg; } }
        public uint fpsLastAvg { get { return m_fpsLastAvg; } }
        public uint bpsTotal { get { return m_bpsTotal; } }
        public uint bpsMin { get { return m_bpsMin; } }
        public uint bpsMax { get { return m_bpsMax; } }
        public uint bpsAvg { get { return m_bpsAvg; } }
        public uint bpsLastAvg { get { return m_bpsLastAvg; } }
        public uint pingTotal { get { return m_pingTotal; } }
        public uint pingMin { get { return m_pingMin; } }
        public uint pingMax { get { return m_pingMax; } }
        public uint pingAvg { get { return m_pingAvg; } }
        public uint pingCount { get { return m_pingCount; } }

        /**
        constructor
        */
        public SRBenchmarkStatistics()
        {
            Initialize();
        }

        private void Initialize()
        {
            m_tmrCalculate = null;

            m_fpsLastTotal = 0;
            m_fpsTotal = m_fpsMax = m_fpsAvg = m_fpsLastAvg = m_bpsTotal = m_bpsMax = m_bpsAvg = 
                m_bpsLastAvg = rttCount = rttAvg = rttMax =  rttTotal = rtt = 
                m_ping = m_pingTotal = m_pingMax = m_pingAvg = m_pingCount = m_pingLastTotal =
                m_lastPing = timeElapsed = framesReceiveTime = m_lastFrameReceiveTime = bandwidth = 0;
            m_fpsMin = m_bpsMin = rttMin = m_pingMin = uint.MaxValue;
            // Time since the last ping reply is measured from this reset.
            LatestPingReceiveTime = System.DateTime.Now;
        }

        /** 
        * @brief OnCalculate timer handler
        * @param timer
        */
        private void OnCalculate(ThreadPoolTimer timer)
        {
            // Ticks from any earlier timer are ignored, so calling Start again leaves only the
            // newest timer updating the statistics.
            lock( m_lock )
            if( timer == m_tmrCalculate )
            {
                // This is incremented before Calculate runs, so the division there never divides
                // by zero. For example, 120 frames after 4 ticks gives an average of 30.
                timeElapsed++;

                // calculate statistics for fps
                m_fpsLastAvg = ( m_fpsTotal - m_fpsLastTotal ) / (uint)( m_tmrCalculate.Period.TotalSeconds );
                Calculate( m_fpsTotal, ref m_fpsLastTotal, ref m_fpsAvg, ref m_fpsMin, ref m_fpsMax );

                // calculate statistics for kbps
                m_bpsLastAvg = ( m_bpsTotal - m_bpsLastTotal ) / (uint)( m_tmrCalculate.Period.TotalSeconds );
                Calculate( m_bpsTotal, ref m_bpsLastTotal, ref m_bpsAvg, ref m_bpsMin, ref m_bpsMax );
            }
        }

        private void Calculate(   uint nTotal, ref uint nLastTotal,
                                  ref uint nAverage, ref uint nMin, ref uint nMax)
        {
            nAverage = nTotal / timeElapsed;

            // Unsigned wrap keeps the difference right if the total overflows once within an
            // interval.
            uint nDiff = nTotal - nLastTotal;
            uint nValue = nDiff / (uint)( m_tmrCalculate.Period.TotalSeconds );

            if( nValue < nMin )
            {
                nMin = nValue;
            }

            if( nValue > nMax )
            {
                nMax = nValue;
            }

            nLastTotal = nTotal;
        }

        /** 
          * @brief Start to calculate statistics
          */
        public void Start()
        {
            // reset frame receive time
            ResetFrameReceiveTime();

            // The period is exactly one second, because OnCalculate and Calculate divide by its
            // whole seconds.
            m_tmrCalculate = ThreadPoolTimer.CreatePeriodicTimer( new TimerElapsedHandler(OnCalculate), new TimeSpan(0, 0, 1) );
            LatestPingReceiveTime = DateTime.Now;
        }

        /**
        * @brief Stop to calculate statistics
        */
        public void Stop()
        {
            lock( m_lock )
            if( m_tmrCalculate != null )
            {
                m_tmrCalculate.Cancel();
                // Initialize resets every statistic and nulls the timer. A later Start then begins
                // fresh, and a second Stop or Dispose does nothing.
                Initialize();
            }
        }


        /**
        * @brief Release all resources
        */
        public void Dispose()
        {
            Stop();
        }

        /**
        * @brief increase the number of frames  
        */
        public void IncreaseFrame()
        {
            m_fpsTotal++;
        }

        /**
        * @brief increate the number of kilo bits
        */
        public void AddBytes(uint nBytes)
        {
            m_bpsTotal += nBytes;
        }

        /** 
        * @brief Reset to calculate the frame receive time
        */
        public void ResetFrameReceiveTime()
        {
            framesReceiveTime = 0;
            m_lastFrameReceiveTime = (uint)(DateTime.Now.Ticks / 10);
        }

        /**
        * @brief Update the frame receive time
        */
        public void UpdateFrameReceiveTime()
        {
            if( m_lastFrameReceiveTime > 0 )
            {
                DateTime now = DateTime.Now;

                // Timestamps are microseconds (ticks / 10) truncated to 32 bits, so they wrap
                // about every 71.6 minutes. Unsigned subtraction still gives the right interval
                // across a wrap, as long as the gap is shorter than that.
                framesReceiveTime = (uint)(now.Ticks / 10) - m_lastFrameReceiveTime;
                m_lastFrameReceiveTime = (uint)(now.Ticks / 10);
            }
        }

        public void UpdateFrameReceiveTime(uint nTime)
        {
            framesReceiveTime = nTime;
        }


        /**
        * @brief Reset to calculate ping time
        */
        public void ResetPingTime()
        {
            m_ping = (uint)(DateTime.Now.Ticks / 10);
        }

        /**
        * @brief Calculate ping time
        */
        public void AddPing()
        {
            // Zero means no ping is pending. ResetPingTime sets the start stamp, and it is cleared
            // below, so each reply is counted once.
            if( m_ping != 0 )
            {
                DateTime now = DateTime.Now;
                LatestPingReceiveTime = now;
                // Casting the difference to uint keeps its low 32 bits. That matches the truncated
                // start stamp even after a wrap.
                uint nPingTime = (uint)((now.Ticks / 10) - m_ping);
                m_pingTotal += nPingTime;
                m_pingCount++;

                // This is integer division. Pings of 100 and 205 µs average to 152.
                m_pingAvg = m_pingTotal / m_pingCount;

                if( m_pingMin == 0 || nPingTime < m_pingMin )
                {
                    m_pingMin = nPingTime;
                }

                if( nPingTime > m_pingMax )
                {
                    m_pingMax = nPingTime;
                }


                m_ping = 0;
            }
        }
    }
}

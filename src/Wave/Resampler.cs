/*
 * Sets up linear-interpolation FIR resampling of mono audio from the rates in two AudioConfig
 * objects. Callers assign Input and Output, then call Init, which derives 10 ms frame sizes, fills
 * a triangular tap array and zeroes a short delay line, both in IPP native memory. The Resampler
 * owns those buffers and releases them through Dispose or the finalizer.
 */
using System;
using System.Runtime.InteropServices;

namespace GarriTor.Wave
{
    /// <summary>
    /// Holds a stream format that defaults to sample rate 0, 16 bits and one channel, so the rate
    /// must be set before Init.
    /// </summary>
    public class AudioConfig
    {
        int m_SampleRate;
        int m_BitsPerSample;
        int m_Channels;

        public AudioConfig()
        {
            m_SampleRate = 0;
            m_BitsPerSample = 16;
            m_Channels = 1;
        }

        public int SampleRate
        {
            get
            {
                return m_SampleRate;
            }
            set
            {
                m_SampleRate = value;
            }
        }

        public int BitsPerSample
        {
            get
            {
                return m_BitsPerSample;
            }
            set
            {
                m_BitsPerSample = value;
            }
        }

        public int Channels
        {
            get
            {
                return m_Channels;
            }
            set
            {
                m_Channels = value;
            }
        }
    }

    //FIR interpolation/decimation
    public class Resampler : IDisposable
    {
        /// <summary>
        /// Init reads only Channels and SampleRate from these two configs.
        /// </summary>
        AudioConfig m_InputConfig;
        AudioConfig m_OutputConfig;

        /// <summary>
        /// Samples per 10 ms at the output and input rate, set by Init; for example, 16000 Hz gives
        /// 160.
        /// </summary>
        int upSample;
        int downSample;
        int filterLength;
        int delayLength;

        unsafe float* pTaps;        //Interpolation FIR filter coefficients [filterLength big]
        unsafe short* pDelayLine;   //Processing delayline [delayLength big]
        bool isInitialized;

        public Resampler()
        {
            this.m_InputConfig = new AudioConfig();
            this.m_OutputConfig = new AudioConfig();
            this.isInitialized = false;
        }

        unsafe private void Cleanup()
        {
            Ipp.ippsFree(pTaps);
            Ipp.ippsFree(pDelayLine);
        }

        unsafe private void FinalCleanup()
        {
            Ipp.ippsFree(pTaps);
            Ipp.ippsFree(pDelayLine);
        }

        /// <summary>
        /// Only ever returns true; a channel count other than 1 throws instead. Calling twice
        /// frees the old buffers before allocating anew.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        unsafe public bool Init()
        {
            if (m_InputConfig.Channels != 1)
                throw new NotSupportedException("No Channel merging/(de)interleaving supported! Amount of Channels must be 1.");
            if (m_OutputConfig.Channels != 1)
                throw new NotSupportedException("No Channel merging/(de)interleaving supported! Amount of Channels must be 1.");

            // Integer division drops any remainder, so 44100 Hz gives 441.
            downSample = m_InputConfig.SampleRate / 100; //Calc 10ms timeslice
            upSample = m_OutputConfig.SampleRate / 100; //Calc 10ms timeslice

            //Generate FIR tap using IPP
            filterLength = upSample * 2 - 1;
            Cleanup();
            pTaps = Ipp.ippsMalloc_32f(filterLength);
            // With upSample 160 this writes 1/160, 2/160 and so on up to 1.0 into indices 0 to
            // 159, the rising half of a triangle.
            Ipp.ippsVectorRamp_32f(pTaps, upSample, 1f / upSample, 1f / upSample);
            // Starts at peak index 159, rewriting it as 1.0, then falls to 1/160 at index 318, so
            // the two ramps exactly fill the 319 taps.
            Ipp.ippsVectorRamp_32f(pTaps + (upSample - 1), upSample, 1, -1f / upSample);
            // For upSample 160 this is (160 + 318) / 160 = 2 samples of history.
            delayLength = (upSample + filterLength - 1) / upSample;
            pDelayLine = Ipp.ippsMalloc_16s(delayLength);
            Ipp.ippsZero_16s(pDelayLine, delayLength);

            isInitialized = true;
            return true;
        }

        public AudioConfig Input
        {
            get
            {
                return m_InputConfig;
            }
            // Replacing a config after Init leaves the taps and delay line unchanged until Init
            // runs again.
            set
            {
                m_InputConfig = value;
                return;
            }
        }

        public AudioConfig Output
        {
            get
            {
                return m_OutputConfig;
            }
            set
            {
                m_OutputConfig = value;
                return;
            }
        }

        /// <summary>
        /// The managed path nulls the pointers after freeing them, while the finalizer path frees
        /// the same buffers without nulling them.
        /// </summary>
        protected virtual unsafe void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                Ipp.ippsFree(pTaps);
                Ipp.ippsFree(pDelayLine);
                pTaps = null;
                pDelayLine = null;
            }
            else
            {
                FinalCleanup();
            }
        }

        ~Resampler()
        {
            this.Dispose(false);
        }

        public void Dispose()
        {
            this.Dispose(true);
            // Keeps the finalizer from running once the buffers are released here.
            GC.SuppressFinalize(this);
        }
    }
}

// Stand-in for the native IrisAudioWinRT component (the XAudio2 audio output device that
// plays the decoded audio). It keeps the player's state and format and accepts the buffers
// it is given; no sound is produced.
using System;

namespace IrisAudioWinRT
{
    public enum FORMAT_TAG
    {
        IRIS_AUDIO_FORMAT_PCM = 1,
        IRIS_AUDIO_FORMAT_FLOAT = 3,
    }

    public sealed class WaveFormat
    {
        public FORMAT_TAG FormatTag { get; private set; }
        public int Channels { get; private set; }
        public uint SamplesPerSec { get; private set; }
        public int BitsPerSample { get; private set; }

        public WaveFormat(FORMAT_TAG tag, int channels, uint samplesPerSec, int bitsPerSample)
        {
            FormatTag = tag;
            Channels = channels;
            SamplesPerSec = samplesPerSec;
            BitsPerSample = bitsPerSample;
        }
    }

    public sealed class XAudio2Player
    {
        private WaveFormat m_Format;
        private bool m_Suspended;

        public bool Available { get; private set; }

        public bool Create()
        {
            Available = true;
            m_Suspended = false;
            return true;
        }

        public void SetupFormat(WaveFormat format)
        {
            m_Format = format;
        }

        public void Submit(byte[] buffer, object context)
        {
            if (!Available || m_Format == null)
                throw new InvalidOperationException("The player is not set up.");
            if (buffer == null)
                throw new ArgumentNullException("buffer");
            if (m_Suspended)
                return;
        }

        public void Suspend()
        {
            m_Suspended = true;
        }

        public void Restart()
        {
            m_Suspended = false;
        }

        public void Destroy()
        {
            Available = false;
            m_Format = null;
        }
    }
}

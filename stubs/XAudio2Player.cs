// Stand-in for the native IrisAudioWinRT component (the XAudio2 audio output device that
// plays the decoded audio). It keeps the player's state and accepts the buffers it is given
// once a format is set; no sound is produced.
using System;

namespace IrisAudioWinRT
{
    public enum FORMAT_TAG
    {
        IRIS_AUDIO_FORMAT_PCM = 1,
        IRIS_AUDIO_FORMAT_FLOAT = 3,
    }

    // Nothing is played, so nothing of the format is read back; the player only needs one set.
    public sealed class WaveFormat
    {
        public WaveFormat(FORMAT_TAG tag, int channels, uint samplesPerSec, int bitsPerSample)
        {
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

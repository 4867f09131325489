// Stand-in for the native libceltWinRT component (the CELT audio codec that decodes the
// streamer's audio packets). No package provides a CELT decoder, so this one checks its
// arguments and yields silence of the frame size given to Create. The third argument of
// Decode/DecodeFloat is the compressed packet's length in bytes (a CELT frame is not
// self-delimiting, so the decoder is told how many bytes of data make up the packet).
using System;

namespace libceltWinRT
{
    public sealed class Decoder
    {
        private int m_Channels;
        private int m_FrameSize;
        private bool m_Created;

        public bool Create(int sampleRate, int frameSize, int channels)
        {
            if (sampleRate <= 0 || frameSize <= 0 || channels <= 0)
                return false;
            m_Channels = channels;
            m_FrameSize = frameSize;
            m_Created = true;
            return true;
        }

        // 16-bit samples: frame size x channels x 2 bytes.
        public bool Decode(byte[] data, byte[] pcm, int length)
        {
            return Silence(data, length, pcm, m_FrameSize * m_Channels * 2);
        }

        // 32-bit float samples: frame size x channels x 4 bytes.
        public bool DecodeFloat(byte[] data, byte[] pcm, int length)
        {
            return Silence(data, length, pcm, m_FrameSize * m_Channels * 4);
        }

        public void Destroy()
        {
            m_Created = false;
        }

        private bool Silence(byte[] data, int length, byte[] pcm, int nBytes)
        {
            if (!m_Created || data == null || length <= 0 || length > data.Length || pcm == null || nBytes > pcm.Length)
                return false;
            Array.Clear(pcm, 0, nBytes);
            return true;
        }
    }
}

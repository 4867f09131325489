/*
 * Decodes audio packets from the remote stream and plays them through a native player. The first
 * packet sets up the decoder, player and a ring of five output buffers; once setup succeeds, the
 * setup delegate is swapped for one that does nothing, so later packets go straight to decoding.
 * Each packet is decoded into the next ring slot, submitted for playback, and the slot index wraps
 * at five. Stop blocks new packets and suspends playback, Restart re-arms the full setup for the
 * next packet, and Destroy releases the native objects.
 */
using System;
using System.Collections.Generic;
using System.Text;


namespace IrisClientMetro
{
    public sealed class PageRemoteAudio
    {
        private bool m_Stop = false;
        private const int MAX_WAV_DECODED = 5;
        private libceltWinRT.Decoder m_Decoder = null;
        private IrisAudioWinRT.XAudio2Player m_Player = null;
        /// <summary>
        /// Output ring; a slot is written again only after four more packets have used the other
        /// slots.
        /// </summary>
        private List<byte[]> m_WavDecoded = new List<byte[]>(MAX_WAV_DECODED);
        private int m_IndexToPlay = 0;
        private ushort m_FrameSize = 0;
        private ushort m_Channels = 2;
        private bool m_IsAudioFloat = true;

        private delegate bool DelegateInitObjects(AudioFormat format);
        private delegate bool DelegateDecode(byte[] Data, byte[] pcm, int frame_size);
        private DelegateInitObjects m_InitObjects = null;
        private DelegateDecode m_DelegateDecode = null;

        public PageRemoteAudio()
        {
            m_Decoder = new libceltWinRT.Decoder();
            m_Player = new IrisAudioWinRT.XAudio2Player();
            m_InitObjects = new DelegateInitObjects(InitObjects);
        }

        private bool InitObjects(AudioFormat format)
        {
            // only support 32bit audio format.
            if (format.bitspersample != 32)
                return false;

            if (this.m_Decoder.Create((int)format.sample, format.framesize, this.m_Channels) == false)
                return false;

            this.m_FrameSize = format.framesize;
           
            for (int i = 0; i < MAX_WAV_DECODED; ++i)
                this.m_WavDecoded.Add(new byte[format.framesize * (format.bitspersample / 8) * this.m_Channels]);

            this.m_IndexToPlay = 0;

            this.m_IsAudioFloat = (32 == format.bitspersample);
            IrisAudioWinRT.FORMAT_TAG formatTag;
            if (this.m_IsAudioFloat)
            {
                this.m_DelegateDecode = new DelegateDecode(this.m_Decoder.DecodeFloat);
                formatTag = IrisAudioWinRT.FORMAT_TAG.IRIS_AUDIO_FORMAT_FLOAT;
            }
            else
            {
                this.m_DelegateDecode = new DelegateDecode(this.m_Decoder.Decode);
                formatTag = IrisAudioWinRT.FORMAT_TAG.IRIS_AUDIO_FORMAT_PCM;
            }

            bool status = this.m_Player.Create();
            if (status)
            {
                this.m_Player.SetupFormat(new IrisAudioWinRT.WaveFormat(formatTag, this.m_Channels, format.sample, format.bitspersample));
                // After this swap, setup does not run again until Restart puts InitObjects back;
                // if Create failed, setup is tried again on the next packet.
                this.m_InitObjects = new DelegateInitObjects(InitObjectsFake);
            }

            return status;
        }

        private bool InitObjectsFake(AudioFormat format)
        {
            return true;
        }

        public void OnStream(NetworkingCmdItem item, object objData, int nErrCode)
        {
            if (this.m_Stop == true)
                return;

            // nErrCode is always 0 now
            if (nErrCode != 0)
            {
                return;
            }

            AudioParamWrapper package = objData as AudioParamWrapper;
            if (package == null)
            {
                return;
            }

            // filter out zero length package and objects failed to initialize
            if (2 >= package.package.size || this.m_InitObjects(package.format) == false)
                return;

            try
            {
                // The packet's size goes in as the third argument, and the decoded output lands in
                // the current ring slot.
                this.m_DelegateDecode(package.package.data, this.m_WavDecoded[this.m_IndexToPlay], (int)package.package.size);
                

                package.package.data = null;

                // A failed Submit is caught here, so the ring index still advances past this slot.
                try
                {
                    this.m_Player.Submit(this.m_WavDecoded[this.m_IndexToPlay], null);
                }
                catch (Exception e)
                {
                    App.logManager.Log(this, LogManager.LogLevel.LOG_LEVEL_WARNING, string.Format("PageRemoteAudio.OnStream exception: {0}", e.Message));
                }

                this.m_IndexToPlay++;
                if (MAX_WAV_DECODED <= this.m_IndexToPlay)
                    this.m_IndexToPlay = 0;
            }
            catch (Exception e)
            {
                App.logManager.Log(this, LogManager.LogLevel.LOG_LEVEL_WARNING, string.Format("PageRemoteAudio.OnStream exception: {0}", e.Message));
            }
        }

        /// <summary>
        /// Leaves the player and decoder null, so neither Stop nor Restart can reach the released
        /// objects afterwards.
        /// </summary>
        public void Destroy()
        {
            this.m_Stop = true;
            this.m_Player.Destroy();
            this.m_Decoder.Destroy();
            this.m_Player = null;
            this.m_Decoder = null;
        }

        public void Stop()
        {
            this.m_Stop = true;
            // OnStream stops taking packets even when the player is not available to suspend.
            if (this.m_Player != null && this.m_Player.Available)
            {
                this.m_Player.Suspend();
            }
        }

        public void Restart()
        {
            // Setting the real setup delegate again makes the next packet rebuild the decoder,
            // buffers and player format.
            this.m_InitObjects = new DelegateInitObjects(InitObjects);
            this.m_IndexToPlay = 0;
            this.m_Stop = false;
            // A failed Create may have added more than one set of buffers; all are dropped.
            this.m_WavDecoded.Clear();

            this.m_Player.Restart();
        }
    }
}

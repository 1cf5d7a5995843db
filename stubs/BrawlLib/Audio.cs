// Stand-in for the outside library's audio code: a .wav read through NAudio, and an encoder
// that writes a real BRSTM with the 16-bit PCM codec (DSP-ADPCM is not rebuilt), in the layout
// of brstm-pcm16.md: big-endian, chunks on 0x20 boundaries, blocks of 0x1000 samples.
using System;
using System.Audio;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using BrawlLib.IO;
using NAudio.Wave;

namespace System.Audio
{
    public interface IAudioStream : IDisposable
    {
        int Channels { get; }
        int Frequency { get; }
        /// <summary>Samples per channel.</summary>
        int Samples { get; }
        /// <summary>The 16-bit samples, channels interleaved.</summary>
        short[] Data { get; }
        bool IsLooping { get; set; }
        int LoopStartSample { get; set; }
        int LoopEndSample { get; set; }
    }

    public class WAV : IAudioStream
    {
        public int Channels { get; private set; }
        public int Frequency { get; private set; }
        public int Samples { get; private set; }
        public short[] Data { get; private set; }
        public bool IsLooping { get; set; }
        public int LoopStartSample { get; set; }
        public int LoopEndSample { get; set; }

        public static IAudioStream FromFile(string path)
        {
            using (WaveFileReader reader = new WaveFileReader(path))
            {
                ISampleProvider provider = reader.ToSampleProvider();
                float[] buffer = new float[reader.SampleCount * reader.WaveFormat.Channels];
                int count = 0, read;
                while (count < buffer.Length && (read = provider.Read(buffer, count, buffer.Length - count)) > 0)
                    count += read;
                WAV wav = new WAV { Channels = reader.WaveFormat.Channels, Frequency = reader.WaveFormat.SampleRate, Data = new short[count] };
                for (int i = 0; i < count; i++)
                    wav.Data[i] = (short)Math.Max(short.MinValue, Math.Min(short.MaxValue, Math.Round(buffer[i] * 32768.0)));
                wav.Samples = count / wav.Channels;
                return wav;
            }
        }

        public void Dispose() { }
    }
}

namespace BrawlLib.IO
{
    /// <summary>Encoded bytes in unmanaged memory, freed on Dispose.</summary>
    public class FileMap : IDisposable
    {
        public IntPtr Address { get; private set; }
        public int Length { get; private set; }

        internal FileMap(byte[] data)
        {
            Length = data.Length;
            Address = Marshal.AllocHGlobal(Length);
            Marshal.Copy(data, 0, Address, Length);
        }

        public void Dispose()
        {
            Marshal.FreeHGlobal(Address);
            Address = IntPtr.Zero;
        }
    }
}

namespace BrawlLib.Wii.Audio
{
    public static class RSTMConverter
    {
        private const int BlockSamples = 0x1000, BlockSize = 0x2000;

        /// <summary>When the stream loops, it ends at its loop end.</summary>
        public static FileMap Encode(IAudioStream stream, ProgressWindow progress)
        {
            // progress is never read in this stub, whereas BrawlLib's encoder reports its progress
            // through it.
            int channels = stream.Channels;
            int samples = stream.IsLooping ? Math.Min(stream.LoopEndSample, stream.Samples) : stream.Samples;
            int blocks = (samples + BlockSamples - 1) / BlockSamples;
            int lastSamples = samples - (blocks - 1) * BlockSamples, lastSize = lastSamples * 2, lastPadded = (lastSize + 0x1F) & ~0x1F;
            int headLength = (8 + 0x60 + channels * (8 + 0x38) + 0x1F) & ~0x1F;
            int dataOffset = 0x40 + headLength, dataLength = 0x20 + ((blocks - 1) * BlockSize + lastPadded) * channels;
            byte[] file = new byte[dataOffset + dataLength];

            Put(file, 0, 0x5253544D, 4); // "RSTM"
            Put(file, 4, 0xFEFF0100, 4);
            Put(file, 8, file.Length, 4);
            Put(file, 0xC, 0x00400002, 4);
            Put(file, 0x10, 0x40, 4);
            Put(file, 0x14, headLength, 4);
            Put(file, 0x20, dataOffset, 4);
            Put(file, 0x24, dataLength, 4);

            Put(file, 0x40, 0x48454144, 4); // "HEAD"
            Put(file, 0x44, headLength, 4);
            int b = 0x48; // HEAD references count from here
            Reference(file, b, 0x18);
            Reference(file, b + 8, 0x4C);
            Reference(file, b + 0x10, 0x5C);
            int info = b + 0x18;
            file[info] = 1; // PCM16
            file[info + 1] = (byte)(stream.IsLooping ? 1 : 0);
            file[info + 2] = (byte)channels;
            Put(file, info + 4, stream.Frequency, 2);
            Put(file, info + 8, stream.LoopStartSample, 4);
            Put(file, info + 0xC, samples, 4);
            Put(file, info + 0x10, dataOffset + 0x20, 4);
            Put(file, info + 0x14, blocks, 4);
            Put(file, info + 0x18, BlockSize, 4);
            Put(file, info + 0x1C, BlockSamples, 4);
            Put(file, info + 0x20, lastSize, 4);
            Put(file, info + 0x24, lastSamples, 4);
            Put(file, info + 0x28, lastPadded, 4);
            file[b + 0x4C] = 1; // one track
            Reference(file, b + 0x50, 0x58);
            file[b + 0x58] = (byte)Math.Min(channels, 2);
            file[b + 0x5A] = (byte)(channels > 1 ? 1 : 0);
            file[b + 0x5C] = (byte)channels;
            for (int c = 0; c < channels; c++)
            {
                int record = 0x60 + 8 * channels + 0x38 * c;
                Reference(file, b + 0x60 + 8 * c, record);
                Reference(file, b + record, record + 8);
            }

            Put(file, dataOffset, 0x44415441, 4); // "DATA"
            Put(file, dataOffset + 4, dataLength, 4);
            Put(file, dataOffset + 8, 0x18, 4);
            int at = dataOffset + 0x20;
            for (int block = 0; block < blocks; block++)
            {
                bool last = block == blocks - 1;
                for (int c = 0; c < channels; c++, at += last ? lastPadded : BlockSize)
                    for (int i = 0; i < (last ? lastSamples : BlockSamples); i++)
                        Put(file, at + 2 * i, stream.Data[(block * BlockSamples + i) * channels + c], 2);
            }
            return new FileMap(file);
        }

        private static void Reference(byte[] file, int at, int offset)
        {
            Put(file, at, 0x01000000, 4);
            Put(file, at + 4, offset, 4);
        }

        private static void Put(byte[] file, int at, long value, int size)
        {
            for (int i = size - 1; i >= 0; i--, value >>= 8)
                file[at + i] = (byte)value;
        }
    }
}

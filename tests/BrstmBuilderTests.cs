/*
 * Tests the BRSTM builder end to end. Each test writes a 5000-frame stereo 16-bit wave at 32000 Hz
 * to a temporary file and runs the builder's entry point with arguments. It then reads the output
 * back big-endian to check the loop, the header and every sample. Dispose deletes both temporary
 * files.
 */
using System;
using System.IO;
using System.Linq;
using NAudio.Wave;
using Xunit;

public class BrstmBuilderTests : IDisposable
{
    private const int Samples = 5000;
    private readonly string input = Path.GetTempFileName();
    private readonly string output = Path.GetTempFileName();

    public BrstmBuilderTests()
    {
        // Interleaved sample n holds n*7-20000, so the left and right channels differ. Values past
        // 32767 wrap on the short cast, and the checks cast the same way.
        using (var writer = new WaveFileWriter(input, new WaveFormat(32000, 16, 2)))
            writer.WriteSamples(Enumerable.Range(0, Samples * 2).Select(i => (short)(i * 7 - 20000)).ToArray(), 0, Samples * 2);
    }

    public void Dispose()
    {
        File.Delete(input);
        File.Delete(output);
    }

    /// <summary>
    /// Invokes the builder's entry point by reflection, passing args as its one parameter. The cast
    /// requires that entry point to return an int exit code.
    /// </summary>
    private static int Main(params string[] args)
    {
        return (int)typeof(StandaloneBRSTMBuilder.Form1).Assembly.EntryPoint.Invoke(null, new object[] { args });
    }

    private static int Read(byte[] file, int at, int size)
    {
        int value = 0;
        for (int i = 0; i < size; i++)
            value = (value << 8) | file[at + i];
        return value;
    }

    // Loop flag, loop start and total samples from the stream info in the HEAD chunk.
    private int[] Loop(params string[] loopArgs)
    {
        Assert.Equal(0, Main(new[] { input, output }.Concat(loopArgs).ToArray()));
        byte[] file = File.ReadAllBytes(output);
        // Offsets count from 0x48, and the first reference's offset sits at 0x4C, which leads to
        // the stream info.
        int info = 0x48 + Read(file, 0x4C, 4);
        return new[] { file[info + 1], Read(file, info + 8, 4), Read(file, info + 0xC, 4) };
    }

    [Fact]
    public void WritesTheLoopThatTheArgumentsAskFor()
    {
        // No loop arguments loop the whole song, -1 turns looping off, and 100 4000 loops from 100
        // with the sample count cut to 4000.
        Assert.Equal(new[] { 1, 0, Samples }, Loop());
        Assert.Equal(new[] { 0, 0, Samples }, Loop("-1"));
        Assert.Equal(new[] { 1, 100, 4000 }, Loop("100", "4000"));
    }

    [Fact]
    public void KeepsTheSamplesInTheDataChunk()
    {
        Assert.Equal(0, Main(input, output));
        byte[] file = File.ReadAllBytes(output);
        Assert.Equal("RSTM", System.Text.Encoding.ASCII.GetString(file, 0, 4));
        Assert.Equal(file.Length, Read(file, 8, 4));
        int info = 0x48 + Read(file, 0x4C, 4);
        Assert.Equal(new[] { 1, 2 }, new int[] { file[info], file[info + 2] });
        Assert.Equal(32000, Read(file, info + 4, 2));
        int audio = Read(file, info + 0x10, 4);
        // Blocks of 0x1000 samples: channel 0's, then channel 1's; the last block padded to 0x20.
        int lastPadded = Read(file, info + 0x28, 4);
        for (int i = 0; i < Samples; i++)
            for (int c = 0; c < 2; c++)
            {
                // For 5000 samples, channel 1's first block starts at 0x2000. The last block
                // starts at 0x4000 and holds 904 samples, 1808 bytes padded to 0x720, so its
                // channel 1 starts at 0x4720.
                int at = audio + (i < 0x1000 ? c * 0x2000 + 2 * i : 0x4000 + c * lastPadded + 2 * (i - 0x1000));
                Assert.Equal((short)((i * 2 + c) * 7 - 20000), (short)Read(file, at, 2));
            }
    }

    [Fact]
    public void AnswersHelpAndMistakes()
    {
        Assert.Equal(0, Main("--help"));
        Assert.Equal(0, Main("/?"));
        foreach (var args in new[] { new[] { input }, new[] { input, output, "start" }, new[] { input, output, "0", "end" } })
        {
            int code = 0;
            // A missing output or a non-numeric loop bound must bring up the program's form and
            // end with exit code 1.
            Assert.Equal("Standalone BRSTM Builder", Modal.ReadAndCancel(() => code = Main(args), f => f.Text));
            Assert.Equal(1, code);
        }
    }

    [Fact]
    public void WritesNothingWhenTheDialogIsCancelled()
    {
        int code = -1;
        Assert.NotNull(Modal.ReadAndCancel(() => code = Main(), f => f.Text));
        Assert.Equal(0, code);
        Assert.False(File.Exists("out_failsafe.brstm"));
    }
}

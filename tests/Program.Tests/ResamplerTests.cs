/*
 * Tests Resampler.Init in two ways. A mono 44100 to 48000 Hz setup must succeed and build 959
 * triangular taps, which the test reads from private fields through reflection. Setting two
 * channels on either input or output must make Init throw NotSupportedException.
 */
using System;
using System.Reflection;
using GarriTor.Imaging;
using GarriTor.Wave;
using Xunit;

public class ResamplerTests
{
    static Resampler Mono(int input, int output)
    {
        Resampler resampler = new Resampler();
        resampler.Input.SampleRate = input;
        resampler.Output.SampleRate = output;
        return resampler;
    }

    [Fact]
    public unsafe void InitBuildsTriangularTaps()
    {
        new ImageTools();
        using (Resampler resampler = Mono(44100, 48000))
        {
            Assert.True(resampler.Init());

            BindingFlags flags = BindingFlags.NonPublic | BindingFlags.Instance;
            int length = (int)typeof(Resampler).GetField("filterLength", flags).GetValue(resampler);
            // Pointer.Unbox turns the boxed pointer from GetValue back into a float*, so the taps
            // must be read before Dispose.
            float* taps = (float*)Pointer.Unbox(typeof(Resampler).GetField("pTaps", flags).GetValue(resampler));
            Assert.Equal(959, length);
            for (int i = 0; i < length; i++)
            {
                // The taps rise then fall, each divided by 480: i=0 gives 1/480, i=479 gives
                // 480/480=1, i=958 gives 1/480.
                Assert.Equal(Math.Min(i + 1, 959 - i) / 480f, taps[i], 1e-5f);
            }
            resampler.Dispose();
        }
    }

    [Fact]
    public void InitRejectsStereo()
    {
        using (Resampler input = Mono(44100, 48000))
        {
            input.Input.Channels = 2;
            Assert.Throws<NotSupportedException>(() => input.Init());
        }
        using (Resampler output = Mono(44100, 48000))
        {
            output.Output.Channels = 2;
            Assert.Throws<NotSupportedException>(() => output.Init());
        }
    }
}

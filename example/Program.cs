/*
 * Configures two 44100 Hz to 48000 Hz resamplers. It prints what Init returns for the mono one,
 * and prints the NotSupportedException message when two output channels are set.
 */
using System;
using GarriTor.Imaging;
using GarriTor.Wave;

class Example
{
    static void Main()
    {
        new ImageTools();

        using (Resampler resampler = new Resampler())
        {
            resampler.Input.SampleRate = 44100;
            resampler.Output.SampleRate = 48000;
            Console.WriteLine("Mono 44100 Hz to 48000 Hz, Init: " + resampler.Init());
        }

        using (Resampler stereo = new Resampler())
        {
            stereo.Input.SampleRate = 44100;
            stereo.Output.SampleRate = 48000;
            stereo.Output.Channels = 2;
            // Catching the exception lets the program print its message and exit normally instead
            // of ending with an unhandled exception.
            try
            {
                stereo.Init();
            }
            catch (NotSupportedException e)
            {
                Console.WriteLine("2-channel output: " + e.Message);
            }
        }
    }
}

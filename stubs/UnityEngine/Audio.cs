// Stand-in for Unity's audio and for the microphone device, not Unity itself: clips play on the
// stand-in's clock, the microphone hears the WAV files the host names. Only the members that the
// game's scripts call; the FFT and its window are handed to MathNet.Numerics, WAV reading to NAudio.
using System;
using System.Linq;
using System.Numerics;
using MathNet.Numerics;
using MathNet.Numerics.IntegralTransforms;
using NAudio.Wave;

namespace UnityEngine
{
    /// <summary>Only Blackman is offered, the one window the scripts ask for.</summary>
    public enum FFTWindow
    {
        Blackman
    }

    public static class AudioSettings
    {
        public static int outputSampleRate => 44100;
    }

    public class AudioClip : Object
    {
        internal float[] data;

        public int samples { get; private set; }
        public int channels { get; private set; }
        public int frequency { get; private set; }
        public float length => (float)samples / frequency;

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, samples = lengthSamples, channels = channels, frequency = frequency, data = new float[lengthSamples * channels] };

        /// <summary>Copies the clip's interleaved samples from offsetSamples on into data.</summary>
        public bool GetData(float[] data, int offsetSamples)
        {
            Array.Copy(this.data, offsetSamples * channels, data, 0, Math.Min(data.Length, this.data.Length - offsetSamples * channels));
            return true;
        }

        public bool SetData(float[] data, int offsetSamples)
        {
            Array.Copy(data, 0, this.data, offsetSamples * channels, Math.Min(data.Length, this.data.Length - offsetSamples * channels));
            return true;
        }
    }

    public class AudioSource : Component
    {
        public AudioClip clip;
        double startedAt = double.NaN;

        public bool isPlaying => clip != null && Engine.now - startedAt < clip.length;

        public void Play() => startedAt = Engine.now;

        /// <summary>The last samples.Length samples played on the channel, at the output sample rate.</summary>
        public void GetOutputData(float[] samples, int channel)
        {
            Array.Clear(samples);
            if (!isPlaying)
            {
                return;
            }
            int rate = AudioSettings.outputSampleRate;
            for (int i = 0; i < samples.Length; i++)
            {
                double t = Engine.now - startedAt - (double)(samples.Length - i) / rate;
                long index = (long)Math.Floor(t * clip.frequency);
                if (index >= 0 && index < clip.samples)
                {
                    samples[i] = clip.data[index * clip.channels + channel];
                }
            }
        }

        /// <summary>
        /// Magnitudes of spectrum.Length bins from 0 to half the output sample rate, from a
        /// Blackman-windowed FFT of the last 2 x spectrum.Length samples played.
        /// </summary>
        public void GetSpectrumData(float[] spectrum, int channel, FFTWindow window)
        {
            float[] played = new float[spectrum.Length * 2];
            GetOutputData(played, channel);
            double[] blackman = Window.Blackman(played.Length);
            Complex[] bins = played.Select((s, i) => new Complex(s * blackman[i], 0)).ToArray();
            Fourier.Forward(bins, FourierOptions.NoScaling);
            for (int k = 0; k < spectrum.Length; k++)
            {
                spectrum[k] = (float)(bins[k].Magnitude / spectrum.Length);
            }
        }
    }

    /// <summary>The microphone device: each recording is the next of Engine.MicrophoneFiles, in turn.</summary>
    public static class Microphone
    {
        internal static int next;

        /// <summary>
        /// A clip of lengthSec seconds at frequency, filled at once from the first channel of the next
        /// WAV file; silence when the host named none.
        /// </summary>
        public static AudioClip Start(string deviceName, bool loop, int lengthSec, int frequency)
        {
            AudioClip clip = AudioClip.Create("Microphone", lengthSec * frequency, 1, frequency, false);
            if (Engine.MicrophoneFiles.Count == 0)
            {
                return clip;
            }
            using WaveFileReader reader = new WaveFileReader(Engine.MicrophoneFiles[next++ % Engine.MicrophoneFiles.Count]);
            int channels = reader.WaveFormat.Channels, rate = reader.WaveFormat.SampleRate;
            float[] wav = new float[reader.SampleCount * channels];
            int frames = reader.ToSampleProvider().Read(wav) / channels;
            for (int i = 0; i < clip.samples && (long)i * rate / frequency < frames; i++)
            {
                clip.data[i] = wav[(long)i * rate / frequency * channels];
            }
            return clip;
        }
    }
}

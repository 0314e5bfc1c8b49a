using UnityEngine;

/// <summary>
/// Each frame, measures the loudness and spectrum of whatever the AudioSource is outputting.
/// </summary>
public class AudioClipAnalyzer : MonoBehaviour
{
    private const int SAMPLE_SIZE = 4096;
    private const int BANDS_AMOUNT = 11;
    public float rmsValue;
    public float dbValue;
    public float pitchValue;

    private AudioSource source;
    private float[] samples;

    public float[] spectrum;
    public float[] frequencyBand;
    private float sampleRate;

    private Transform[] visualList;
    private float[] visualScale;
    private int amnVisual = 64;

    void Start()
    {
        source = GetComponent<AudioSource>();

        // GetSpectrumData needs a power-of-two length between 64 and 8192, and 4096 fits.
        samples = new float[SAMPLE_SIZE];
        spectrum = new float[SAMPLE_SIZE];
        frequencyBand = new float[BANDS_AMOUNT];
        sampleRate = AudioSettings.outputSampleRate;
    }

    void Update()
    {
        AnalyzeSound();
    }

    /// <summary>
    /// Analyzes the active clip in the audiosource, use getspectrum instead for 
    /// microphone input
    /// </summary>
    void AnalyzeSound()
    {
        // Channel 0 only.
        source.GetOutputData(samples, 0);
        int i = 0;
        float sum = 0;
        for (; i < SAMPLE_SIZE; i++)
        {
            sum += samples[i] * samples[i];
        }
        rmsValue = Mathf.Sqrt(sum / SAMPLE_SIZE);
        // 0.1 RMS is the 0 dB reference: 0.01 gives -20 dB. Silence gives RMS 0, and Log10(0) is
        // negative infinity.
        dbValue = 20 * Mathf.Log10(rmsValue / 0.1f);

        source.GetSpectrumData(spectrum, 0, FFTWindow.Blackman);

        // The pitch is the frequency of the loudest bin; the bins span 0 to half the sample rate.
        int loudest = 0;
        for (i = 1; i < SAMPLE_SIZE; i++)
        {
            if (spectrum[i] > spectrum[loudest])
            {
                loudest = i;
            }
        }
        pitchValue = loudest * (sampleRate / 2) / SAMPLE_SIZE;

        UpdateFrequencyBand();
    }

    /// <summary>
    /// Updates all the frequency bands
    /// </summary>

    void UpdateFrequencyBand()
    {
        int count = 0;
        for (int i = 0; i < BANDS_AMOUNT; i++)
        {
            float avarage = 0;
            // Band widths double: 2, 4, 8 bins and so on.
            int binCount = (int)Mathf.Pow(2, i) * 2;
            for (int j = 0; j < binCount; j++)
            {
                // Each bin is weighted by its index, so higher bins count more.
                avarage += spectrum[count] * (count);
                count++;
            }
            // count is the running total of bins across all bands, not this band's width. e.g.
            // band 1 divides by 6.
            avarage /= count;
            frequencyBand[i] = avarage * 100;
        }
    }

    /// <summary>
    /// Shows the samples as amnVisual bars, made once beside this object; each bar's height is the
    /// mean loudness of its share of the samples.
    /// </summary>
    public void Visualize(float[] samples)
    {
        if (visualList == null)
        {
            visualList = new Transform[amnVisual];
            visualScale = new float[amnVisual];
            for (int i = 0; i < amnVisual; i++)
            {
                visualList[i] = new GameObject("Bar " + i).transform;
                visualList[i].position = transform.position + Vector3.right * i;
            }
        }

        int share = samples.Length / amnVisual;
        for (int i = 0; i < amnVisual; i++)
        {
            float sum = 0;
            for (int j = 0; j < share; j++)
            {
                sum += Mathf.Abs(samples[i * share + j]);
            }
            visualScale[i] = sum / share;
            visualList[i].localScale = new Vector3(1, visualScale[i], 1);
        }
    }
}

/*
 * Drives emissive materials from the music spectrum. IEqualizer samples the audio source's
 * spectrum every delay seconds and, when enabled, writes an intensity and a colour to each
 * collected child material whose shader name is in shaders. Subclasses supply the intensity and a
 * frequency measure, and the frequency decides how far the colour swings toward changeColor.
 * initEqualizer allocates the sample buffer and picks the audio source; until audioTrack is set,
 * the loop only waits. Live instances are kept in the static equalizers list and follow
 * QuickMenu's equalizer toggle.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public abstract class IEqualizer : MonoBehaviour
{
    /// <summary>
    /// One palette step: a resting colour, a colour pushed toward on loud frames, and how many
    /// seconds the step lasts before the next one.
    /// </summary>
    [System.Serializable]
    public class ColorLerp
    {
        public Color32 baseColor, changeColor;
        public float deltaTime;
    }

    public static List<IEqualizer> equalizers = new List<IEqualizer>();
    public float minIntensivity;
    public ColorLerp[] colors;
    public string[] shaders;

    protected AudioSource audioTrack;
    protected float[] samples;
    protected List<Material> materials = new List<Material>();
    public IShip ship;
    /// <summary>
    /// The length of the spectrum buffer; Unity's GetSpectrumData needs a power of two between 64
    /// and 8192.
    /// </summary>
    public int sampleRatio = 64;
    public float threshold = 0.75f;
    public float sensitivity = 4.0f;
    public ColorLerp currentTo;
    public Color32 currentFrom;
    public float delay = 0.03f;

    private int index = 0;
    private float timer;

    protected bool useEqualizer = false;

    public abstract float calculateIntensity();
    public abstract float calculateFrequency();

    public void Start()
    {
        // Paired with the unsubscribe and list removal in OnDestroy.
        QuickMenu.OnEqualizerEvent += onEqualizerChange;
        equalizers.Add(this);
        findEmmisiveShaders();
        StopCoroutine("startEqualizer");
        StartCoroutine("startEqualizer");
    }

    void OnDestroy()
    {
        QuickMenu.OnEqualizerEvent -= onEqualizerChange;
        equalizers.Remove(this);
    }

	private void onEqualizerChange(bool isOn)
	{
        UseEqualizer = isOn;
        // Coroutines stop when an object is inactive. Each toggle and OnEnable starts the loop
        // over, so only one runs at a time.
        if (gameObject.active)
        {
            StopCoroutine("startEqualizer");
            StartCoroutine("startEqualizer");
        }
    }

    void OnEnable()
    {
        StopCoroutine("startEqualizer");
        StartCoroutine("startEqualizer");
    }

    protected IEnumerator startEqualizer()
    {
        while (true)
        {
            if (useEqualizer && audioTrack && audioTrack.clip)
            {
                audioTrack.GetSpectrumData(samples, 0, FFTWindow.BlackmanHarris);
                // minIntensivity is added as a floor on top of the subclass intensity.
                setEmmisiveShaderValues(calculateIntensity() + minIntensivity, calculateColor());
            }

            yield return new WaitForSeconds(delay);
        }
    }

    protected Color32 calculateColor()
    {
        Color32 result = new Color32();
        if (samples != null && samples.Length > 0)
        {
            float frequency = calculateFrequency();

            // After currentTo.deltaTime seconds, index moves to the next palette entry and wraps
            // after the last; with three colours it runs 0, 1, 2, 0.
            if (Time.time - timer >= currentTo.deltaTime)
            {
                index++;
                if (index >= colors.Length) index = 0;
                timer = Time.time;
                currentTo = colors[index];
            }

            // currentFrom is stored, so the resting colour carries over between calls while it
            // eases toward the base colour.
            result = currentFrom = Color32.Lerp(currentFrom, currentTo.baseColor, Time.deltaTime);
            if (frequency > threshold)
            {
                // Above threshold, the colour swings toward changeColor by frequency /
                // sensitivity; a frequency of 2 with sensitivity 4 goes halfway.
                result = Color32.Lerp(currentFrom, currentTo.changeColor, Mathf.Clamp(frequency / sensitivity, 0, 1));
            }
        }
        return result;
    }

    public void initEqualizer()
    {
        // startEqualizer fills this buffer; calculateColor and the subclasses read it.
        samples = new float[sampleRatio];
        currentFrom = colors[0].baseColor;
        // index keeps its current value, which is 0 on the first call.
        currentTo = colors[index];
        timer = Time.time;

        if (MenuModel.Instance)
        {
            audioTrack = CameraControl.mainCamera.audio;
            UseEqualizer = MenuModel.Instance.properties.equalizer;
            ship = Race.Instance.Player;
        }
    }

    protected void findEmmisiveShaders()
    {
        Renderer[] renderers = transform.GetComponentsInChildren<Renderer>(true);

        // Inactive children are included. A material is added once for every entry in shaders that
        // matches its shader name.
        foreach (Renderer r in renderers)
            foreach (Material m in r.materials)
                if (m && m.shader)
                    foreach (string s in shaders)
                        if (m.shader.name == s)
                            materials.Add(m);
    }

    protected void setEmmisiveShaderValues(float intensity, Color32 color)
    {
        foreach (Material m in materials)
        {
            m.SetFloat("_intensivity", intensity);
            m.color = color;
        }
    }

    public bool UseEqualizer
    {
        set
        {
            useEqualizer = value;
        }
        get
        {
            return useEqualizer;
        }
    }
}

public class RmsEqualizer : IEqualizer
{
    public float intensity = 0.25f;

    /// <summary>
    /// The player's speed percent from the HUD, or 0 when there is no ship or HUD.
    /// </summary>
    public override float calculateIntensity()
    {
        float result = 0;

        if (ship && ship.HUD != null)
        {
            result = ship.HUD.getSpeedPercent();
        }

        return result;
    }

    public override float calculateFrequency()
    {
        float result = 0;

        // The mean of all bins is scaled to 0..255 and by intensity; a mean of 0.01 gives 0.01 *
        // 255 * 0.25, about 0.64.
        foreach (float t in samples)
            result += t;
        result /= samples.Length;

        return result * 255 * intensity;
    }
}

public class TunesEqualizer : IEqualizer
{
    protected float frequencyMin, frequencyMax = 11000;

    private new void Start()
    {
        base.Start();

        // The band comes from the current playlist item, which needs MenuModel.Instance here.
        frequencyMin = MenuModel.Instance.playlist.getCurrentItem().frequencyMin;
        frequencyMax = MenuModel.Instance.playlist.getCurrentItem().frequencyMax;
    }

    public override float calculateIntensity()
    {
        float result = 0;

        if (ship && ship.HUD != null)
        {
            result = ship.HUD.getSpeedPercent();
        }

        return result;
    }

    public override float calculateFrequency()
    {
        float result = 0;
        // count starts at 1, so the sum is divided by the number of in-band bins plus one, and an
        // empty band gives 0.
        int count = 1;

        for (int i = 0; i < samples.Length; i++)
        {
            // Bin i holds the frequency i / (2 * samples.Length) of the clip's sample rate.
            float bin = (float)i / (2 * samples.Length);
            if (bin > frequencyMin / audioTrack.clip.frequency
                && bin < frequencyMax / audioTrack.clip.frequency)
            {
                // Each in-band sample is divided by the band width over 255. A 44100 Hz clip with
                // a 0..11025 band has width 0.25, so a sample is multiplied by 1020.
                result += scaleRange(samples[i],
                                    frequencyMin / audioTrack.clip.frequency,
                                    frequencyMax / audioTrack.clip.frequency,
                                    0, 255);
                count++;
            }
        }
        result /= count;

        return result;
    }

    private float scaleRange(float value, float oldMin, float oldMax, float newMin, float newMax)
    {
        return (value / ((oldMax - oldMin) / (newMax - newMin))) + newMin;
    }
}

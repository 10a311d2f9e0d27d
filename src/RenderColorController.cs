/*
 * Drives the material's _Color and _Weight from two pending requests: Fade lerps from the color
 * captured at start to a target, and Blend holds a color, each for its duration. Update runs the
 * fade before the blend, so an active blend overrides the fade every frame. When the blend ends,
 * the fade's target color and weight are applied.
 */
using UnityEngine;

public class RenderColorController : MonoBehaviour {
    /// <summary>
    /// The pending fade; it is not cleared when its duration ends.
    /// </summary>
    private ColorData lerpColor;
    private ColorData instantColor;

    public void Blend(Color color, float dur, float weight)
    {
        instantColor = new ColorData();
        instantColor.color = color;
        instantColor.duration = dur;
        instantColor.weight = weight;
    }

    public void Fade(Color color, float dur, float weight)
    {
        lerpColor = new ColorData();
        lerpColor.color = color;
        lerpColor.duration = dur;
        lerpColor.weight = weight;
    }

    /// <summary>
    /// Returns early when the material lacks _Color, so neither request's timer starts until it has
    /// one.
    /// </summary>
    void Update()
    {
        if(!renderer.material.HasProperty("_Color"))
            return;

        UpdateLerpColor();
        UpdateInstantColor();
    }

    private void UpdateInstantColor()
    {
        if (instantColor != null)
        {
            var time = Time.time;
            var tempData = instantColor;
            // A startTime of 0 marks a request not yet started; the first Update that sees it
            // stamps the current time.
            if(tempData.startTime.Equals(0f))
                tempData.startTime = time;

            if (tempData.startTime + tempData.duration > time)
            {
                renderer.material.color = tempData.color;
                renderer.material.SetFloat("_Weight", tempData.weight);
            }
            else
            {
                // The blend is cleared on expiry, and the fade's target color and weight are
                // written in its place.
                instantColor = null;
                // Apply lerp color
                if (lerpColor != null)
                {
                    renderer.material.color = lerpColor.color;
                    renderer.material.SetFloat("_Weight", lerpColor.weight);
                }
            }
        }
    }

    private void UpdateLerpColor()
    {
        if (lerpColor != null)
        {
            var time = Time.time;
            var tempData = lerpColor;
            if (tempData.startTime.Equals(0f))
            {
                tempData.startTime = time;
                // The color captured here is the lerp's start. Example: with duration 2, the blend
                // factor half a second in is 0.25.
                tempData.oriColor = renderer.material.color;
            }

            // After the duration this block is skipped, and the material keeps the last value
            // written.
            if (tempData.startTime + tempData.duration > time)
            {
                renderer.material.color = Color.Lerp(tempData.oriColor, tempData.color, (Time.time - tempData.startTime) / tempData.duration);
                renderer.material.SetFloat("_Weight", tempData.weight);
            }
        }
    }

    private class ColorData
    {
        public Color color;
        public Color oriColor;
        public float duration;
        public float weight;
        public float startTime;
    }
}

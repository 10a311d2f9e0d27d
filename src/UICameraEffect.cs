/*
 * Shows a full-screen colour flash on one of two widgets, a sprite or a texture. A request fades
 * the widget up to the given colour over half the time, then fades its alpha to zero over the full
 * time and hides the widget. While one flash runs, new requests are ignored, and the screen opens
 * itself first if it is hidden.
 */
#define DEBUG_LEVEL_ERROR

using Holoville.HOTween;
using Holoville.HOTween.Core;
using UnityEngine;

/// <summary>
/// To handle the camera effect
/// </summary>
public class UICameraEffect : UIController
{
    public UISprite sprite_Spark;
    public UITexture sprite_Texture;

    public Color fadeColor = Color.white;

    /// <summary>
    /// Set when a flash starts and cleared in OnEndHotween; while true, StartColor and
    /// StartEmitColor return at once.
    /// </summary>
    private bool tweening = false;

    /// <summary>
    /// Chooses which widget OnEndHotween hides.
    /// </summary>
    public enum ShowType
    {
        Spark,
        Texture
    }
    
    protected override void OnLoadComplete()
    {
        base.OnLoadComplete();

        /// Avoid that the flash will show up when the scene is changed.
        sprite_Spark.alpha = 0;
        sprite_Spark.enabled = false;

        sprite_Texture.alpha = 0;
        sprite_Texture.enabled = false;
    }
    
    protected override void OnOpenUI(bool callByPrevius, params System.Object[] paramList)
    {
        base.OnOpenUI(callByPrevius, paramList);
    }
    
    /// <summary>
    /// Runs when the fade-out completes and allows the next flash.
    /// </summary>
    public void OnEndHotween(ShowType type)
    {
        tweening = false;

        if (type == ShowType.Spark)
        {
            sprite_Spark.enabled = false;
        }
        else
        {
            sprite_Texture.enabled = false;
        }
    }

    public void StartEmitColor(Color color, float time, EaseType frontEase, EaseType backEase)
    {
        if (tweening)
        {
            return;
        }
        
        if (!this.isVisible)
        {
            UIs.OpenUI<UICameraEffect>();
        }

        sprite_Texture.enabled = true;
        HotweenInAndOut(sprite_Texture, color, time, frontEase, backEase, ShowType.Texture);
    }

    public void StartColor(Color color, float time, EaseType frontEase, EaseType backEase)
    {
        if (tweening)
        {
            return;
        }

        if (!this.isVisible)
        {
            UIs.OpenUI<UICameraEffect>();
        }
        sprite_Spark.enabled = true;
        HotweenInAndOut(sprite_Spark, color, time, frontEase, backEase, ShowType.Spark);
    }

    private void HotweenInAndOut(UIBasicSprite sprite, Color color, float time, EaseType frontEase, EaseType backEase, ShowType type)
    {
        tweening = true;
        base.enabled = true;
        // The fade-in takes half of the time and the fade-out takes all of it, so time 1.0 gives a
        // 0.5 s fade-in, a 1.0 s fade-out and 1.5 s in total.
        float t_time = time / 2.0f;
        TweenDelegate.TweenCallback t_q = () =>
        {
            TweenDelegate.TweenCallback t_q2 = () =>
            {
                this.OnEndHotween(type);
            };
            // The fade-out keeps the colour's RGB and only drops alpha to zero.
            HOTween.To(sprite,
                    time,
                    new TweenParms().Prop("color", new Color(color.r, color.g, color.b, 0))
                    .Ease(backEase)
                    .OnComplete(t_q2));
        };
        HotweenColorChange(sprite, color, frontEase, t_time, t_q);
    }

    private void HotweenColorChange(UIBasicSprite sprite, Color color, EaseType type, float time, TweenDelegate.TweenCallback q)
    {
        // A completion callback is attached only when one is given.
        if (q != null)
        {
            HOTween.To(sprite,
                    time,
                    new TweenParms().Prop("color", color)
                    .Ease(type)
                    .OnComplete(q));
        }
        else
        {
            HOTween.To(sprite,
                    time,
                    new TweenParms().Prop("color", color)
                    .Ease(type));
        }
    }
}

/*
 * Checks time-based UI fades by advancing Engine.Run by given seconds and reading alpha, enabled
 * flags, position and scale both mid-tween and after the tween ends.
 */
using System.Linq;
using PixelCrushers.DialogueSystem;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class TweenTests : EngineTest
{
    [Fact]
    public void HitEffectFadesInOnEachEnable()
    {
        GameObject go = Make("HitEffect");
        CustomHitEffectUI effect = go.AddComponent<CustomHitEffectUI>();
        effect.canvasGroup = go.AddComponent<CanvasGroup>();
        go.SetActive(true);
        // Interactable is already false right after activation, before any time passes.
        Assert.False(effect.canvasGroup.interactable);

        // At 0.1 s the fade is partway; by 0.2 s it reaches exactly 1.
        Engine.Run(0.1f);
        Assert.InRange(effect.canvasGroup.alpha, 0.1f, 0.9f);
        Engine.Run(0.1f);
        Assert.Equal(1f, effect.canvasGroup.alpha);

        // Disabling and re-enabling restarts the fade from a low alpha.
        go.SetActive(false);
        go.SetActive(true);
        Engine.Run(0.1f);
        Assert.InRange(effect.canvasGroup.alpha, 0.1f, 0.9f);
        Engine.Run(0.1f);
        Assert.Equal(1f, effect.canvasGroup.alpha);
    }

    [Fact]
    public void InquiryHealthShowsLivesAndLosesTheLastOne()
    {
        GameObject root = Make("InquiryHealth");
        Canvas canvas = root.AddComponent<Canvas>();
        CanvasGroup group = root.AddComponent<CanvasGroup>();
        InquiryHealthController health = root.AddComponent<InquiryHealthController>();
        health.iconHealth = Enumerable.Range(0, 5).Select(i => Add<Image>(root, "Icon" + i)).ToArray();
        health.textHealthLose = Enumerable.Range(0, 5).Select(i => Add<Text>(root, "Lose" + i)).ToArray();
        root.SetActive(true);
        Engine.Step();
        // The life count comes from the Dialogue System Lua variable InquiryLife and is read by
        // TurnOn.
        DialogueLua.SetVariable("InquiryLife", 3);

        health.TurnOn();
        // With 3 lives, only the first three of the five icons are enabled.
        Assert.Equal(new[] { true, true, true, false, false }, health.iconHealth.Select(i => i.enabled));
        Assert.Equal(0.75f, health.iconHealth[0].color.a);
        Assert.Equal(0f, health.textHealthLose[0].color.a);
        Assert.True(canvas.enabled);
        Engine.Run(0.35f);
        Assert.Equal(1f, group.alpha);

        // With 3 lives, the loss animates index 2. At 0.5 s its text is fully shown and the icon
        // is still enabled. By 1.2 s the icon is disabled and moved to y -30, and its text has
        // faded to 0 at 1.5x scale.
        health.LoseLife();
        Engine.Run(0.5f);
        Assert.Equal(1f, health.textHealthLose[2].color.a);
        Assert.True(health.iconHealth[2].enabled);
        Engine.Run(0.7f);
        Assert.False(health.iconHealth[2].enabled);
        Assert.Equal(-30f, health.iconHealth[2].transform.localPosition.y);
        Assert.Equal(0f, health.textHealthLose[2].color.a);
        Assert.Equal(Vector3.one * 1.5f, health.textHealthLose[2].transform.localScale);

        // The second loss takes index 1, leaving only the first icon.
        health.LoseLife();
        Engine.Run(1.2f);
        Assert.Equal(new[] { true, false, false, false, false }, health.iconHealth.Select(i => i.enabled));

        // TurnOff fades the group to 0 within 0.25 s and then disables the canvas.
        health.TurnOff();
        Engine.Run(0.25f);
        Assert.Equal(0f, group.alpha);
        Assert.False(canvas.enabled);
    }
}

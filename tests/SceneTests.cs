/*
 * Builds scene components directly in code, drives them with Engine.Step or direct method calls,
 * and asserts on the resulting scene, UI, material, audio, physics and rigidbody state. Most tests
 * activate the root and step once before calling component methods. PlayerHit, AiyaHit and
 * AiyaKinematicSwitch are called right after AddComponent.
 */
using System.Collections.Generic;
using System.Linq;
using AC;
using TeltaNix.Manager;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

public class SceneTests : EngineTest
{
    [Fact]
    public void EntryLoadsGame1ThroughTheLoadingScreen()
    {
        new GameObject("Entry").AddComponent<Entry>();
        Engine.Step();
        // Single throws unless exactly one loading screen exists after the first step, so Entry
        // must create exactly one.
        LoadingScreenSceneManager screen = Object.FindObjectsOfType<LoadingScreenSceneManager>().Single();
        List<float> progress = new List<float>();
        // The 20-iteration cap stops the loop even if the screen never goes away. Unity's
        // overloaded null check treats a destroyed screen as null, which ends sampling.
        for (int frame = 0; frame < 20 && screen != null; frame++)
        {
            progress.Add(screen.progress);
            Engine.Step();
        }
        Assert.True(screen == null);
        // At least three samples means the screen survived at least three steps before being
        // destroyed.
        Assert.True(progress.Count >= 3);
        // Comparing the samples with their sorted copy asserts progress never decreases. For
        // example, 0, 0.5, 0.9 passes, while 0.5, 0.3 fails.
        Assert.Equal(progress.OrderBy(p => p), progress);
        Assert.Equal("Game1", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void ChoiceShowsAButtonPerChoiceAndRecordsOnlyTheFirstChoose()
    {
        GameObject root = Make("Choice");
        root.AddComponent<Canvas>();
        CustomChoiceUI ui = root.AddComponent<CustomChoiceUI>();
        // Four buttons but only three choices below, so the fourth button must stay inactive.
        ui.buttonChoices = Enumerable.Range(0, 4).Select(i => Make("Button" + i, root)).ToArray();
        ui.textChoices = ui.buttonChoices.Select(b => b.AddComponent<Text>()).ToArray();
        root.SetActive(true);
        Engine.Step();
        Assert.False(root.GetComponent<Canvas>().enabled);

        // The empty string hides its button without shifting later choices, so "No" stays on index
        // 2 rather than moving to 1.
        ui.DisplayChoice(new[] { "Yes", "", "No" });
        Assert.Equal(new[] { true, false, true, false }, ui.buttonChoices.Select(b => b.activeSelf));
        Assert.Equal("Yes", ui.textChoices[0].text);
        Assert.Equal("No", ui.textChoices[2].text);
        Assert.True(root.GetComponent<Canvas>().enabled);

        // Only the first Choose counts. The later Choose(0) leaves choice at 2.
        ui.Choose(2);
        ui.Choose(0);
        Assert.Equal(2, ui.choice);
        Assert.False(ui.isChoosing);
        Assert.False(root.GetComponent<Canvas>().enabled);
    }

    [Fact]
    public void HighlightSwapsMaterialsAndSetsPower()
    {
        GameObject go = Make("Door");
        // Both materials are built with _Power so GetFloat reads what the component wrote. The
        // later _Color material lacks it.
        Material normal = new Material("_Power"), highlight = new Material("_Power");
        MeshRenderer meshRenderer = go.AddComponent<MeshRenderer>();
        meshRenderer.material = normal;
        CustomHighlight custom = go.AddComponent<CustomHighlight>();
        custom.materialNormal = normal;
        custom.materialHighlight = highlight;
        // Adding CustomHighlight alone must also leave a Highlight component on the object.
        Assert.NotNull(go.GetComponent<Highlight>());
        go.SetActive(true);
        Engine.Step();

        custom.TurnOn();
        Assert.Same(highlight, meshRenderer.material);
        Assert.Equal(0.2f, highlight.GetFloat("_Power"));
        custom.TurnOff();
        Assert.Same(normal, meshRenderer.material);
        Assert.Equal(5f, normal.GetFloat("_Power"));

        // With no highlight material, TurnOn keeps the normal material but still writes 0.2 to its
        // _Power.
        custom.materialHighlight = null;
        custom.TurnOn();
        Assert.Same(normal, meshRenderer.material);
        Assert.Equal(0.2f, normal.GetFloat("_Power"));
        // TurnOff on a material without _Power must not add that property.
        meshRenderer.material = new Material("_Color");
        custom.TurnOff();
        Assert.False(meshRenderer.material.HasProperty("_Power"));
    }

    [Fact]
    public void LipSyncPlaysAudioAndSetsIsSpeaking()
    {
        GameObject go = Make("Speaker");
        AudioSource audio = go.AddComponent<AudioSource>();
        Animator animator = go.AddComponent<Animator>();
        LipSyncEffect lipSync = go.AddComponent<LipSyncEffect>();
        go.SetActive(true);
        Engine.Step();

        // Play drives the AudioSource and StartSpeak drives the animator's IsSpeaking bool, so
        // both calls are needed for both asserts.
        lipSync.Play();
        lipSync.StartSpeak();
        Assert.True(audio.isPlaying);
        Assert.True(animator.GetBool("IsSpeaking"));
        lipSync.Stop();
        lipSync.StopSpeak();
        Assert.False(audio.isPlaying);
        Assert.False(animator.GetBool("IsSpeaking"));

        // This object has no Animator. The test only requires StartSpeak not to throw.
        LipSyncEffect noAnimator = new GameObject("Mute").AddComponent<LipSyncEffect>();
        Engine.Step();
        noAnimator.StartSpeak();
    }

    [Fact]
    public void PlayerHitPlaysItsClipAtThePlayer()
    {
        GameObject go = new GameObject("Player");
        go.transform.position = new Vector3(1f, 2f, 3f);
        PlayerHit hit = go.AddComponent<PlayerHit>();
        hit.hitClip = new AudioClip();

        hit.Hit();
        // Single requires that Hit created exactly one AudioSource, placed at the player's
        // position.
        AudioSource shot = Object.FindObjectsOfType<AudioSource>().Single();
        Assert.Same(hit.hitClip, shot.clip);
        Assert.True(shot.isPlaying);
        Assert.Equal(new Vector3(1f, 2f, 3f), shot.transform.position);
    }

    [Fact]
    public void AiyaHitTurnsItsColliderOffUntilReset()
    {
        GameObject go = new GameObject("Aiya");
        go.AddComponent<Collider>();
        AiyaHit aiya = go.AddComponent<AiyaHit>();
        // The ray starts at z = -5 and points along +z, so it passes through the origin, where the
        // collider sits.
        Ray ray = new Ray(new Vector3(0f, 0f, -5f), new Vector3(0f, 0f, 1f));
        RaycastHit hit;

        aiya.Hit();
        // Hit disables the collider, so the same ray misses until Reset restores it.
        Assert.False(Physics.Raycast(ray, out hit));
        aiya.Reset();
        Assert.True(Physics.Raycast(ray, out hit));
        Assert.Same(go, hit.collider.gameObject);
    }

    [Fact]
    public void KinematicSwitchSetsIsKinematic()
    {
        AiyaKinematicSwitch kinematic = new GameObject("Aiya").AddComponent<AiyaKinematicSwitch>();
        // The Rigidbody is read without being added, so AiyaKinematicSwitch must bring one with
        // it.
        Rigidbody body = kinematic.GetComponent<Rigidbody>();

        kinematic.Switch(true);
        Assert.True(body.isKinematic);
        kinematic.TurnOff();
        Assert.False(body.isKinematic);
        kinematic.TurnOn();
        Assert.True(body.isKinematic);
    }
}

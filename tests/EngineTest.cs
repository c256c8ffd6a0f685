/*
 * Base for the test classes. Every test starts from Engine.Reset, which clears the shared static
 * engine state. The assembly attribute turns off parallel runs because all tests share that state.
 * Make, Add and Localization build objects that are wired before activation.
 */
using TeltaNix.Localization;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Objects are wired while inactive, as Unity sets serialized fields before Awake.
public abstract class EngineTest
{
    protected EngineTest()
    {
        Engine.Reset();
    }

    protected static GameObject Make(string name, GameObject parent = null)
    {
        GameObject go = new GameObject(name);
        // A child keeps activeSelf true but is inactive in the hierarchy through its inactive
        // root; passing false keeps its local position at zero.
        if (parent != null) go.transform.SetParent(parent.transform, false);
        else go.SetActive(false);
        return go;
    }

    protected static T Add<T>(GameObject parent, string name) where T : Component
    {
        return Make(name, parent).AddComponent<T>();
    }

    protected static LocalizationManager Localization(SystemLanguage language = SystemLanguage.English)
    {
        Application.systemLanguage = language;
        GameObject go = Make("Localization");
        LocalizationManager manager = go.AddComponent<LocalizationManager>();
        manager.fontsEN = new[] { new Font("en-title"), new Font("en-content") };
        manager.fontsCN = new[] { new Font("cn-title"), new Font("cn-content") };
        // Six sizes per language, read back by position: 20 is the third EN size, 26 the fourth CN
        // size.
        manager.fontSizesEN = new[] { 40, 30, 20, 24, 28, 60 };
        manager.fontSizesCN = new[] { 42, 32, 22, 26, 30, 62 };
        go.SetActive(true);
        return manager;
    }
}

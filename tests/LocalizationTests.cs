/*
 * Drives the localization components and the screens built on them (soliloquy, game end, gallery
 * scrolling) through the engine frame loop. It uses the manager from EngineTest.Localization. Each
 * test wires objects, activates them, steps frames with Engine.Step or Engine.Run, and checks the
 * resulting text, fonts, colours and activity.
 */
using System.IO;
using AC;
using TeltaNix.Localization;
using TeltaNix.ScrollingLine;
using TeltaNix.Utils;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LocalizationTests : EngineTest
{
    private static Text LocalizedText(string key, string authored)
    {
        // Made active at once, so both components wake as they are added and the key is set only
        // after LocalizedText's Awake; the test runs frames before reading the text.
        GameObject go = new GameObject(key);
        Text text = go.AddComponent<Text>();
        text.text = authored;
        go.AddComponent<LocalizedText>().key = key;
        return text;
    }

    [Fact]
    public void TextsAndObjectsFollowTheSystemLanguage()
    {
        Localization(SystemLanguage.ChineseSimplified);
        Text title = LocalizedText("GAME_END_TITLE_1", "Title");
        Text missing = LocalizedText("NO_SUCH_KEY", "x");
        Text authored = LocalizedText("", "Authored");
        GameObject root = Make("Sign");
        LocalizedObject sign = root.AddComponent<LocalizedObject>();
        sign.enObject = Make("en", root);
        sign.cnObject = Make("cn", root);
        root.SetActive(true);
        // 0.05 s at the default 1/60 s step rounds to 3 frames: Start, then three Updates.
        Engine.Run(0.05f);

        Assert.Equal("结局一：黎明", title.text);
        // An unknown key shows the key itself, and an empty key leaves the authored text.
        Assert.Equal("NO_SUCH_KEY", missing.text);
        Assert.Equal("Authored", authored.text);
        // Under ChineseSimplified only the cn variant is left active.
        Assert.True(sign.cnObject.activeSelf);
        Assert.False(sign.enObject.activeSelf);
    }

    [Fact]
    public void FontsGoToTheTextOrAllChildrenInTheChosenLanguage()
    {
        Localization();
        GameObject panel = Make("Panel");
        LocalizedFont all = panel.AddComponent<LocalizedFont>();
        all.affectChildren = true;
        all.textType = LocalizedFont.TextType.CONTENT;
        all.fontSize = LocalizedFont.FontSize.TEXT_SMALL;
        Text shown = Add<Text>(panel, "Shown"), hidden = Add<Text>(panel, "Hidden");
        hidden.gameObject.SetActive(false);
        Text forced = Add<Text>(panel, "Forced");
        LocalizedFont cn = forced.gameObject.AddComponent<LocalizedFont>();
        cn.localizeFontType = LocalizedFont.LocalizedFontType.CN;
        panel.SetActive(true);
        Engine.Run(0.05f);

        // Hidden is inactive yet still gets the content font and the small size, 20. Forced's own
        // CN component wins over the panel's, giving cn-title at 26.
        Assert.Equal("en-content", shown.font.name);
        Assert.Equal(20, hidden.fontSize);
        Assert.Equal("en-content", hidden.font.name);
        Assert.Equal("cn-title", forced.font.name);
        Assert.Equal(26, forced.fontSize);
    }

    [Fact]
    public void SoliloquyShowsLinesPagesAndWaitsForSkip()
    {
        Localization();
        GameObject root = Make("Soliloquy");
        Canvas canvas = root.AddComponent<Canvas>();
        root.AddComponent<CanvasGroup>();
        CustomSoliloquyUI ui = root.AddComponent<CustomSoliloquyUI>();
        ui.mask = Add<Image>(root, "Mask");
        ui.lines = new[] { Add<Text>(root, "Line0"), Add<Text>(root, "Line1"), Add<Text>(root, "Line2") };
        ui.marker = Add<CanvasGroup>(root, "Marker");
        root.SetActive(true);
        // One Step first, so Start has run before the soliloquy is shown.
        Engine.Step();

        ui.ShowSoliloquy("SOLILOQUY_TEST_", 0.6f);
        Engine.Run(0.55f);
        Assert.Equal(0.6f, ui.mask.color.a, 3);
        Assert.Equal("Something is wrong with this room.", ui.lines[0].text);
        Assert.Equal(string.Empty, ui.lines[1].text);
        Engine.Run(1f);
        Assert.Equal("The window was locked from the inside.", ui.lines[1].text);
        ui.Skip();
        Engine.Run(0.15f);
        Assert.Equal("But the floor is wet.", ui.lines[2].text);
        ui.Skip();
        Engine.Run(0.15f);
        Assert.Equal("Someone came in from the rain.", ui.lines[0].text);
        Assert.Equal(string.Empty, ui.lines[2].text);
        Engine.Run(2.2f);
        Assert.Equal("And left the same way.", ui.lines[1].text);
        Assert.Equal(1f, ui.marker.alpha);
        Assert.True(ui.running);

        // The last Skip ends the soliloquy within 24 frames and disables the canvas.
        ui.Skip();
        Engine.Run(0.4f);
        Assert.False(ui.running);
        Assert.False(canvas.enabled);
    }

    [Fact]
    public void GameEndShowsTheScreenshotAndTitleOfTheEnding()
    {
        // A fresh temp directory holding only end2.png serves as persistentDataPath for this test.
        Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
        byte[] png = new byte[24] { 0x89, (byte)'P', (byte)'N', (byte)'G', 13, 10, 26, 10, 0, 0, 0, 13, (byte)'I', (byte)'H', (byte)'D', (byte)'R', 0, 0, 0, 8, 0, 0, 0, 4 };
        File.WriteAllBytes(Path.Combine(Application.persistentDataPath, "end2.png"), png);
        Localization();
        new GameObject("Screenshots").AddComponent<ScreenshotCapture>();
        GameEndController[] ends = new GameEndController[3];
        for (int i = 0; i < 3; i++)
        {
            GameObject go = Make("End" + i);
            ends[i] = go.AddComponent<GameEndController>();
            ends[i].textTitle = Add<Text>(go, "Title");
            ends[i].imageScreenshot = Add<Image>(go, "Screenshot");
        }
        // ends[0] asks for ending 2, the only one with a screenshot file, so only it gets a
        // sprite; ends[2] asks for 3 and gets no title.
        ends[0].gameEndIndex = 2;
        ends[2].gameEndIndex = 3;
        GlobalVariables.SetIntegerValue(6, 2);
        // No frames are run: the checks below hold straight after activation.
        ends[0].gameObject.SetActive(true);
        ends[1].gameObject.SetActive(true);
        ends[2].gameObject.SetActive(true);

        Assert.Equal(8f, ends[0].imageScreenshot.sprite.rect.width);
        Assert.Equal(4f, ends[0].imageScreenshot.sprite.rect.height);
        Assert.Equal("Ending 2: The Long Night", ends[0].textTitle.text);
        Assert.Null(ends[1].imageScreenshot.sprite);
        Assert.Null(ends[2].imageScreenshot.sprite);
        Assert.Equal(string.Empty, ends[2].textTitle.text);

        GlobalVariables.SetBooleanValue(4, true);
        // Turning the object off and on sends OnEnable again but not Awake; afterwards ends[1]
        // shows ending 2's title.
        ends[1].gameObject.SetActive(false);
        ends[1].gameObject.SetActive(true);
        Assert.Equal("Ending 2: The Long Night", ends[1].textTitle.text);
    }

    [Fact]
    public void GalleryScrollsTheLinesOfTheEnding()
    {
        Localization();
        GelleryController gallery = new GameObject("Gallery").AddComponent<GelleryController>();
        // Called before any ScrollingLineController exists; the asserts cover only the second
        // call, made after Start.
        gallery.ShowGameEnd(1);
        GameObject root = Make("ScrollingLine");
        Canvas canvas = root.AddComponent<Canvas>();
        ScrollingLineController scrolling = root.AddComponent<ScrollingLineController>();
        scrolling.textLines = Add<Text>(root, "Lines");
        root.SetActive(true);
        Engine.Step();

        gallery.ShowGameEnd(1);
        Assert.Equal("The rain stopped before morning.\nNobody asked about the knife again.\nThank you for playing.", scrolling.textLines.text);
        Assert.True(canvas.enabled);
        // After 600 frames the text has scrolled to about y 0 and the canvas is still on; after
        // 600 more the canvas is off.
        Engine.Run(10f);
        Assert.InRange(scrolling.textLines.transform.localPosition.y, -1f, 1f);
        Assert.True(canvas.enabled);
        Engine.Run(10f);
        Assert.False(canvas.enabled);
    }
}

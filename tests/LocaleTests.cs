/*
 * Checks that texts load from the shipped texts.xml, that labels and per-language objects follow a
 * language switch, and that texts survive a save and reload. Label makes a label for one text id,
 * and Click sends OnClick to a new LocaleSwitchNGUI. LocaleManager is used through static members,
 * so it is reset along with the host before each test.
 */
using System.IO;
using System.Text;
using UnityEngine;
using Xunit;

// Languages, with the texts from the shipped texts.xml.
public class LocaleTests
{
    public LocaleTests() { EngineHost.Reset(); LocaleManager.Reset(); }

    static I18nNGUILabel Label(string textId)
    {
        var label = new GameObject(textId).AddComponent<I18nNGUILabel>();
        label.textId = textId;
        return label;
    }

    static void Click(string language)
    {
        var button = new GameObject("Switch " + language).AddComponent<LocaleSwitchNGUI>();
        button.language = language;
        button.gameObject.SendMessage("OnClick");
    }

    [Fact]
    public void LanguageSwitchChangesLabelsAndObjects()
    {
        // The scene is built before AppLoader loads the texts.
        var title = Label("menu_title");
        var lives = Label("game_lives");
        GameObject es = new GameObject("es"), en = new GameObject("en"), flag = new GameObject("Flag");
        flag.SetActive(false);
        var perLanguage = flag.AddComponent<I18nGameObject>();
        perLanguage.objects = new[] { es, en };
        perLanguage.languages = new[] { "es", "en" };
        flag.SetActive(true);

        // Loading after the labels and objects exist still fills them, with es as the starting
        // language.
        LocaleManager.LoadFromResources("xml/texts");
        // FormatLabel puts 3 into the loaded text.
        lives.FormatLabel(3);
        Assert.Equal(new[] { "Menú principal", "Vidas: 3" }, new[] { title.label.text, lives.label.text });
        // Every text group is read, not only the first.
        Assert.Equal("Solicitud de reunión", (string)LocaleManager.GetText("representatives_meeting"));
        Assert.True(es.activeSelf && !en.activeSelf);

        Click("en");
        Assert.Equal(new[] { "Main menu", "Lives: 3" }, new[] { title.label.text, lives.label.text });
        Assert.True(en.activeSelf && !es.activeSelf);

        // An unknown language is refused: the current language, labels and objects stay as they
        // were, and a message is logged.
        Click("fr");
        Assert.Equal("en", LocaleManager.CurrentLanguage);
        Assert.Equal(new[] { "Main menu", "Lives: 3" }, new[] { title.label.text, lives.label.text });
        Assert.True(en.activeSelf && !es.activeSelf);
        Assert.Contains("Language 'fr' not found in available languages", EngineHost.Log);
    }

    [Fact]
    public void SavedTextsLoadBackAndAnEmptyTextKeepsTheNextOnes()
    {
        // An empty text with id "none" is inserted before "title"; it reads back as "menu_none",
        // so keys carry a group prefix.
        string xml = ((TextAsset)Resources.Load("xml/texts")).text.Replace("<text id=\"title\">", "<text id=\"none\"/><text id=\"title\">");
        var data = ObjectXMLSerializer<LocaleManager.LocaleData>.Load(new MemoryStream(Encoding.UTF8.GetBytes(xml)));
        string path = Path.GetTempFileName();
        try
        {
            // Saving and loading through a temp file checks the round trip, and the finally
            // deletes the file even if loading throws.
            ObjectXMLSerializer<LocaleManager.LocaleData>.Save(data, path);
            LocaleManager.Reset();
            LocaleManager.Load(path);
        }
        finally { File.Delete(path); }
        Assert.Equal(new[] { "", "Menú principal", "Juego", "Solicitud de reunión" }, new string[] { LocaleManager.GetText("menu_none"),
            LocaleManager.GetText("menu_title"), LocaleManager.GetText("menu_game"), LocaleManager.GetText("representatives_meeting") });
    }
}

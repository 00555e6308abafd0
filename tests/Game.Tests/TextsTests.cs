/*
 * Checks the translation lookups against the device language. Each test sets
 * Application.systemLanguage, and Dispose restores the value read when the test object was made.
 * Results are read either through an STranslation label's Text or directly from the Translation
 * singleton.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class TextsTests : GameTest, IDisposable
{
    /// <summary>
    /// Captured when the test object is created, before any test changes the language.
    /// </summary>
    private readonly SystemLanguage m_Language = Application.systemLanguage;

    void IDisposable.Dispose()
    {
        Application.systemLanguage = m_Language;
        base.Dispose();
    }

    [Fact]
    public void LabelShowsItsKeyInTheDeviceLanguage()
    {
        Application.systemLanguage = SystemLanguage.Spanish;
        STranslation label = Make<STranslation>("Label");
        Text text = label.gameObject.AddComponent<Text>();
        label.m_NameProperty = "Load_Fail";

        Activate(label);
        Host.Step();

        Assert.Equal("Error al cargar. Inténtalo de nuevo.", text.text);
        label.setTranslate("GAMEMUSIC_LOADING");
        Assert.Equal("Cargando...", text.text);
        label.setTranslate("no_such_key");
        // A key with no entry is shown as the key itself.
        Assert.Equal("no_such_key", text.text);
        Assert.Empty(Host.Errors);
    }

    [Theory]
    [InlineData(SystemLanguage.Spanish, "es", "Cargando...")]
    [InlineData(SystemLanguage.English, "en", "Loading...")]
    [InlineData(SystemLanguage.Portuguese, "pt", "Carregando...")]
    [InlineData(SystemLanguage.Japanese, "jp", "よみこみちゅう...")]
    public void LanguageCodeAndTextFollowTheDevice(SystemLanguage language, string code, string loading)
    {
        Application.systemLanguage = language;

        // Japanese is expected as "jp" here, not the ISO code "ja".
        Assert.Equal(code, Translation.GetInstance().getSystemLanguage());
        // The key is lowercase here, yet the same text is expected as for GAMEMUSIC_LOADING.
        Assert.Equal(loading, Translation.GetInstance().getString("gamemusic_loading"));
        Assert.Equal(loading, Translation.GetInstance().getStringByLanguage("gamemusic_loading", language));
    }

    [Theory]
    [InlineData("gift_casa_1", true)]
    [InlineData("0123456789abcdef", false)]
    public void AKeyTheTableLacksComesBackAsItIs(string key, bool known)
    {
        Assert.Equal(known, Translation.GetInstance().isTranslatedString(key));
        // An unknown key comes back unchanged from the English lookup, while a known one returns
        // text that differs from its key.
        Assert.Equal(!known, Translation.GetInstance().getStringByLanguage(key, SystemLanguage.English) == key);
    }
}

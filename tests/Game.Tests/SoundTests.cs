/*
 * Checks the sound manager singleton against the sound table loaded from Resources. Each test
 * fetches the manager with that table set, drives it through its play and stop calls, and then
 * inspects which AudioSource components on the manager's object are playing, and with which clip.
 * The first test covers looping music, one-shot effects, stopping one effect and replacing the
 * music. The second fills the effect sources, checks which source a further effect takes over, and
 * checks that stopping all effects leaves the music playing.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class SoundTests : GameTest
{
    /// <summary>
    /// Loaded once per test object; the manager and every clip lookup in the assertions use this
    /// same table, so clips from both sides can be compared directly.
    /// </summary>
    private readonly SoundsData m_Sounds;

    public SoundTests()
    {
        m_Sounds = Resources.Load<SoundsData>("sounds");
    }

    private SSoundManager Manager()
    {
        SSoundManager manager = SSoundManager.GetInstance();
        // The table is set again on every fetch, so each test sees it whatever the singleton held
        // before.
        manager.setDataSounds(m_Sounds);
        return manager;
    }

    private AudioSource[] Playing(SSoundManager manager)
    {
        return manager.GetComponents<AudioSource>().Where(s => s.isPlaying).ToArray();
    }

    private AudioSource PlayingClipOf(SSoundManager manager, TypeSound sound)
    {
        AudioClip clip = m_Sounds.getAudioClip(sound);
        Assert.NotNull(clip);
        // SingleOrDefault gives null when no playing source holds the clip and throws when two do,
        // so each lookup also checks that the clip plays on at most one source.
        return Playing(manager).SingleOrDefault(s => s.clip == clip);
    }

    [Fact]
    public void MusicLoopsAndEffectsPlayOnceUntilStopped()
    {
        SSoundManager manager = Manager();

        manager.SleepMusic();
        manager.playSoundFX(TypeSound.TS_CLICK);
        manager.playSoundFX(TypeSound.TS_RAIN, true);
        manager.slideFX();

        Assert.True(PlayingClipOf(manager, TypeSound.TS_NOCHE).loop);
        Assert.False(PlayingClipOf(manager, TypeSound.TS_CLICK).loop);
        Assert.NotNull(PlayingClipOf(manager, TypeSound.TS_SLIDE));
        // Three seconds is enough for the click to end on its own, while the rain, started with
        // the loop flag, keeps playing.
        Host.StepSeconds(3f);
        Assert.Null(PlayingClipOf(manager, TypeSound.TS_CLICK));
        Assert.NotNull(PlayingClipOf(manager, TypeSound.TS_RAIN));

        manager.stopSFX(TypeSound.TS_RAIN);
        Assert.Null(PlayingClipOf(manager, TypeSound.TS_RAIN));
        Assert.NotNull(PlayingClipOf(manager, TypeSound.TS_NOCHE));
        manager.playMusic(TypeSound.TS_LEVELUP);
        // After playMusic the only playing clip is TS_LEVELUP, so the night music was replaced
        // rather than joined.
        Assert.Equal(new[] { m_Sounds.getAudioClip(TypeSound.TS_LEVELUP) }, Playing(manager).Select(s => s.clip));
        manager.stopMusic();
        Assert.Empty(Playing(manager));
    }

    [Fact]
    public void AFifthEffectTakesTheSourceUsedLongestAgoAndStopAllKeepsTheMusic()
    {
        SSoundManager manager = Manager();
        manager.playMusic(TypeSound.TS_NOCHE);
        TypeSound[] effects = { TypeSound.TS_RAIN, TypeSound.TS_COIN, TypeSound.TS_DRAG1, TypeSound.TS_DRAG2, TypeSound.TS_CARDGAME_TURNCARD };
        manager.playSoundFX(effects[0], true);
        for (int i = 1; i < 4; i++)
        {
            manager.playSoundFX(effects[i]);
        }

        // The music and four effects fill the sources, so this fifth effect must reuse one; the
        // rain was started first, so its source is the one taken, and five sources still play.
        manager.cardGameTurnCardFX();

        Assert.Null(PlayingClipOf(manager, TypeSound.TS_RAIN));
        Assert.NotNull(PlayingClipOf(manager, TypeSound.TS_CARDGAME_TURNCARD));
        Assert.Equal(5, Playing(manager).Length);
        manager.stopAllSFX();
        Assert.Equal(new[] { m_Sounds.getAudioClip(TypeSound.TS_NOCHE) }, Playing(manager).Select(s => s.clip));
    }
}

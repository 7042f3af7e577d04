using UnityEngine;
using Xunit;

public class MenuTests : GameTest
{
    [Fact]
    public void StartOpensTheMainMenu()
    {
        Boot();
        Assert.Equal(100, Ctrl.coin);
        Assert.Equal(5, Ctrl.chapterDBList.Count);
        Assert.True(Ctrl.getSkinDic[UConst.VALUE_DEFAULT_SKIN_ID]);
        Assert.Equal(9, Ctrl.curSkinId);
        Assert.True(Ctrl.mainUI.IsShow());
        Assert.Equal("100", Ctrl.mainUI.coinCountText.text);
        Assert.Equal("1.0.0", Ctrl.mainUI.showVersionText.text);
        Assert.Matches(@"^0[45]:\d\d:\d\d$", Ctrl.mainUI.timeCoinText.text);
        Assert.Equal("0", Ctrl.mainUI.timeCoinCountText.text);
        AudioSource music = SoundManager.Instance.musicSource;
        Assert.Equal("bgmusic", music.clip.name);
        Assert.True(music.loop && music.isPlaying);
        Assert.Equal(0.6f, music.volume);
    }
}

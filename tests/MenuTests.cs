/*
 * Drives the game through its menus and levels with text commands, the way a player would, and
 * checks both the screens and the PlayerPrefs they save. Each test starts from fresh prefs and
 * seeds any saved progress with PlayerPrefs calls before Boot, so the game loads it. It then
 * alternates Run steps with assertions on GameCtrl.Instance. Shared helpers at the bottom read the
 * shown grids back as text or counts, and fake how much of the free-coin countdown has passed.
 * Prefs keys for chapters and levels count from zero, while labels and the numbers in click
 * commands count from one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests : GameTest
{
    [Fact]
    public void StartOpensTheMainMenu()
    {
        Boot();
        // A fresh save starts with 100 coins and five chapters. It owns the skin named by
        // UConst.VALUE_DEFAULT_SKIN_ID and wears skin 9, which is why skin 9 heads the skin grid
        // in the skin test.
        Assert.Equal(100, Ctrl.coin);
        Assert.Equal(5, Ctrl.chapterDBList.Count);
        Assert.True(Ctrl.getSkinDic[UConst.VALUE_DEFAULT_SKIN_ID]);
        Assert.Equal(9, Ctrl.curSkinId);
        Assert.True(Ctrl.mainUI.IsShow());
        Assert.Equal("100", Ctrl.mainUI.coinCountText.text);
        Assert.Equal("1.0.0", Ctrl.mainUI.showVersionText.text);
        // With no saved end time, the free coins already show their full 600.
        Assert.Equal("已达上限", Ctrl.mainUI.timeCoinText.text);
        Assert.Equal("600", Ctrl.mainUI.timeCoinCountText.text);
        AudioSource music = SoundManager.Instance.musicSource;
        Assert.Equal("bgmusic", music.clip.name);
        Assert.True(music.loop && music.isPlaying);
        Assert.Equal(0.6f, music.volume);
    }

    [Fact]
    public void TimeCoinButtonPaysFreeCoins()
    {
        // Zero seconds gone means the countdown has just restarted, so clicking pays nothing and
        // leaves the stored end time alone.
        BootWithGone(0);
        long full = Ctrl.fullCoinTime;
        Run("click timeCoinButton");
        Assert.Equal(100, Ctrl.coin);
        Assert.Equal(full, Ctrl.fullCoinTime);

        // 1500 of the 18000 seconds gone shows 50 coins, 9000 gone shows 300, and a fresh boot
        // shows 600; all of these figures fit one coin per 30 seconds. A small sum is paid at
        // once, with no triple-reward offer and the tip effect off.
        BootWithGone(1500);
        Assert.Equal("50", Ctrl.mainUI.timeCoinCountText.text);
        Assert.False(Ctrl.mainUI.timeCoinTipEffect.activeSelf);
        Run("click timeCoinButton");
        Assert.Equal(150, Ctrl.coin);
        Assert.False(Ctrl.tripleRewardCoinUI.IsShow());
        AssertCountdownRestarted();

        foreach (string button in new[] { "tripleRewardBtn", "backBtn" })
        {
            // The previous boot saved its coins, so the count is reset to 100 before each pass to
            // make both sums start equal.
            PlayerPrefs.SetInt("coincount", 100);
            BootWithGone(9000);
            Assert.True(Ctrl.mainUI.timeCoinTipEffect.activeSelf);
            Run("click timeCoinButton");
            Assert.Equal("+300", Ctrl.tripleRewardCoinUI.coinCountText.text);
            Assert.Equal(100, Ctrl.coin);
            Run("click " + button);
            Assert.False(Ctrl.tripleRewardCoinUI.IsShow());
            // The 300 free coins are offered first. backBtn takes them once (100 + 300 = 400) and
            // tripleRewardBtn three times (100 + 900 = 1000); either way the countdown starts
            // over.
            Assert.Equal(button == "backBtn" ? 400 : 1000, Ctrl.coin);
            Assert.Equal(Ctrl.coin.ToString(), Ctrl.mainUI.coinCountText.text);
            AssertCountdownRestarted();
        }
    }

    [Fact]
    public void PlayButtonListsTheChapters()
    {
        Boot();
        Run("click playButton");
        Assert.False(Ctrl.mainUI.IsShow());
        // Total stars over all chapters are 30 + 36 + 15 + 30 + 18 = 129. At three per level, the
        // chapters hold 10, 12, 5, 10 and 6 levels.
        Assert.Equal("0/129", Ctrl.chapterUI.starCountText.text);
        Assert.Equal("引导 0/30 | 风扇 0/36 locked | 火焰 0/15 locked | 仙人掌 0/30 locked | 硫酸雨 0/18 locked",
            string.Join(" | ", Items<ChapterItem>(Ctrl.chapterUI.gridTsf).Select(i =>
                i.chapterNameText.text + " " + i.starCountText.text + (i.lockObj.activeSelf ? " locked" : ""))));
        // Chapter 2 is locked on a fresh save, so its button keeps the chapter list up and the
        // level list hidden.
        Run("click button 2");
        Assert.True(Ctrl.chapterUI.IsShow());
        Assert.False(Ctrl.levelUI.IsShow());
        Run("click backButton");
        Assert.True(Ctrl.mainUI.IsShow());
        Assert.False(Ctrl.chapterUI.IsShow());
    }

    [Fact]
    public void ChapterButtonListsItsLevels()
    {
        Boot();
        Run("click playButton", "click button 1");
        Assert.True(Ctrl.levelUI.IsShow());
        Assert.False(Ctrl.chapterUI.IsShow());
        // On a fresh save only 1-1 is open, and no level shows any stars.
        Assert.Equal("1-1 0 | 1-2 0 locked | 1-3 0 locked | 1-4 0 locked | 1-5 0 locked | 1-6 0 locked | 1-7 0 locked | 1-8 0 locked | 1-9 0 locked | 1-10 0 locked",
            Levels());
        Run("click backButton");
        Assert.True(Ctrl.chapterUI.IsShow());
        Assert.False(Ctrl.levelUI.IsShow());
    }

    [Fact]
    public void ItemButtonPlaysTheLevelInTheWornSkin()
    {
        // Owning skin 1 (skin1 = 1) and wearing it (skin = 1) before boot makes the spawned hero
        // use the head1 and leg1 sprites.
        PlayerPrefs.SetInt("skin1", 1);
        PlayerPrefs.SetInt("skin", 1);
        PlayFirstLevel();
        Assert.True(Ctrl.curLevel.gameObject.activeInHierarchy);
        Assert.False(Ctrl.levelUI.IsShow() || Ctrl.uiSkyObject.activeSelf);
        GameObject hero = Program.Find("newHero(Clone)");
        Assert.Same(Ctrl.curLevel.transform, hero.transform.parent);
        // The hero is spawned under the level, at the level's heroPosTsf marker.
        Assert.Equal(Ctrl.curLevel.heroPosTsf.localPosition, hero.transform.localPosition);
        Assert.Equal("head1", hero.GetComponent<HeroShow>().head.sprite.name);
        Assert.Equal("leg1", hero.GetComponent<HeroShow>().legR.sprite.name);
        Assert.Equal("1-1", Ctrl.playUI.levelText.text);
        // Play starts with the 60-second countdown and all three stars.
        AssertPlay("60", 3);
    }

    [Fact]
    public void PauseStopsTheCountdownUntilResumed()
    {
        PlayFirstLevel();
        // Time counts only while unpaused: 5.5 s pass before the pause, and the 70 s spent paused
        // change nothing, so the countdown reads 55.
        Run("wait 5.5", "click pauseButton", "wait 70");
        Assert.True(Ctrl.pauseUI.IsShow());
        AssertPlay("55", 3);
        // contionueButton resumes, and another 10.5 s bring 60 − 5.5 − 10.5 down to 44.
        Run("click contionueButton", "wait 10.5");
        Assert.False(Ctrl.pauseUI.IsShow());
        AssertPlay("44", 3);
        // closeBtn on the pause screen also resumes play, and the 5 s spent paused again don't
        // count.
        Run("click pauseButton", "wait 5", "click closeBtn", "wait 10.5");
        Assert.False(Ctrl.pauseUI.IsShow());
        AssertPlay("33", 3);

        // Running past zero costs the third star, and the countdown stays at 0.
        Run("wait 40", "click pauseButton", "click contionueButton", "wait 2");
        AssertPlay("0", 2);
        Level old = Ctrl.curLevel;
        Run("click pauseButton", "click replayButton");
        // Unity's == treats a destroyed object as null, so this shows replay destroyed the old
        // level and built a new one.
        Assert.True(old == null && Ctrl.curLevel != null);
        Assert.False(Ctrl.pauseUI.IsShow());
        AssertPlay("60", 3);

        // homeButton tears down the level and hero and returns to the main menu with the sky
        // backdrop.
        Run("click pauseButton", "click homeButton");
        Assert.Null(Ctrl.curLevel);
        Assert.Null(GameObject.Find("newHero(Clone)"));
        Assert.True(Ctrl.mainUI.IsShow() && Ctrl.uiSkyObject.activeSelf);
        Assert.False(Ctrl.playUI.IsShow() || Ctrl.pauseUI.IsShow());
    }

    [Fact]
    public void SkipButtonWinsWithOneStar()
    {
        PlayFirstLevel();
        // Skipping counts as a win with one star, saved under the zero-based key chapter0level0.
        // It also opens the next level, index 1 of chapter 0.
        Run("click skipButton", "wait 2");
        Assert.False(Ctrl.playUI.IsShow());
        Assert.True(Ctrl.resultUI.IsShow() && Ctrl.resultUI.starRoot.activeSelf);
        Assert.Equal(1, ShownResultStars());
        Assert.Equal(1, PlayerPrefs.GetInt("chapter0level0"));
        Assert.True(Ctrl.IsLevelOpen(0, 1));
    }

    [Fact]
    public void WinSavesTheStarsAndFailSavesNothing()
    {
        PlayFirstLevel();
        // A failed try hides the level, saves no score and shows neither stars nor the next
        // button.
        Run("send fail OnTriggerEnter2D torso");
        Assert.True(Ctrl.resultUI.IsShow());
        Assert.False(Ctrl.playUI.IsShow() || Ctrl.curLevel.gameObject.activeSelf);
        Assert.Equal("任务失败", Ctrl.resultUI.resultText.text);
        Assert.False(Ctrl.resultUI.starRoot.activeSelf || Ctrl.resultUI.nextButton.gameObject.activeSelf);
        Assert.Equal(0, PlayerPrefs.GetInt("chapter0level0"));
        Assert.False(Ctrl.IsLevelOpen(0, 1));

        // A win after replay saves three stars and opens 1-2. The wait 2 comes before counting,
        // since ShownResultStars counts stars only at full scale.
        Run("click replayButton", "send win OnTriggerEnter2D torso", "wait 2");
        Assert.Equal("", Ctrl.resultUI.resultText.text);
        Assert.Equal("1-1", Ctrl.resultUI.levelIdText.text);
        Assert.True(Ctrl.resultUI.starRoot.activeSelf);
        Assert.Equal(3, ShownResultStars());
        Assert.Equal(3, PlayerPrefs.GetInt("chapter0level0"));
        Assert.True(Ctrl.IsLevelOpen(0, 1));
        Assert.True(Ctrl.resultUI.nextButton.gameObject.activeSelf);
        Assert.Equal("下一关", Ctrl.resultUI.nextButtonText.text);
    }

    [Fact]
    public void ResultButtonsReplayGoHomeOrGoOn()
    {
        PlayFirstLevel();
        Run("send win OnTriggerEnter2D torso", "wait 2");
        // The result screen shows one of Main's other games, and its button opens the url of the
        // list entry whose gameName matches the shown name.
        SelviLinGameItem other = Ctrl.resultUI.selvilinGameItem;
        Assert.True(other.gameObject.activeSelf);
        Run("click button");
        Main main = UnityEngine.Object.FindObjectOfType<Main>();
        Assert.Equal(main.selviLinGameDataList.Single(d => d.gameName == other.nameText.text).url, Application.lastOpenedURL);

        Run("click replayButton");
        Assert.False(Ctrl.resultUI.IsShow());
        Assert.True(Ctrl.curLevel.gameObject.activeSelf);
        Assert.Equal("1-1", Ctrl.playUI.levelText.text);
        AssertPlay("60", 3);

        // nextButton from 1-1 goes straight into 1-2 without passing through a menu.
        Run("send win OnTriggerEnter2D torso", "click nextButton");
        Assert.False(Ctrl.resultUI.IsShow());
        Assert.True(Ctrl.curLevel.gameObject.activeSelf);
        Assert.Equal("1-2", Ctrl.playUI.levelText.text);

        // On the GooglePlay channel the other-game item stays hidden on the result screen.
        main.channelType = EChannelType.GooglePlay;
        Run("send win OnTriggerEnter2D torso");
        Assert.False(other.gameObject.activeSelf);
        Run("click homeButton");
        Assert.Null(Ctrl.curLevel);
        Assert.False(Ctrl.resultUI.IsShow());
        Assert.True(Ctrl.mainUI.IsShow() && Ctrl.uiSkyObject.activeSelf);
    }

    [Fact]
    public void SkinButtonBuysAndWearsSkins()
    {
        Boot();
        Run("click skinButton");
        Assert.False(Ctrl.mainUI.IsShow());
        List<SkinItem> items = Items<SkinItem>(Ctrl.skinUI.gridTsf);
        // Substring(4) drops the four-letter head prefix of each sprite name, so head9 reads 9.
        // The worn default comes first, then the other skins in id order.
        Assert.Equal(new[] { 9, 1, 2, 3, 4, 5, 6, 7, 8, 10, 11, 12, 13, 14, 15, 16, 17, 18 },
            items.Select(i => int.Parse(i.uiHero.head.sprite.name.Substring(4))));
        Assert.Equal("已穿戴", items[0].getDescText.text);
        Assert.Equal("50", items[1].priceText.text);
        // With 100 coins, the 50-coin price shows black and the 500-coin price red. Items 3 and 4
        // are got by one video and by one passed level.
        Assert.Equal(Color.black, items[1].priceText.color);
        Assert.Equal("500", items[2].priceText.text);
        Assert.Equal(Color.red, items[2].priceText.color);
        Assert.Equal("0/1", items[3].videoProgressText.text);
        Assert.True(items[3].videoProgressRoot.activeSelf);
        Assert.Equal("通关1个关卡后获得", items[4].barGetDescText.text);
        Assert.Equal("0/1", items[4].levelCountProgressText.text);

        // btn n is the n-th shown item. btn 3 is the 500-coin skin 2, which 100 coins can't buy,
        // so nothing changes; btn 2 buys skin 1 and leaves 100 − 50 = 50.
        Run("click btn 3");
        Assert.False(Ctrl.getSkinUI.IsShow() || Ctrl.getSkinDic[2]);
        Assert.Equal(100, Ctrl.coin);
        Run("click btn 2");
        Assert.True(Ctrl.getSkinUI.IsShow() && Ctrl.getSkinDic[1]);
        Assert.Equal(50, Ctrl.coin);
        Run("click wearButton");
        Assert.False(Ctrl.getSkinUI.IsShow());
        Assert.Equal(1, Ctrl.curSkinId);
        Assert.Equal("已获得", items[0].getDescText.text);
        Assert.Equal("已穿戴", items[1].getDescText.text);
        Assert.False(items[1].priceRoot.activeSelf);
        Assert.Equal("50", Ctrl.skinUI.coinCountText.text);

        Run("click closeBtn");
        Assert.False(Ctrl.skinUI.IsShow());
        Assert.True(Ctrl.mainUI.IsShow());
        Assert.Equal("head1", Ctrl.mainUI.heroShow.head.sprite.name);
    }

    [Fact]
    public void SettingButtonSwitchesSoundAndMusic()
    {
        Boot();
        SoundManager sound = SoundManager.Instance;
        Run("click settingButton", "click soundButton");
        Assert.True(Ctrl.settingUI.IsShow());
        Assert.False(sound.SoundOpen);
        // PlayAudio returns the source it plays on, so muting shows on the very next clip. Each
        // settings image is enabled while its channel is off.
        Assert.True(sound.PlayAudio("coin").mute);
        Assert.True(Ctrl.settingUI.soundImage.enabled);
        Run("click musicButton");
        Assert.True(sound.musicSource.mute && Ctrl.settingUI.musicImage.enabled);
        Run("click soundButton", "click musicButton");
        Assert.True(sound.SoundOpen && sound.musicSource.isPlaying);
        Assert.False(sound.PlayAudio("coin").mute || sound.musicSource.mute);
        Assert.False(Ctrl.settingUI.soundImage.enabled || Ctrl.settingUI.musicImage.enabled);
        Run("click qqButton");
        Assert.Equal("https://community.example/join-group", Application.lastOpenedURL);
        Run("click closeBtn");
        Assert.False(Ctrl.settingUI.IsShow());
        Assert.True(Ctrl.mainUI.IsShow());
    }

    [Fact]
    public void Ad2CoinButtonsPayForAVideo()
    {
        Boot();
        Run("click playButton", "click ad2CoinButton");
        Assert.True(Ctrl.addCoinUI.IsShow());
        // Each video pays 1000 coins and adds one to videoCount. The ad2CoinButton is reached from
        // the chapter list, the level list and the skin screen.
        Assert.Equal("+1000", Ctrl.addCoinUI.coinCountText.text);
        Run("click backBtn");
        Assert.False(Ctrl.addCoinUI.IsShow());
        Assert.Equal(1100, Ctrl.coin);
        Assert.Equal(1, Ctrl.videoCount);
        Run("click button 1", "click ad2CoinButton", "click backBtn");
        Assert.Equal(2100, Ctrl.coin);
        // Two backButton clicks go from the level list back to the main menu.
        Run("click backButton", "click backButton", "click skinButton", "click ad2CoinButton", "click backBtn");
        Assert.Equal(3100, Ctrl.coin);
        Assert.Equal(3, Ctrl.videoCount);
    }

    [Fact]
    public void RateButtonsOpenTheMarketPage()
    {
        string market = "market://details?id=" + Const.AndroidBuddleId;
        Boot();
        Run("click rateButton");
        Assert.Equal(market, Application.lastOpenedURL);
        Run("click playButton", "click button 1", "click itemButton 1", "click pauseButton");
        // lastOpenedURL is cleared so the next assertion can only pass if this click opened the
        // page again.
        Application.lastOpenedURL = null;
        Run("click rateButton");
        Assert.Equal(market, Application.lastOpenedURL);
        Run("click contionueButton", "send fail OnTriggerEnter2D torso");
        Application.lastOpenedURL = null;
        // On the AppleStore channel, Const.AppId is opened as it is, without the market prefix.
        UnityEngine.Object.FindObjectOfType<Main>().channelType = EChannelType.AppleStore;
        Run("click rateButton");
        Assert.Equal(Const.AppId, Application.lastOpenedURL);
    }

    [Fact]
    public void ProgressSurvivesARestart()
    {
        PlayFirstLevel();
        // The test wins 1-1, then buys and wears skin 1. Booting again reloads all of it from the
        // same prefs file, and 100 − 50 = 50 shows the win paid no coins.
        Run("send win OnTriggerEnter2D torso", "click homeButton", "click skinButton", "click btn 2", "click wearButton");
        Boot();
        Assert.Equal(50, Ctrl.coin);
        Assert.Equal(1, Ctrl.curSkinId);
        Assert.True(Ctrl.getSkinDic[1] && Ctrl.getSkinDic[9]);
        Assert.False(Ctrl.getSkinDic[2]);
        Assert.Equal(3, Ctrl.GetChapterArchiveByID(0).GetLevelScore(0));
        Assert.Equal("head1", Ctrl.mainUI.heroShow.head.sprite.name);
        Run("click playButton", "click button 1");
        // The saved three stars on 1-1 keep 1-2 open as well.
        Assert.StartsWith("1-1 3 | 1-2 0 | 1-3 0 locked", Levels());
    }

    // The rules the jobs rest on.

    [Fact]
    public void LevelsOpenAfterThePreviousLevelAndChaptersAfterTheLastOne()
    {
        // All ten levels of chapter 1 are passed, plus two stars on 2-1. That opens chapters 1 and
        // 2, while chapters 3 to 5 stay locked.
        Pass(0, 10);
        PlayerPrefs.SetInt("chapter1level0", 2);
        Boot();
        Run("click playButton");
        Assert.Equal(new[] { false, false, true, true, true }, Items<ChapterItem>(Ctrl.chapterUI.gridTsf).Select(i => i.lockObj.activeSelf));
        Run("click button 2");
        Assert.StartsWith("2-1 2 | 2-2 0 | 2-3 0 locked | 2-4 0 locked", Levels());
        // Clicking the locked 2-3 keeps the level list up and starts no level.
        Run("click itemButton 3");
        Assert.True(Ctrl.levelUI.IsShow());
        Assert.Null(Ctrl.curLevel);
        Run("click itemButton 2");
        Assert.Equal("2-2", Ctrl.playUI.levelText.text);
    }

    [Fact]
    public void StarsAndPassedLevelsAddUpOverTheChapters()
    {
        PlayerPrefs.SetInt("chapter0level0", 3);
        PlayerPrefs.SetInt("chapter0level1", 2);
        PlayerPrefs.SetInt("chapter1level0", 1);
        Boot();
        Run("click playButton");
        // The chapter list shows 3 + 2 + 1 = 6 stars in total, split 5 and 1 over the first two
        // chapters. The level screen shows the same grand total, not the chapter's own.
        Assert.Equal("6/129", Ctrl.chapterUI.starCountText.text);
        Assert.Equal(new[] { "5/30", "1/36", "0/15" }, Items<ChapterItem>(Ctrl.chapterUI.gridTsf).Take(3).Select(i => i.starCountText.text));
        Run("click button 1");
        Assert.Equal("6/129", Ctrl.levelUI.starCountText.text);
        Run("click backButton", "click backButton", "click skinButton");
        // The eighth shown skin needs ten passed levels. Three levels hold stars, so it shows 3/10
        // and a 0.3 bar.
        SkinItem tenLevels = Items<SkinItem>(Ctrl.skinUI.gridTsf)[7];
        Assert.Equal("3/10", tenLevels.levelCountProgressText.text);
        Assert.Equal(0.3f, tenLevels.levelCountBar.fillAmount, 3);
    }

    [Fact]
    public void SkinsAreGotByCoinsVideosAndPassedLevels()
    {
        PlayerPrefs.SetInt("chapter0level0", 1);
        Boot();
        Run("click skinButton");
        List<SkinItem> items = Items<SkinItem>(Ctrl.skinUI.gridTsf);

        // Not enough videos (0/1) or passed levels (1/10), or got another way: nothing.
        foreach (int n in new[] { 4, 8, 9, 10, 11, 12 })
        {
            Run("click btn " + n);
        }
        Assert.False(Ctrl.getSkinUI.IsShow());
        Assert.Equal(new[] { 9 }, Ctrl.getSkinDic.Where(p => p.Value).Select(p => p.Key));

        // One passed level meets skin 4's level goal, so btn 5 gives that skin at once.
        Assert.Equal("1/1", items[4].levelCountProgressText.text);
        Run("click btn 5");
        Assert.True(Ctrl.getSkinUI.IsShow() && Ctrl.getSkinDic[4]);
        // Watching one video from the chapter list and reopening the skin screen fills skin 3's
        // 0/1 video goal, so btn 4 now gives it.
        Run("click backButton", "click ad2CoinButton", "click backBtn", "click closeBtn", "click skinButton");
        Assert.Equal("1/1", items[3].videoProgressText.text);
        Run("click btn 4");
        Assert.True(Ctrl.getSkinUI.IsShow() && Ctrl.getSkinDic[3]);
    }

    [Fact]
    public void OneStarIsLostAtSixtySecondsAndOnlyABetterScoreIsKept()
    {
        PlayFirstLevel();
        // At 59.5 s one second is left and all three stars stand. One more second crosses 60 and
        // drops to two stars, and waiting longer takes no more.
        Run("wait 59.5");
        AssertPlay("1", 3);
        Run("wait 1");
        AssertPlay("0", 2);
        Run("wait 120");
        AssertPlay("0", 2);
        Run("send win OnTriggerEnter2D torso");
        // The two-star score is saved. The one-star skip after replay keeps it, and a fast
        // three-star win replaces it.
        Assert.Equal(2, PlayerPrefs.GetInt("chapter0level0"));
        Run("click replayButton", "click skipButton");
        Assert.Equal(2, PlayerPrefs.GetInt("chapter0level0"));
        Assert.Equal(2, Ctrl.GetCurTotalStar());
        Run("click replayButton", "send win OnTriggerEnter2D torso");
        Assert.Equal(3, PlayerPrefs.GetInt("chapter0level0"));
        Assert.Equal(3, Ctrl.GetCurTotalStar());
    }

    [Fact]
    public void NextButtonGoesToTheNextLevelOrChapterButNotPastTheLast()
    {
        Pass(0, 10);
        // Chapter 2 has twelve levels with the first ten passed, so 2-11 and 2-12 can be played.
        // Chapter 3 is fully passed, and chapter 5 has the first five of its six levels passed.
        Pass(1, 10);
        Pass(2, 5);
        Pass(3, 10);
        Pass(4, 5);
        Boot();
        Run("click playButton", "click button 2", "click itemButton 11", "send win OnTriggerEnter2D torso");
        Assert.Equal("下一关", Ctrl.resultUI.nextButtonText.text);
        Run("click nextButton", "send win OnTriggerEnter2D torso");
        Assert.Equal("2-12", Ctrl.resultUI.levelIdText.text);
        Assert.Equal("下一章", Ctrl.resultUI.nextButtonText.text);
        // After the last level of a chapter, nextButton opens the next chapter's level list
        // instead of a level.
        Run("click nextButton");
        Assert.True(Ctrl.levelUI.IsShow() && Ctrl.uiSkyObject.activeSelf);
        Assert.Equal("3-1 1 | 3-2 1 | 3-3 1 | 3-4 1 | 3-5 1", Levels());

        // 5-6 is the last level of the last chapter, so its result screen offers no next button.
        Run("click backButton", "click button 5", "click itemButton 6", "send win OnTriggerEnter2D torso");
        Assert.True(Ctrl.resultUI.IsShow());
        Assert.False(Ctrl.resultUI.nextButton.gameObject.activeSelf);
    }

    [Fact]
    public void InterstitialIsAskedForFromTheThirdLevelOnEveryThirdResult()
    {
        Pass(0, 9);
        Boot();
        UnityEngine.Object.FindObjectOfType<SDKManager>().Admob = true;
        // With Admob on, the two results on level 2, a fail and a win, ask for no interstitial.
        Run("click playButton", "click button 1", "click itemButton 2", "send fail OnTriggerEnter2D torso", "click replayButton", "send win OnTriggerEnter2D torso");
        AdmobSDK admob = Singleton<AdmobSDK>.Instance;
        Assert.Equal(0, admob.interstitialRequests);
        // After moving on to 1-3, the count rises on the 1st, 4th and 7th fail, one request per
        // three results.
        int[] expected = { 1, 1, 1, 2, 2, 2, 3 };
        Run("click nextButton");
        foreach (int count in expected)
        {
            Run("send fail OnTriggerEnter2D torso");
            Assert.Equal(count, admob.interstitialRequests);
            Run("click replayButton");
        }
    }

    static long Now()
    {
        // Returns whole seconds from the DateTime ticks of local time, the unit in which
        // fullCoinTime and the fullcointime pref are compared.
        return DateTime.Now.Ticks / TimeSpan.TicksPerSecond;
    }

    // Starts the game with that many seconds of the five free-coin hours gone.
    static void BootWithGone(int seconds)
    {
        // 18000 s is five hours, so an end time 18000 − seconds from now means that many seconds
        // have already run.
        PlayerPrefs.SetString("fullcointime", (Now() + 18000 - seconds).ToString());
        Boot();
    }

    static void AssertCountdownRestarted()
    {
        // A freshly restarted countdown ends 18000 s from now, and the 10-second range allows for
        // time passing during the test.
        Assert.InRange(Ctrl.fullCoinTime - Now(), 17990, 18000);
        Assert.Equal("0", Ctrl.mainUI.timeCoinCountText.text);
    }

    // Saves one star for the first levels of a chapter.
    static void Pass(int chapter, int levels)
    {
        for (int l = 0; l < levels; l++)
        {
            // Keys count from zero, so Pass(0, 10) writes chapter0level0 through chapter0level9.
            PlayerPrefs.SetInt(string.Format("chapter{0}level{1}", chapter, l), 1);
        }
    }

    static List<T> Items<T>(Transform grid) where T : Component
    {
        List<T> items = new List<T>();
        foreach (Transform child in grid)
        {
            // Inactive children are skipped, so only the shown grid entries are returned, in
            // sibling order.
            if (child.gameObject.activeSelf)
            {
                items.Add(child.GetComponent<T>());
            }
        }
        return items;
    }

    // The shown levels: label, stars on, and the lock.
    static string Levels()
    {
        // Each entry reads as idText, then the number of active star objects, then an optional
        // locked flag, with entries joined by bars.
        return string.Join(" | ", Items<LevelItem>(Ctrl.levelUI.gridTsf).Select(i =>
            i.idText.text + " " + i.stars.Count(s => s.activeSelf) + (i.lockObj.activeSelf ? " locked" : "")));
    }

    static void AssertPlay(string countdown, int stars)
    {
        Assert.True(Ctrl.playUI.IsShow());
        Assert.Equal(countdown, Ctrl.playUI.oneStarText.text);
        Assert.Equal(stars, Ctrl.playUI.starCount);
        Assert.Equal(stars, Ctrl.playUI.stars.Count(s => s.activeSelf));
    }

    static int ShownResultStars()
    {
        // Only stars at exactly full x scale are counted, so a test waits before reading them.
        return Ctrl.resultUI.stars.Count(s => s.transform.localScale.x == 1);
    }
}

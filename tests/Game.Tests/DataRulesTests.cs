using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using UnityEngine;
using Xunit;

/// <summary>
/// The rules of the game's data and sound helpers: GameData's ownership lookup, LsTools' time
/// stamps, the tables' decimals under any locale, zTools' pay strings and lists, and the volume
/// and music switch of GameMusic and MusicManager.
/// </summary>
public class DataRulesTests
{
    /// <summary>A car id is looked up among the cars and a role id among the roles.</summary>
    [Fact]
    public void OwnershipOfACarOrARoleLooksInItsOwnList()
    {
        InProcessGame.NewRun(true);
        GameData game = GameData.GetInstance();
        game.Init();
        DataManager.GetInstance();

        Assert.True(game.CheckIsHaveRoleOrCar(1001));
        Assert.False(game.CheckIsHaveRoleOrCar(1002));
        Assert.True(game.CheckIsHaveRoleOrCar(40001));
        Assert.False(game.CheckIsHaveRoleOrCar(40002));
    }

    /// <summary>A Unix time stamp is shown as that moment's local date and time.</summary>
    [Fact]
    public void TimeStampIsTheLocalDateOfThoseSecondsSince1970()
    {
        int time = 951782400;
        string expected = DateTimeOffset.FromUnixTimeSeconds(time).LocalDateTime.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture);
        Assert.Equal(expected, LsTools.TimeStampToString(time));
    }

    /// <summary>The skill and robot tables' dotted decimals on a device whose locale writes a comma.</summary>
    [Fact]
    public void TableDecimalsReadTheSameUnderACommaLocale()
    {
        CultureInfo own = Thread.CurrentThread.CurrentCulture;
        Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
        try
        {
            SkillConfig skill = new SkillData().GetSkillById("Skill01");
            Assert.Equal(0.2f, skill.InfluenceFrequency);
            Assert.Equal(20f, skill.InfluenceValue);
            Assert.Equal(1.5f, new RobotReadData().GetRobotById(502).Weight);
        }
        finally
        {
            Thread.CurrentThread.CurrentCulture = own;
        }
    }

    /// <summary>Pay strings holding commas, and lists of one or three values, come back as they were written.</summary>
    [Fact]
    public void PayParamWithCommasAndListsOfAnyLengthComeBackWhole()
    {
        zSDKPayParam param = new zSDKPayParam { productId = "100001", productPrice = "0.1", productName = "Gold, gems", productDesc = "2000 gold, 20 gems" };
        zSDKPayParam read = zTools.zClassDeserialize(new zSDKPayParam(), zTools.zClassSerialize(param));
        Assert.Equal("Gold, gems", read.productName);
        Assert.Equal("2000 gold, 20 gems", read.productDesc);
        Assert.Equal("0.1", read.productPrice);

        Dictionary<string, List<int>> lists = new Dictionary<string, List<int>>
        {
            { "one", new List<int> { 7 } },
            { "three", new List<int> { 1, 2, 3 } },
            { "last", new List<int> { 4 } },
        };
        Dictionary<string, List<int>> back = zTools.DictDeserializeList<string, int>(zTools.DictSerialize(lists));
        Assert.Equal(new[] { 7 }, back["one"]);
        Assert.Equal(new[] { 1, 2, 3 }, back["three"]);
        Assert.Equal(new[] { 4 }, back["last"]);
    }

    /// <summary>A one-shot source added while the others play takes the stored volume, not the default.</summary>
    [Fact]
    public void ASoundSourceAddedWhenAllAreBusyTakesTheStoredVolume()
    {
        InProcessGame.StartPlayer();
        GameMusic.Instance.SetMusicSoundValue(0.4f);
        AudioClip clip = Resources.Load<AudioClip>("Sound/click");
        for (int i = 0; i < 4; i++)
        {
            GameMusic.Instance.PlayAdd(clip);
        }
        AudioSource[] sources = GameMusic.Instance.gameObject.GetComponents<AudioSource>();
        Assert.Equal(0.4f, sources[sources.Length - 1].volume);
    }

    /// <summary>Music asked for while it is switched off waits for the setting; added players start at full volume.</summary>
    [Fact]
    public void MusicManagerKeepsMusicOffUntilTheSettingOpensItAndStartsAtFullVolume()
    {
        InProcessGame.NewRun(true);
        MusicManager music = MusicManager.GetInstance();
        AudioSource player = music.GetComponent<AudioSource>();
        AudioSource other = new GameObject("other").AddComponent<AudioSource>();
        music.AddOtherPlayer(other);
        Assert.Equal(1f, other.volume);

        music.PlayMusic(Resources.Load<AudioClip>("Sound/bgm"));
        Assert.False(player.isPlaying);

        music.OpenMusicSetting();
        music.OpenMusic();
        Assert.True(player.isPlaying);
    }
}

using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MainMenuTests : Play
{
    [Fact]
    public void OpeningTheMenuShowsSavedProgressAndLocksLevels()
    {
        PlayerPrefs.SetInt("Cash", 700);
        PlayerPrefs.SetInt("XP", 112);
        PlayerPrefs.SetInt("LevelXP", 1);
        PlayerPrefs.SetInt("LevelsCleared", 2);
        Load("MainMenu");
        var menu = Find<MainMenuManager>();
        Assert.Equal("700", menu.cashText.text);
        Assert.Equal("112/224", menu.xpCurrentLevel.text);
        Assert.Equal("LVL 1", menu.xpLevel.text);
        Assert.Equal(0.5f, menu.xpImage.fillAmount);
        Assert.Equal(new[] { true, true, false, false, false }, menu.levelBtns.Select(b => b.GetComponent<Button>().interactable));
        Assert.Equal(new[] { false, false, true, true, true }, menu.levelBtns.Select(b => b.lockImage.activeSelf));
        Assert.Equal("level locked", menu.levelBtns[2].GetComponent<Image>().sprite.name);
        Assert.True(SoundController.instance.GetComponent<AudioSource>().isPlaying);
    }
}

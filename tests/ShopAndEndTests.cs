/*
 * Buys skins and colours from the shop tiles and plays a level to its win or loss, checking
 * prices, the coin display, what is saved across restarts, level progression and the paid respawn.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ShopAndEndTests : SceneTest
{
    static readonly Color Blue = new Color(0, 0, 1);
    viewBuy shop;

    /// <summary>
    /// Coins and level are stored before the scene starts so the game reads them on load; the first
    /// skin tile becomes the default shop.
    /// </summary>
    void StartWith(int coins, int level = 1)
    {
        PlayerPrefs.SetInt("xpCurrency", coins);
        PlayerPrefs.SetInt("LevelCurrent", level);
        StartGame();
        shop = Tile(0);
    }

    static viewBuy Tile(int id)
    {
        return GameObject.Find("SkinTile" + id).GetComponent<viewBuy>();
    }

    static string Text(string name)
    {
        return GameObject.Find(name).GetComponent<Text>().text;
    }

    [Fact]
    public void BuyingEachSkinPaysOnceDressesTheBeeAndIsRemembered()
    {
        StartWith(2100);
        Material bee = GameObject.Find("Bee").GetComponent<SkinnedMeshRenderer>().material;
        // Skin 0 costs 500 (2100 to 1600), hides its coin icon and sets currentHair to 1.
        shop.buyTexture();
        Host.Step();
        Assert.Same(shop.textureArray[0], bee.mainTexture);
        Assert.Equal(1600, gm.playerInfo.xpCurrency);
        Assert.Equal("1600", Text("ShopCoins"));
        Assert.False(shop.MyCoin.activeSelf);
        Assert.True(Tile(1).MyCoin.activeSelf);
        Assert.Equal(1, pc.currentHair);

        // Buying an owned skin again reapplies its texture without charging.
        bee.mainTexture = null;
        shop.buyTexture();
        Assert.Same(shop.textureArray[0], bee.mainTexture);
        Assert.Equal(1600, gm.playerInfo.xpCurrency);

        // Ownership survives a restart: tile 0 keeps its coin icon hidden and buying it stays
        // free.
        gm.LevelRestart();
        Host.Step();
        gm = GameManager.Instance;
        Tile(0).buyTexture();
        Assert.False(Tile(0).MyCoin.activeSelf);
        Assert.Equal(1600, gm.playerInfo.xpCurrency);
        shop = Tile(1);
        // Skin 1 costs 1500, leaving 100 coins.
        shop.buyTexture();
        Assert.Same(shop.textureArray[1], shop.horseView.mainTexture);
        Assert.Equal(100, gm.playerInfo.xpCurrency);
        Assert.False(shop.MyCoin.activeSelf);
    }

    [Fact]
    public void SkinWithoutEnoughCoinsIsNotSold()
    {
        // 400 coins are short of skin 0's 500, so nothing is charged, applied or saved.
        StartWith(400);
        shop.buyTexture();
        Assert.Equal(400, gm.playerInfo.xpCurrency);
        Assert.Null(shop.horseView.mainTexture);
        Assert.True(shop.MyCoin.activeSelf);
        Assert.False(PlayerPrefs.HasKey("CustomSkinCoin0"));
        Assert.Equal(0, pc.currentHair);
    }

    [Fact]
    public void ColourIsPaidOnlyWithEnoughCoinsAndResetDropsTheUnpaidPreview()
    {
        StartWith(400);
        // A colour costs 300 (400 to 100) and sets currentColor to 1.
        Pick(Blue);
        shop.buyColor();
        Assert.Equal(Blue, shop.horseView.color);
        Assert.Equal(100, gm.playerInfo.xpCurrency);
        Assert.Equal(1, pc.currentColor);

        // With 100 coins a second colour is refused and the bee keeps blue.
        Pick(new Color(0, 1, 0));
        shop.buyColor();
        Assert.Equal(Blue, shop.horseView.color);
        Assert.Equal(100, gm.playerInfo.xpCurrency);

        // Reset returns the picker and the swatch to the last paid colour.
        shop.resetColor();
        Assert.Equal(Blue, shop.colorPicker.color);
        Assert.Equal(Blue, shop.cP.color);
    }

    // The picker writes its colour into the preview swatch.
    void Pick(Color c)
    {
        shop.cP.color = c;
        shop.colorPicker.color = c;
    }

    [Fact]
    public void WinShowsTheWinScreenAndNextLevelLoadsTheFollowingLevel()
    {
        StartWith(0, 3);
        // Winning level 3 stops time, swaps the game screen for the win screen, plays the win
        // sound once, records level 3 as ended and opens level 4.
        pc.WINWIN();
        Host.Step();
        Assert.Equal(GameManager.GameState.Win, gm.gameState);
        Assert.Equal(0f, Time.timeScale);
        Assert.True(gm.screenWin.activeSelf);
        Assert.False(gm.screenGame.activeSelf);
        Assert.Null(GameObject.Find("GameMenu"));
        Assert.Equal(1, GameObject.Find("soundWin").GetComponent<AudioSource>().plays);
        Assert.Equal(3, gm.playerInfo.LevelEnded);
        Assert.Equal(4, PlayerPrefs.GetInt("MaxOpenLevel"));

        gm.LevelNext();
        Host.Step();
        Assert.Equal("game", Application.loadedLevelName);
        Assert.Equal(4, GameManager.Instance.playerInfo.LevelCurrent);
        Assert.Equal(3, GameManager.Instance.playerInfo.LevelEnded);
        Assert.Equal(GameManager.GameState.Play, GameManager.Instance.gameState);
    }

    [Fact]
    public void WinningTheLastLevelStaysThereRestartAndMenuKeepProgress()
    {
        // On level 10 a win keeps LevelCurrent at 10, and the next level reloads it.
        StartWith(0, 10);
        pc.WINWIN();
        Host.Step();
        Assert.Equal(10, PlayerPrefs.GetInt("LevelCurrent"));
        gm.LevelNext();
        Host.Step();
        gm = GameManager.Instance;
        pc = gm.GetComponent<PlayerController>();
        Assert.Equal(10, gm.playerInfo.LevelCurrent);

        // The 75 coins banked from nectar survive a restart.
        Put("Nektar");
        pc.PlayerXP();
        Host.Step();
        pc.AddGold();
        gm.LevelRestart();
        Host.Step();
        Assert.Equal(10, GameManager.Instance.playerInfo.LevelCurrent);
        Assert.Equal(75, GameManager.Instance.playerInfo.xpCurrency);

        // The menu load resets a frozen time scale to 1, opens on the modes panel and keeps level
        // 10 unlocked.
        Time.timeScale = 0;
        GameManager.Instance.LoadMenu(0);
        Host.Step();
        Assert.Equal(1f, Time.timeScale);
        Assert.True(Find<MenuManager>().modes.activeSelf);
        Assert.False(Find<MenuManager>().lvls.activeSelf);
        Assert.False(Find<MenuManager>().locked[9].activeSelf);
    }

    // A creature hurt in front of the bee bites it until it dies.
    void BittenToDeath()
    {
        Put(GameObject.Find("BotAnt"));
        pc.PlayerAttack();
        for (int i = 0; i < 100 && gm.gameState != GameManager.GameState.Lose; i++) Seconds(1);
    }

    [Fact]
    public void DeathShowsTheLoseScreenAndOnlyAPaidNewLifeRespawns()
    {
        StartWith(1000);
        // Moving the bee off its start point lets the respawn check see it return to stPos.
        pc.player.transform.position = new Vector3(5, 1, 5);
        BittenToDeath();
        Assert.Equal(GameManager.GameState.Lose, gm.gameState);
        Assert.True(gm.screenLose.activeSelf);
        Assert.False(gm.screenGame.activeSelf);
        // The lose screen shows a 1300 price against 1000 coins, and one ad is requested.
        Assert.Equal("1300", gm.totemMoney.text);
        Assert.Equal("1000", Text("LoseMoney"));
        Assert.Equal(1, gm.gb.requests);

        // With too few coins the new life is refused: coins stay, health stays at 0 or below and
        // the game stays lost.
        pc.NewLife();
        Seconds(2);
        Assert.Equal(1000, gm.playerInfo.xpCurrency);
        Assert.True(pc.healthCurrent <= 0);
        Assert.Equal(GameManager.GameState.Lose, gm.gameState);

        gm.playerInfo.xpCurrency += 300; // coins bought on the lose screen
        // The paid new life spends the 1300 and, within 1.4 seconds, restores full health at stPos
        // and the game screen.
        pc.NewLife();
        Assert.Equal(0, gm.playerInfo.xpCurrency);
        Seconds(1.4f);
        Assert.Equal(GameManager.GameState.Play, gm.gameState);
        Assert.True(gm.screenGame.activeSelf);
        Assert.False(gm.screenLose.activeSelf);
        Assert.Equal(pc.healthMax, pc.healthCurrent);
        Assert.Equal(pc.stPos.position, pc.player.transform.position);

        // Four seconds later the death fade is off and one event has been logged; a second death
        // brings the lose screen back.
        Seconds(4);
        Assert.False(pc.FadeDeath.GetComponent<Image>().enabled);
        Assert.Single(Find<LANRIDORFlurry>().events);
        BittenToDeath();
        Assert.True(gm.screenLose.activeSelf);
    }
}

/*
 * Drives the main menu scene through the Game helpers. Each test starts a fresh process with the
 * saved prefs it needs and clicks the rects that main_menu and store expose. It then checks what
 * the last frame drew in Host.screen, what was logged, the saved PlayerPrefs and the static level
 * number that scene "1" reads. Game.Click runs two frames after the click, so a screen change is
 * already drawn when it is asserted.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests
{
	/// <summary>
	/// Looked up on each use, so after a restart or reload these reach the new scene's objects; Get
	/// throws if there is none.
	/// </summary>
	static main_menu menu => Game.Get<main_menu>();
	static store shop => Game.Get<store>();

	static void Menu(int levels_unlocked = 1, int coins = 0)
	{
		Game.Start("main_menu", ("levels_unlocked", levels_unlocked), ("total_coins", coins));
		// The level is static and Game.Start does not set it, so it is zeroed here to give each
		// level assertion a known start.
		GameManager.level_no = 0;
	}

	[Fact]
	public void Play_opens_missions_then_levels_and_a_level_opens_the_store()
	{
		Menu();
		Game.Click(menu.play_btnR);
		Assert.True(Game.Shows("mission_selection_bg"));
		Game.Click(menu.mission_selection_btnR[0]);
		Assert.True(Game.Shows("level_selection_bg"));
		// With one level unlocked, level button 1 selects level 1, and the store takes over the
		// screen one frame later.
		Game.Click(menu.level_btnR[1]);
		Assert.Equal(1, GameManager.level_no);
		Host.Frame();
		Assert.True(shop.is_store_selected);
		Assert.True(Game.Shows("store_bg"));
		Assert.False(Game.Shows("level_selection_bg"));
		// Back steps one screen at a time: from the store to level selection, then to mission
		// selection, then to the main screen with its play button.
		Game.Click(shop.back_btnR);
		Game.Click(menu.back_btnR);
		Assert.True(Game.Shows("mission_selection_bg"));
		Game.Click(menu.back_btnR);
		Assert.True(Game.Shows("play_btn"));
	}

	[Fact]
	public void Missions_and_levels_open_by_levels_unlocked()
	{
		// With 12 levels unlocked, the first two missions are open and the third is not, so
		// clicking the third leaves mission selection on screen.
		Menu(levels_unlocked: 12);
		Game.Click(menu.play_btnR);
		Assert.True(Game.Shows("button mission0"));
		Assert.True(Game.Shows("button mission1"));
		Assert.False(Game.Shows("button mission2"));
		Game.Click(menu.mission_selection_btnR[2]);
		Assert.True(Game.Shows("mission_selection_bg"));
		Assert.False(Game.Shows("level_selection_bg"));

		Game.Click(menu.mission_selection_btnR[1]);
		// Mission 1 shows two level buttons. Index 3 is not one of them and leaves the level at 0,
		// while index 2 selects level 12.
		Assert.Equal(2, Host.screen.Count(l => l.StartsWith("button level_btn")));
		Game.Click(menu.level_btnR[3]);
		Assert.Equal(0, GameManager.level_no);
		Game.Click(menu.level_btnR[2]);
		Assert.Equal(12, GameManager.level_no);
	}

	[Fact]
	public void Escape_steps_back_from_settings_level_and_mission_else_toggles_the_quit_dialog()
	{
		Menu();
		Game.Click(menu.settings_btnR);
		Game.Escape();
		Assert.False(Game.Shows("settings_bg"));
		Game.Click(menu.play_btnR);
		Game.Click(menu.mission_selection_btnR[0]);
		Game.Escape();
		Assert.False(Game.Shows("level_selection_bg"));
		// Escape from level selection leaves it, so play is clicked again to reach mission
		// selection. Escape there steps back without the quit dialog, and only Escape on the main
		// screen opens and closes the dialog.
		Game.Click(menu.play_btnR);
		Game.Escape();
		Assert.False(Game.Shows("mission_selection_bg"));
		Assert.False(Game.Shows("quit_bg"));
		Game.Escape();
		Assert.True(Game.Shows("quit_bg"));
		Game.Escape();
		Assert.False(Game.Shows("quit_bg"));
	}

	[Fact]
	public void Settings_toggle_the_sound_and_the_music()
	{
		Menu();
		Game.Click(menu.settings_btnR);
		// The log is cleared before each click so that the checks see only that click's lines.
		Host.log.Clear();
		Game.Click(menu.soundR);
		Assert.True(Game.Shows("sound_btn[sound_btn_active]"));
		Assert.Equal("yes", PlayerPrefs.GetString("Sound"));
		Assert.True(GameManager1.isSoundMute);
		Host.log.Clear();
		Game.Click(menu.music_btnR);
		// Sound is muted at this point, so the music button plays no click. Muting music saves
		// "yes" and logs a stop.
		Assert.False(Game.Logged("PlayOneShot click"));
		Assert.Equal("yes", PlayerPrefs.GetString("Music"));
		Assert.True(Game.Logged("Stop music"), string.Join("\n", Host.log));

		// Sound is turned back on first, so the later music click's sound is logged.
		Game.Click(menu.soundR);
		Game.Click(menu.music_btnR);
		Assert.True(Game.Shows("sound_btn[sound_btn_focused]"));
		Assert.Equal("no", PlayerPrefs.GetString("Sound"));
		Assert.False(GameManager1.isMusicMute);
		Assert.True(Game.Logged("PlayOneShot click"));
		Assert.True(Game.Logged("Play music"));

		PlayerPrefs.SetString("Music", "yes");
		Application.LoadLevel("main_menu");
		Host.Frame();
		// The first frame carries out the reload, and clearing the log after it leaves only the
		// new scene's next frame to check. A saved "yes" keeps the music muted and silent.
		Host.log.Clear();
		Host.Frame();
		Assert.True(GameManager1.isMusicMute);
		Assert.False(Game.Logged("Play music"));
	}

	[Fact]
	public void The_quit_dialog_opens_links_closes_and_quits()
	{
		Menu();
		// The close button opens the quit dialog and logs the SDK's exit panel. Each of the
		// dialog's three game links opens a store page, and rate us opens this app's own page.
		Game.Click(menu.close_btnR);
		Assert.True(Game.Shows("quit_bg"));
		Assert.True(Game.Logged("ExitGamePanel"));
		foreach (var r in menu.hot_games_btnR) Game.Click(r);
		Assert.Equal(3, Host.log.Count(l => l.StartsWith("OpenURL https://play.google.com/store/apps/details?id=com.")));
		Game.Click(menu.quit_rate_us_btnR);
		Assert.True(Game.Logged("OpenURL https://play.google.com/store/apps/details?id=" + Application.bundleIdentifier));
		Game.Click(menu.no_btnR);
		Assert.False(Game.Shows("quit_bg"));
		Game.Click(menu.close_btnR);
		// More games activates the panel and disables the menu until the panel's close button
		// enables the menu again. Yes then quits.
		Game.Click(menu.quit_more_games_btnR);
		Assert.True(menu.moreGames.activeSelf);
		Assert.False(menu.enabled);
		Game.Click(Game.Get<Zalrotro.MoreGamesPanel>().close_btnR);
		Game.Click(menu.yes_btnR);
		Assert.True(Host.quit);
	}

	[Fact]
	public void Privacy_and_rate_us_open_urls_and_more_games_hides_the_menu_until_closed()
	{
		Menu();
		Game.Click(menu.privacy_btnR);
		Assert.True(Game.Logged("OpenURL http://www.valvaza.com/privacypolicy.html"));
		Game.Click(menu.rate_us_btnR);
		Assert.True(Game.Logged("OpenURL https://play.google.com/store/apps/details?id=" + Application.bundleIdentifier));
		var panel = Game.Get<main_menu>().moreGames;
		// While the panel is active the menu draws nothing. Closing it deactivates the panel and
		// logs a banner, and the next frame draws the play button again.
		Game.Click(menu.more_games_btnR);
		Host.log.Clear();
		Host.Frame();
		Assert.True(Game.Shows("texture panel"));
		Assert.False(Game.Shows("play_btn"));
		Game.Click(Game.Get<Zalrotro.MoreGamesPanel>().close_btnR);
		Assert.False(panel.activeSelf);
		Assert.True(Game.Logged("ShowBanner"));
		Host.Frame();
		Assert.True(Game.Shows("play_btn"));
	}

	[Fact]
	public void The_store_buys_with_coins_goes_back_and_plays_the_latest_level()
	{
		// With 130 coins, item 0 costs 100, which leaves 30 coins and one air strike, and its
		// label shows the 1.
		Menu(levels_unlocked: 3, coins: 130);
		Game.Click(menu.store_btnR);
		Host.Frame();
		Assert.Equal("130", Game.Text(shop.coins_labelR));
		Game.Click(shop.buy_btnR[0]);
		Assert.Equal(30, PlayerPrefs.GetInt("total_coins"));
		Assert.Equal(1, PlayerPrefs.GetInt("air_strike_count"));
		Assert.Equal("1", Game.Text(shop.item_labelR[0]));
		Game.Click(shop.back_btnR);
		Assert.True(Game.Shows("play_btn"));
		Game.Click(menu.store_btnR);
		// A single frame after the play click lets the Loading label be checked before anything
		// else runs. The level was not picked in level selection, so it becomes the latest
		// unlocked one, 3.
		Host.Click(shop.play_btnR.x + 1, shop.play_btnR.y + 1);
		Host.Frame();
		Assert.True(Game.Shows("\"Loading...\""));
		Assert.Equal(1, Application.loadedLevel);
		Assert.Equal(3, GameManager.level_no);
	}

	[Fact]
	public void Too_few_coins_buy_nothing()
	{
		// Item 1 costs more than 40 and buys nothing. Item 2 costs 30, so the first click leaves
		// 10 coins and the second click, 20 short, buys nothing.
		Menu(coins: 40);
		Game.Click(menu.store_btnR);
		Game.Click(shop.buy_btnR[1]);
		Game.Click(shop.buy_btnR[2]);
		Game.Click(shop.buy_btnR[2]);
		Assert.Equal(40 - 30, PlayerPrefs.GetInt("total_coins"));
		Assert.Equal(0, PlayerPrefs.GetInt("medic_pack_count"));
		Assert.Equal(1, PlayerPrefs.GetInt("saved_missiles"));
	}

	[Fact]
	public void Start_play_keeps_the_picked_level_only_from_level_selection()
	{
		Menu(levels_unlocked: 5);
		Game.Click(menu.play_btnR);
		Game.Click(menu.mission_selection_btnR[0]);
		Game.Click(menu.level_btnR[2]);
		// A level picked in level selection stays when play is clicked. From the store opened on
		// the main screen, play replaces the set level 2 with the latest unlocked one, 5.
		Game.Click(shop.play_btnR);
		Assert.Equal(2, GameManager.level_no);

		Menu(levels_unlocked: 5);
		GameManager.level_no = 2;
		Game.Click(menu.store_btnR);
		Game.Click(shop.play_btnR);
		Assert.Equal(5, GameManager.level_no);
	}

	[Fact]
	public void Remove_ads_is_saved_only_when_the_purchase_is_paid()
	{
		Menu();
		Game.Click(menu.share_btnR);
		Assert.True(Game.Logged("Purchase_NonConsumable(remove_ads)"));
		Assert.False(PlayerPrefs.HasKey("RemoveAds"));
		// The stub answers a purchase unpaid unless AnswerPaid is set. The singleton is shared by
		// every test, so finally puts the flag back even if the click throws.
		Zalrotro.IntegrationManager.Instance.AnswerPaid = true;
		try
		{
			Game.Click(menu.share_btnR);
		}
		finally
		{
			Zalrotro.IntegrationManager.Instance.AnswerPaid = false;
		}
		Assert.Equal("true", PlayerPrefs.GetString("RemoveAds"));
	}
}

/*
 * Tests the sign-in and leaderboard screens: profile slots built from the tilde-separated
 * PlayerNames string, name validation, signing in as a stored or new player, and ranking profiles
 * by their HiScore values. Each test writes PlayerPrefs first and then opens a screen with call
 * SLB commands.
 */
using UnityEngine;
using Xunit;

public class SignInTests
{
	[Fact]
	public void WithNoProfilesTheFirstSlotReadsNewPlayerAndThePromptBlinks()
	{
		Play play = new Play();
		play.Run("call SLB ShowSignInScreen");
		Assert.True(play.SlbCamera.enabled);
		Assert.False(play.GuiCamera.enabled);
		// The sign-in screen uses the SLB camera with mask 1 << 24. Picking a slot to type a name
		// switches it to 1 << 25, and the leaderboard uses 1 << 26.
		Assert.Equal(1 << 24, play.SlbCamera.cullingMask);
		Assert.True(Play.Shown("Player_0"));
		Assert.Equal("New Player", Play.Slot(0));
		Assert.False(Play.Shown("Player_1"));
		bool hidden = false, shown = false;
		// Over 60 frames the prompt must be seen both shown and hidden, which shows it blinks.
		for (int i = 0; i < 60; i++)
		{
			play.Run("frames 1");
			if (Play.Shown("SelectPlayer")) shown = true; else hidden = true;
		}
		Assert.True(hidden && shown);
	}

	[Fact]
	public void ANameWithATildeNoLetterThePlaceholderOrAStoredNameIsRefusedAndAGoodOneIsSaved()
	{
		Play play = new Play();
		PlayerPrefs.SetString("PlayerNames", "Bob~");
		play.Run("call SLB ShowSignInScreen", "click Player_2");
		Assert.Equal(1 << 25, play.SlbCamera.cullingMask);
		// Each row pairs typed text with the expected message. Each \\b deletes one character, so
		// later rows first clear the previous two-character input; the first row types nothing at
		// all.
		string[,] refusals = { { "", "Not Valid Name" }, { "A~", "Tilda Not Supported" }, { "\\b\\b12", "Enter Valid Name" }, { "\\b\\bBob", "Name Already Exists" } };
		for (int i = 0; i < refusals.GetLength(0); i++)
		{
			if (refusals[i, 0] != "") play.Run("type " + refusals[i, 0]);
			play.Run("click PlayNew");
			Assert.Equal(refusals[i, 1], Play.Text("ValidateMessage"));
			Assert.True(Play.Shown("ValidateMessage"));
			Assert.Equal("Bob~", PlayerPrefs.GetString("PlayerNames"));
			Assert.True(play.SlbCamera.enabled);
		}
		play.Run("frames 130");
		Assert.False(Play.Shown("ValidateMessage"));
		play.Run("type \\b\\b\\bAnn", "click PlayNew");
		// A good name is appended with its own tilde, and the new profile's id is its index, here
		// 1.
		Assert.Equal("Bob~Ann~", PlayerPrefs.GetString("PlayerNames"));
		Assert.Equal(1, SLBManager.PlayerId);
		Assert.True(play.GuiCamera.enabled);
		Assert.Equal(0x200000, play.GuiCamera.cullingMask);
		Assert.Equal("Ann", Play.Text("SelectionName"));
		play.Run("call SLB ShowSignInScreen", "click Player_3", "type Ann", "click PlayNew");
		Assert.Equal("Name Already Exists", Play.Text("ValidateMessage"));
		// Opening the slot again resets the field to its placeholder, Name.
		play.Run("call SLB ShowSignInScreen", "click Player_3", "frames 1");
		Assert.Equal("Name", Play.Text("NameField"));
		play.Run("type Eve", "click PlayNew");
		Assert.Equal("Bob~Ann~Eve~", PlayerPrefs.GetString("PlayerNames"));
	}

	[Fact]
	public void AStoredPlayerIsTakenByTheirSlotAndPlayOpensCarSelection()
	{
		Play play = new Play();
		PlayerPrefs.SetString("PlayerNames", "Bob~Ann~");
		PlayerPrefs.SetInt("Coins1", 40);
		play.Run("call SLB ShowSignInScreen", "click Player_1");
		Assert.True(Play.Shown("Play"));
		play.Run("click Play");
		Assert.Equal(1, SLBManager.PlayerId);
		Assert.Equal("Ann", SLBManager.PlayerName);
		Assert.Equal(0x200000, play.GuiCamera.cullingMask);
		Assert.Equal("Ann", Play.Text("SelectionName"));
		Assert.Equal("40", Play.Text("SelectionCoins"));
	}

	[Fact]
	public void NewPlayerLandsOneSlotPastTheNamesThenInTheLastSlotAndNotAtAllWithTenProfiles()
	{
		int[] profiles = { 3, 9, 10 };
		// Where New Player is expected for each profile count. With 3 names, slots 0–2 hold them,
		// slot 3 is hidden and New Player is at 4. With 9 it takes slot 9, and with 10 there is
		// none.
		int[] slot = { 4, 9, -1 };
		for (int c = 0; c < profiles.Length; c++)
		{
			Play play = new Play();
			string names = "";
			for (int i = 0; i < profiles[c]; i++) names += "P" + i + "~";
			PlayerPrefs.SetString("PlayerNames", names);
			play.Run("call SLB ShowSignInScreen");
			for (int i = 0; i < 10; i++)
			{
				bool newPlayer = Play.Shown("Player_" + i) && Play.Slot(i) == "New Player";
				Assert.Equal(i == slot[c], newPlayer);
				if (i < profiles[c]) Assert.Equal("P" + i, Play.Slot(i));
			}
			if (slot[c] == 4) Assert.False(Play.Shown("Player_3"));
		}
	}

	[Fact]
	public void ASecondListingCountsTheProfilesOnceAndANewPlayerTakesTheirPlaceInTheList()
	{
		Play play = new Play();
		PlayerPrefs.SetString("PlayerNames", "Dora~");
		// Listing the leaderboard in between must not count the profiles twice, so New Player
		// stays at slot 2 after the one stored name.
		play.Run("call SLB ShowSignInScreen", "call SLB ShowLeaderBoardScreen", "call SLB ShowSignInScreen");
		Assert.Equal("New Player", Play.Slot(2));
		Assert.False(Play.Shown("Player_3"));
		play.Run("click Player_2", "type Eve", "click PlayNew");
		Assert.Equal("Dora~Eve~", PlayerPrefs.GetString("PlayerNames"));
		Assert.Equal(1, SLBManager.PlayerId);
	}

	[Fact]
	public void TheLeaderboardListsProfilesByBestDistanceAndTiesByName()
	{
		Play play = new Play();
		PlayerPrefs.SetString("PlayerNames", "Bob~Ann~Cy~");
		PlayerPrefs.SetInt("HiScore0", 300);
		PlayerPrefs.SetInt("HiScore1", 300);
		PlayerPrefs.SetInt("HiScore2", 500);
		play.Run("call SLB ShowLeaderBoardScreen");
		Assert.Equal(1 << 26, play.SlbCamera.cullingMask);
		// The profile with 500 leads. The two tied at 300 are ordered by name rather than by their
		// stored order.
		string[] names = { "Cy", "Ann", "Bob" };
		string[] scores = { "500 m", "300 m", "300 m" };
		for (int i = 0; i < 3; i++)
		{
			Transform row = Play.Get("Row_" + i).transform;
			Assert.True(row.gameObject.activeInHierarchy);
			Assert.Equal(names[i], row.GetChild(0).GetComponent<TextMesh>().text);
			Assert.Equal(scores[i], row.GetChild(1).GetComponent<TextMesh>().text);
		}
		Assert.False(Play.Shown("Row_3"));
	}
}

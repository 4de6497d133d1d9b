/*
 * Starts the game against a local GameServer, a bare HTTP host or no server, and checks where
 * start-up ends. A new player must reach the title with default credit and gun. A newer server
 * version must show the update notice instead, and an unparsable answer must still reach the
 * title. Options are checked to survive a restart.
 */
using System.Net;
using System.Text;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

public class StartTests
{
	[Fact]
	public void NewPlayerReachesTheTitleWithCreditAndGun()
	{
		using(GameServer server = new GameServer())
		{
			Player player = World.Start(server.Address);
			string shown = World.Run(player, "show");
			Assert.Contains("titleMenu", shown);
			Assert.Contains("coinLabel: \"1000\"", shown);
			Assert.Contains("bucksLabel: \"5\"", shown);
			Assert.Contains("gunNameLabel: \"Old Colt\"", shown);
			Assert.Equal(DCGameStep.titleIntro, GameControl.Instance.gameStep);
		}
	}

	[Fact]
	public void NewerServerVersionShowsTheUpdateNoticeAndRetryChecksAgain()
	{
		// Server version "7" counts as newer here, so the title never opens; a retry checks again
		// and stays blocked.
		using(GameServer server = new GameServer("7"))
		{
			Player player = World.Start(server.Address);
			Assert.True(Scenes.UpdateNotice.activeInHierarchy);
			Assert.Null(Player.Started(DCObjectType.titleMenu));
			World.Run(player, "tap LoadingPageControl retryCheck", "wait 1");
			Assert.Null(Player.Started(DCObjectType.titleMenu));
		}
	}

	// a web host that answers every address with text that is neither a version nor a date: the start goes on as offline
	[Fact]
	public void DateAnswerThatIsNoDateStillReachesTheTitle()
	{
		// A raw listener instead of GameServer, so every request gets the same body; the loop runs
		// on a background task until Stop makes GetContext throw.
		HttpListener host = new HttpListener();
		string address = "127.0.0.1:" + World.FreePort();
		host.Prefixes.Add("http://" + address + "/");
		host.Start();
		Task.Run(() =>
		{
			byte[] text = Encoding.UTF8.GetBytes("soon");
			while(true)
			{
				HttpListenerContext c = host.GetContext();
				c.Response.OutputStream.Write(text, 0, text.Length);
				c.Response.Close();
			}
		});
		World.Start(address);
		host.Stop();
		Assert.NotNull(Player.Started(DCObjectType.titleMenu));
		// An answer that cannot be read as a date leaves the sale off.
		Assert.False(GameControl.Instance.isSale());
	}

	[Fact]
	public void OfflineStartStillReachesTheTitleAndOptionsAreKept()
	{
		Player player = World.Start();
		Assert.NotNull(Player.Started(DCObjectType.titleMenu));
		World.Run(player, "tap titleMenu buttonAct_option", "tap optionMenu buttonAct_sound", "tap optionMenu buttonAct_close");
		// Restart reloads the saved options: sound stays off and the listener volume stays at 0.
		player = World.Restart();
		Assert.False(GameControl.Instance.userData.enableSound);
		Assert.Equal(0f, AudioListener.volume);
	}
}

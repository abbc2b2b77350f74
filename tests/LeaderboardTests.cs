// Job 6: the song card's leaderboard: Global, Friends and Top 10 lists from the game server stand-in.
using System.Linq;
using UnityEngine;
using Xunit;

public class LeaderboardTests
{
    static string[] Rows(Session s)
    {
        return s.Show("containerRanks").Where(l => l.StartsWith("rankCell(Clone)/")).ToArray();
    }

    [Fact]
    public void GlobalFriendsAndTopListsComeFromTheServer()
    {
        Session s = Harness.LaunchHome();
        s.Run("click profileButton", "wait 1", "click fbButton", "wait 2", "click closeButton", "wait 1");
        s.Run("click buttonPlay", "wait 2", "click containerSong/songCell(Clone)#3", "wait 1.5",
            "click hudPlay/leaderboardButton", "wait 2");
        Assert.Equal(GameSection.Leaderboard, HUD.Instance.getSection());
        string[] global = Rows(s);
        Assert.Equal(new[] {
            "rankCell(Clone)/name: Alexandra Mo...", "rankCell(Clone)/rank: 1", "rankCell(Clone)/score: 2100",
            "rankCell(Clone)/name: Sam Rivera", "rankCell(Clone)/rank: 2", "rankCell(Clone)/score: 1800",
            "rankCell(Clone)/name: Maria Lopez", "rankCell(Clone)/rank: 3", "rankCell(Clone)/score: 1500",
            "rankCell(Clone)/name: Ken Ito", "rankCell(Clone)/rank: 4", "rankCell(Clone)/score: 700",
        }, global);
        Assert.NotNull(GameObject.Find("rankCell(Clone)").GetComponent<RankCell>().playerImage.sprite);

        // Friends: only the signed-in player's friends (Sam Rivera is not one), ranked among themselves.
        s.Run("click hudLeaderboard/button2", "wait 2");
        string[] friends = Rows(s);
        Assert.Equal(new[] {
            "rankCell(Clone)/name: Alexandra Mo...", "rankCell(Clone)/rank: 1", "rankCell(Clone)/score: 2100",
            "rankCell(Clone)/name: Maria Lopez", "rankCell(Clone)/rank: 2", "rankCell(Clone)/score: 1500",
            "rankCell(Clone)/name: Ken Ito", "rankCell(Clone)/rank: 3", "rankCell(Clone)/score: 700",
        }, friends);

        s.Run("click hudLeaderboard/button3", "wait 2");
        Assert.Equal(global, Rows(s));

        // Friends chosen before the Global list has come: the Friends list shows.
        s.Run("click hudLeaderboard/button1", "click hudLeaderboard/button2", "wait 2");
        Assert.Equal(friends, Rows(s));

        // Back through the header: the song card again.
        s.Run("click menuButton", "wait 1");
        Assert.Equal(GameSection.QuickMatchPlay, HUD.Instance.getSection());
        s.AssertNoErrors();
    }
}

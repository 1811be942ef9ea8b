using Tests.Toolkit;
using UnityEngine;
using Xunit;
using Side = OnlineMultiplayerController.MultiplayerTeam;

namespace Tests.Online
{
    public class FinishLineTests : EngineTest
    {
        private readonly OnlineSession session;
        private readonly MultiplayerActorController me;

        public FinishLineTests()
        {
            session = new OnlineSession();
            GameObject line = new GameObject("FinishLine");
            line.transform.position = new Vector3(0f, 0f, 500f);
            line.AddComponent<BoxCollider>().isTrigger = true;
            session.Controller.finishLine = line.AddComponent<MultiplayerFinishLine>();
            me = session.StartHost();
        }

        private MultiplayerActorController Rider(Side team)
        {
            MultiplayerActorController rider = session.RemotePlayer();
            rider.NetworksyncMyTeamInt = (int)team;
            return rider;
        }

        private static void Cross(MultiplayerActorController rider)
        {
            rider.bikeScript.transform.position = new Vector3(0f, 0f, 500f);
            OnlineSession.Frames(3);
        }

        [Fact]
        public void LastRiderOverTheLineEndsTheRoundAndTheFasterTeamWinsIt()
        {
            MultiplayerActorController opponent = Rider(Side.BLUE_TEAM);
            session.UntilRaceIsOn();

            Cross(me);
            Assert.Equal(OnlineMultiplayerController.CurrentMode.DURING_RACE, session.Controller.currentMode);
            Cross(opponent);

            Assert.Equal(OnlineMultiplayerController.CurrentMode.END_OF_RACE, session.Controller.currentMode);
            Assert.Equal(new[] { 0, 1 }, new[] { me.syncRacePosition, opponent.syncRacePosition });
            Assert.Equal(2, session.Functions.syncRedTeamRacePositionPoints);
            Assert.Equal(1, session.Functions.syncBlueTeamRacePositionPoints);
            Assert.Equal(1, session.Functions.syncRedTeamRoundsWon);
            Assert.Equal((int)Side.RED_TEAM, session.Functions.syncLastRaceWinner);
        }

        [Fact]
        public void NextRoundStartsAfterTheResultsWithPointsCarriedAndTeamChangesMade()
        {
            MultiplayerActorController opponent = Rider(Side.BLUE_TEAM);
            opponent.CallCmdTellServerIWantToChangeTeamAtEndOfRace();
            session.UntilRaceIsOn();
            Cross(me);
            Cross(opponent);

            OnlineSession.Frames(60 * session.Controller.secondsOfResultsAfterRace + 30);

            Assert.Equal(OnlineMultiplayerController.CurrentMode.START_OF_RACE, session.Controller.currentMode);
            Assert.Equal(new[] { 2, 1 }, new[] { me.syncCumulativePoints, opponent.syncCumulativePoints });
            Assert.False(me.syncFinishedRace);
            Assert.Equal(0, me.syncRacePositionPoints);
            Assert.Equal((int)Side.RED_TEAM, opponent.syncMyTeamInt);
            Assert.Equal(1, session.Functions.syncRedTeamRoundsWon);
        }

        [Fact]
        public void CrossingBeforeTheRaceIsOnOrTwiceScoresNothingMore()
        {
            Rider(Side.BLUE_TEAM);
            Cross(me);
            Assert.False(me.syncFinishedRace);

            session.UntilRaceIsOn();
            me.bikeScript.transform.position = Vector3.zero;
            OnlineSession.Frames(2);
            Cross(me);
            me.bikeScript.transform.position = Vector3.zero;
            OnlineSession.Frames(2);
            Cross(me);

            Assert.Equal(0, me.syncRacePosition);
            Assert.Equal(2, session.Functions.syncRedTeamRacePositionPoints);
        }

        [Fact]
        public void BiggerTeamsExtraFinisherIsTooLateToScore()
        {
            MultiplayerActorController teammate = Rider(Side.RED_TEAM);
            MultiplayerActorController opponent = Rider(Side.BLUE_TEAM);
            session.UntilRaceIsOn();

            Cross(me);
            Cross(teammate);

            Assert.False(teammate.syncFinishedRace);
            Assert.Equal(0, teammate.syncRacePositionPoints);
            Cross(opponent);
            Assert.Equal(OnlineMultiplayerController.CurrentMode.END_OF_RACE, session.Controller.currentMode);
        }
    }
}

/// <summary>
/// Where and when a participant finished a race. A finishTime of -1 means the participant didn't finish.
/// Quick race bests are saved with a null participant.
/// </summary>
public class RaceResult
{
    public RRParticipant participant;
    public int finishPosition;
    public float finishTime;

    public RaceResult(RRParticipant participant, int finishPosition, float finishTime)
    {
        this.participant = participant;
        this.finishPosition = finishPosition;
        this.finishTime = finishTime;
    }
}

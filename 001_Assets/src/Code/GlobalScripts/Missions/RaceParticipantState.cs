using System;

/// <summary>
/// A racer still in the race and its current race position. Sorting puts the racer furthest along the road first.
/// </summary>
public class RaceParticipantState : IComparable<RaceParticipantState>
{
    public readonly RRParticipant participant;
    public int racePosition = -1;

    public RaceParticipantState(RRParticipant participant)
    {
        this.participant = participant;
    }

    public int CompareTo(RaceParticipantState other)
    {
        if (other == null)
            return -1;

        return participant.RoadPosition.CompareTo(other.participant.RoadPosition);
    }
}

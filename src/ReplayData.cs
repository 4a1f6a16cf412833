/*
 * Records replay events in the order AddEvent is called, each with its type, two turn numbers, the
 * disease and an id.
 */
using System.Collections.Generic;

public class ReplayData
{
    public enum ReplayEventType
    {
        VEHICLE_ARRIVED,
        DRONE_CIRCLE,
        DRONE_DESTROYED,
        ACTIVE_ABILITY
    }

    public class ReplayEvent
    {
        public ReplayEventType type;
        public int turn;
        public int eventTurn;
        public Disease disease;
        public int id;
    }

    public List<ReplayEvent> events = new List<ReplayEvent>();

    public void AddEvent(ReplayEventType type, int turn, int eventTurn, Disease disease, int id)
    {
        // Every call adds a new event, so a repeated call is stored twice.
        events.Add(new ReplayEvent { type = type, turn = turn, eventTurn = eventTurn, disease = disease, id = id });
    }
}

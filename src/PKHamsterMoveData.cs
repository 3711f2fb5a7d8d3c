/// <summary>
/// Movement state for one PK hamster: a player-or-robot flag, a start flag, a record time, and
/// speeds.
/// </summary>
public struct PKHamsterMoveData
{
    public int hamsterID;
    public int iconSpriteID;
    public float personalRecordTime;
    public bool isPlayer;
    public bool isStart;
    public float playerSpeed;
    public float robotSpeed;
    public float floorSpeed;
}

/// <summary>
/// One robot opponent entry: id, level, weight, a float time range and an integer speed range.
/// </summary>
public struct PKRobotHamsterJsonData
{
    public int pk_ai_id;
    public int pk_ai_level;
    public float pk_ai_time_floor;
    public float pk_ai_time_ceil;
    public int pk_ai_weight;
    public int pk_ai_speed_floor;
    public int pk_ai_speed_ceil;
}

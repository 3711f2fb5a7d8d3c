/// <summary>
/// NOT_GUIDE and FlowGuide share 0, so they compare equal, and UnKonw gets the value 3.
/// </summary>
public enum GuideType
{
    NOT_GUIDE                   = 0,
    FlowGuide                   = 0,
    FlowGuideComplete           = 1,
    ConditionGuideComplete      = 2,
    UnKonw
}

/*
 * One payload class serves every event. A sender sets only the fields its event uses, and the rest
 * keep their defaults of 0, false or null.
 */
using System.Collections.Generic;

namespace CommonWorkFlow
{
    /// <summary>
    /// 事件参数：each event fills the fields it needs.
    /// </summary>
    public class CEventObj
    {
        public int MissionType;
        public int ShopitemId;
        public BaseBuff baseBuff;
        public bool isShowObj;
        public string redPointType;
        public bool isOpenHallowMissionRedPoint;
        public bool isOpenHallowShopRedPoint;

        /// <summary>
        /// General-purpose values for events that have no dedicated field.
        /// </summary>
        public int commonInt;
        public float commonFloat;
        public bool commonBool;
        public float floatArGreenTime;
        public List<PKHamsterMoveData> pkHamsterDataList;
    }
}

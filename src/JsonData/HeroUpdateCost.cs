using System.Collections.Generic;
using UnityEngine;

//英雄升级消耗参数
namespace JsonData
{
    public class HeroUpdateCost
    {
        /// <summary>
        /// Each entry pairs a hero level with its upgrade cost. Field names must match the JSON
        /// keys.
        /// </summary>
        public List<HeroCost> heroCostList = new List<HeroCost>();

    }

    //英雄升级消耗参数HeroCost_For_JsonData 类
    public class HeroCost
    {
        /// <summary>
        /// //标识符
        /// </summary>
        public int level;


        /// <summary>
        /// //升级消耗
        /// </summary>
        public int cost;

    }
}

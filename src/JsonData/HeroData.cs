using System.Collections.Generic;
using UnityEngine;


//英雄数据
namespace JsonData
{
    //Hero_For_JsonData 类
    public class HeroData
    {
        /// <summary>
        /// Field names are the keys of the hero JSON table, so renaming heroList or a Hero field
        /// stops that value from being filled when the table is read.
        /// </summary>
        public List<Hero> heroList = new List<Hero>();
    }

    //Hero_Json数据结构
    public class Hero
    {
        /// <summary>
        /// //徽章名称
        /// </summary>
        public string badgeName;

        /// <summary>
        /// //昵称
        /// </summary>
        public string nickName;


        /// <summary>
        /// //标识符ID
        /// </summary>
        public string id;


        /// <summary>
        /// //背景故事
        /// </summary>
        public string story;


        /// <summary>
        /// //特写图
        /// </summary>
        public string characterImage1;


        /// <summary>
        /// //射击下蹲图
        /// </summary>
        public string characterImage2;


        /// <summary>
        /// //跑动图
        /// </summary>
        public string characterImage3;


        /// <summary>
        /// //头像图
        /// </summary>
        public string characterImage4;

    };

};
